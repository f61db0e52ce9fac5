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

	public void Hide (Dispatcher sender = null) {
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

	void Start () {
	}

	public void InitializeAnim(Anim loadingAnim, bool isFirstTime)
	{
		anim = loadingAnim;
	}
}
