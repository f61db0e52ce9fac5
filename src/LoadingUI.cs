using UnityEngine;

public class LoadingUI : ReloadableMonoBehaviour {
	private const int kTrackAppear = 0;
	private const int kTrackLoop = 1;

	[HideInInspector]
	public bool transitionOut;

	private Anim anim;
	private bool mHideRequested;
	private string[] tipId;

	public string tipIdOverride;

	private static LoadingUI sInst;

	private static int cPrev = 0;

	// The screen goes out by playing its appearance backwards.
	public void Hide (Dispatcher sender = null) {
		mHideRequested = true;
		anim.PlayTrack (kTrackAppear, -1f, LoopType.Clamp);
	}
	
	void Awake () {
		if (sInst != null && sInst != this) {
			Debug.LogError ("Duplicate instance of LoadingUI detected");
		}
		sInst = this;
	}
	void OnDestroy () {
		if (sInst == this) {
			sInst = null;
		}
	}

	// The loader hands over the anim (InitializeAnim) before the first frame: it appears, then loops.
	void Start () {
		anim.PlayTrack (kTrackAppear, 1f, LoopType.Clamp);
		anim.SetNextTrack (kTrackLoop, 1f, LoopType.Loop);
	}

	public void InitializeAnim(Anim loadingAnim, bool isFirstTime)
	{
		anim = loadingAnim;
	}
}
