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

    CoroutineHandle runInCoro;

    UIScreenIndex currentUIScreen;
    void OnCustomIntro(Dispatcher sender)
	{
        if (currentUIScreen != UIScreenIndex.Done)
        {
            UIScreenIndex targetScreen = currentUIScreen == UIScreenIndex.Title ?
                UIScreenIndex.Title : UIScreenIndex.Opening;

            CoroutineMgr.Join(StartCoroutine(
                CoroutineMgr.WaitForTouchCalm(
                SerializeRunTitleSequence(x=>OnTitleSequenceDone(),targetScreen))
                ));
        }

        Dispatcher.Remove("OnCustomIntro", OnCustomIntro);  // only do it once
	}

	void OnTitleSequenceDone()
	{
		isActive = false;
	}
}
