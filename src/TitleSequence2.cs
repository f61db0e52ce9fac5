/*
 * Runs the intro's title and opening screens, but only when Loader.inputLevelName is "intro" or
 * "blank". Start registers a one-time OnCustomIntro handler and starts SerializeRunTitleSequence.
 * That coroutine shows each screen through RunScreen and updates currentUIScreen as it goes.
 * RunScreen instantiates the screen's Anim and plays its in-tracks to the end. It then loops a
 * track until a new touch begins, plays the out-tracks and destroys the Anim. When both screens
 * are done, the callback clears isActive.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class TitleSequence2 : ReloadableMonoBehaviour
{
    const int kTitleTrackAppear = 0;
    const int kTitleTrackPulse = 1;
    const int kTitleTrackLoop = 2;
    const int kTitleTrackPress = 3;
    const int kTitleTrackRelease = 4;
    const int kTitleTrackVanish = 5;
    const int kTitleTrackLoading = 6;

    /// <summary>
    /// The opening screen plays its Opening track before Appear, as both are passed as in-tracks.
    /// </summary>
    const int kOpeningTrackOpening = 0;
    const int kOpeningTrackAppear = 1;
    const int kOpeningTrackLoop = 2;
    const int kOpeningTrackPress = 3;
    const int kOpeningTrackRelease = 4;
    const int kOpeningTrackVanish = 5;

    enum UIScreenIndex
    {
        Title,
        Opening,
        Done
    }

    public Anim titleScreenPrefab;
	public Anim openingFlashPrefab;

	public static TitleSequence2 Inst;

	bool isActive; // are we running or have we completed the title sequence? used for disabling input

	bool touchSkipRequested = false;
	bool touchSkipRequestedFlurry = false;

	void Awake()
	{
		// In other levels Inst stays unset, and Start makes the same check, so no sequence runs
		// there.
		if (Loader.inputLevelName != "intro" && Loader.inputLevelName != "blank")
			return;

		Inst = this;
	}

	void OnDestroy()
	{
		if (Inst == this)
			Inst = null;
	}

    // Use this for initialization
    void Start() 
	{
		if (Loader.inputLevelName != "intro" && Loader.inputLevelName != "blank")
			return;

		Dispatcher.Add("OnCustomIntro", OnCustomIntro);		// only for iOS so far, but we could add platform specific calls

		isActive = true;
		runInCoro = StartCoroutine(SerializeRunTitleSequence(x=>OnTitleSequenceDone()));
    }

    Coroutine runInCoro;

    UIScreenIndex currentUIScreen;
    void OnCustomIntro(Dispatcher sender)
	{
        if (currentUIScreen != UIScreenIndex.Done)
        {
            // Since currentUIScreen is not Done here, the run restarts from the screen now
            // showing: Title stays Title, and Opening stays Opening.
            UIScreenIndex targetScreen = currentUIScreen == UIScreenIndex.Title ?
                UIScreenIndex.Title : UIScreenIndex.Opening;

            CoroutineMgr.Join(StartCoroutine(
                CoroutineMgr.WaitForTouchCalm(
                SerializeRunTitleSequence(x=>OnTitleSequenceDone(),targetScreen))
                ));
        }

        // Removed even when the intro is already Done, so later OnCustomIntro messages are
        // ignored.
        Dispatcher.Remove("OnCustomIntro", OnCustomIntro);  // only do it once
	}

	void OnTitleSequenceDone()
	{
		isActive = false;
	}

	// The title screen, then the opening, each waiting for a touch; then done.
	IEnumerator SerializeRunTitleSequence(Dispatcher.Callback onDone, UIScreenIndex startScreen = UIScreenIndex.Title)
	{
		// Starting from Opening skips the title screen entirely.
		if (startScreen == UIScreenIndex.Title)
		{
			currentUIScreen = UIScreenIndex.Title;
			yield return StartCoroutine(RunScreen(titleScreenPrefab, new[] { kTitleTrackAppear }, kTitleTrackLoop,
				new[] { kTitleTrackPress, kTitleTrackRelease, kTitleTrackVanish }));
		}
		currentUIScreen = UIScreenIndex.Opening;
		yield return StartCoroutine(RunScreen(openingFlashPrefab, new[] { kOpeningTrackOpening, kOpeningTrackAppear }, kOpeningTrackLoop,
			new[] { kOpeningTrackPress, kOpeningTrackRelease, kOpeningTrackVanish }));
		currentUIScreen = UIScreenIndex.Done;
		onDone(null);
	}

	IEnumerator RunScreen(Anim prefab, int[] tracksIn, int loopTrack, int[] tracksOut)
	{
		// With a null prefab, PlayTrack returns at once, so the screen only waits for a touch.
		Anim anim = prefab != null ? (Anim)Instantiate(prefab) : null;
		if (anim != null)
			anim.Initialize(null);
		foreach (int track in tracksIn)
			yield return StartCoroutine(PlayTrack(anim, track));
		if (anim != null)
			anim.PlayTrack(loopTrack, 1f, LoopType.Loop);
		// Reset first so a flag left over from the previous screen cannot skip this one; the check
		// runs after each yield, so only a touch beginning on a later frame ends the loop.
		touchSkipRequested = false;
		while (!touchSkipRequested)
		{
			yield return null;
			touchSkipRequested = Input.touches.Any(t => t.phase == TouchPhase.Began);
		}
		foreach (int track in tracksOut)
			yield return StartCoroutine(PlayTrack(anim, track));
		if (anim != null)
			Destroy(anim.gameObject);
	}

	IEnumerator PlayTrack(Anim anim, int track)
	{
		if (anim == null)
			yield break;
		anim.PlayTrack(track, 1f, LoopType.Clamp);
		// Clamp playback stops at the end, so each track plays fully before the next in the list
		// starts.
		while (anim.time < anim.length)
			yield return null;
	}
}
