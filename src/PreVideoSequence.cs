/*
 * Holds the scene's single PreVideoSequence instance while a video plays, and loads the next scene
 * once the video reports it has loaded. In Awake, if a saved camera mask exists and a cover panel
 * is set, it hides the scene's cameras and GUI. Update undoes this once the movie controller
 * reports STOPPED. OnVideoLoaded clears videoRunning. If a scene name is set, it then mutes the
 * music and disables the listener, and a coroutine waits one unscaled fixed frame before restoring
 * the volume and loading the chosen scene.
 */
using System.Collections;
using UnityEngine;

public partial class PreVideoSequence : ReloadableMonoBehaviour
{
	// In TitleSequence2.cs we share a few tracks that don't use the button
	const int kTrackAppear = 0;
	const int kTrackLoop = 1;
	const int kTrackPress = 2;
	const int kTrackRelease = 3;
	const int kTrackVanish = 4;

	public static PreVideoSequence Inst;

	[System.NonSerialized]
	public bool videoRunning = false;

	/// <summary>
	/// Takes precedence over loadSceneName for a single load; LoadLevel_coro clears it, so the next
	/// load falls back to loadSceneName.
	/// </summary>
	public static string loadSceneNameOverride;
	public string loadSceneName;
	public Anim anim;

	public Camera bgCamera;
	public Camera modalCamera;

	public Sprite videoCoverPanel;

	/// <summary>
	/// Set only when Awake applies the hiding; Update clears it so the restore runs once.
	/// </summary>
	bool hideVideoHackOn = false;
	/// <summary>
	/// bgCamera's culling mask from before it was zeroed, written back on restore.
	/// </summary>
	int hideVideoHackOldMask;

	public void OnVideoLoaded(Dispatcher sender)
	{
		videoRunning = false;

		// Wait more than one frame here, we could get a video ending message from LoadNextScene on the same frame we get this message
		StartCoroutine(CoroutineMgr.WaitForUnscaleableFixedFrames(1));

		if(loadSceneName != "")
			LoadLevel();
	}

	// Use this for initialization
	void Start()
	{
		videoRunning = true;
	}

	void Awake()
	{
		Inst = this;

		if (GameController.inst.savedCameraMask != null && videoCoverPanel != null)
		{
			hideVideoHackOn = true;
			HideVideoHack(true);
		}
	}

	void OnDestroy()
	{
		if (Inst == this)
			Inst = null;
	}

	public void SetCamFlagsOnSwitch()
	{
		if (bgCamera != null)
		{
			bgCamera.clearFlags = CameraClearFlags.Color;
			HUD.CopyClearFlagsAndBGColor(bgCamera, CameraMgr.inst.mainCamera);
		}

		if (modalCamera != null)
		{
			modalCamera.clearFlags = CameraClearFlags.Depth;
			HUD.CopyClearFlagsAndBGColor(modalCamera, CameraMgr.inst.mainCamera);
		}
	}

	void Update()
	{
		if (hideVideoHackOn && FMODAndroidTest.MovieController.inst != null && FMODAndroidTest.MovieController.inst.state == FMODUnity.EventState.STOPPED)
		{
			hideVideoHackOn = false;
			HideVideoHack(false);
		}
	}

	void LoadLevel()
	{
		// Volume is zeroed here and restored in LoadLevel_coro just before the scene loads.
		float oldVolume = SoundMgr.music.volume;
		SoundMgr.music.SetVolume(0);
	
		Sound.EnableVVVListener(false);
		StartCoroutine(LoadLevel_coro(oldVolume));
	}

	IEnumerator LoadLevel_coro(float oldVolume)
	{
		yield return StartCoroutine(CoroutineMgr.WaitForUnscaleableFixedFrames(1));

		string sceneName = string.IsNullOrEmpty(loadSceneNameOverride) ? loadSceneName : loadSceneNameOverride;
		loadSceneNameOverride = null;
		SoundMgr.music.SetVolume(oldVolume);
		MetagameHelper.LoadScene(sceneName);
	}

	void HideVideoHack(bool hide)
	{
		if (hide)
		{
			GameController.inst.savedCameraMask = new CameraMask();

			if (bgCamera != null && videoCoverPanel != null)
			{
				hideVideoHackOldMask = bgCamera.cullingMask;
				// A culling mask of 0 renders no layers, so bgCamera draws nothing while the cover
				// is on.
				bgCamera.cullingMask = 0;
			}

			CameraMask.RecordSettingsAndApplyNext(GameController.inst.savedCameraMask, modalCamera, CameraMask.State.MODAL);

			var mgr = CordyGUI.Inst != null ? CordyGUI.Inst.curtainMgr : null;
			// Clears only the GUI layer's bit: with nguiLayer 8 the mask loses 256 and every other
			// layer stays visible.
			if (mgr != null)
				mgr.uiCam.cullingMask &= ~(1 << mgr.nguiLayer);
			else
				Debug.LogError("can't find stuff to turn off gui");
		}
		else if (GameController.inst.savedCameraMask != null)
		{
			if (bgCamera != null && videoCoverPanel != null)
			{
				bgCamera.cullingMask = hideVideoHackOldMask;
			}

			GameController.inst.savedCameraMask.Restore(modalCamera);

			var mgr = CordyGUI.Inst != null ? CordyGUI.Inst.curtainMgr : null;

			if (mgr != null)
				mgr.uiCam.cullingMask |= (1 << mgr.nguiLayer);
			else
				Debug.LogError("can't find stuff to turn on gui");

            // Clearing it ends the restore; a later call with false then does nothing, because the
            // else-if needs a non-null mask.
            GameController.inst.savedCameraMask = null;
		}
	}
}
