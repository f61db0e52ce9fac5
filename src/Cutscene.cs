using UnityEngine;

public partial class Cutscene : DynamicDispatcher
{
	public Transform dialogPrefab;
	public Transform dialogParent;
	public bool autoStart;
	public string goToLevelAtEnd;
	public Anim skipBtnPrefab;
	public float beforeCutsceneWaitDuration;
	public float afterCutsceneWaitDuration;
	public int forceHUDAtEnd;

	public event Dispatcher.Callback onStart;
	public event Dispatcher.Callback onEnd;

	// This is all okay if we keep intro cutscene as first indexes of animator
	const int kTrackAppear = 0;
	const int kTrackPulse = 1;
	const int kTrackLoop = 2;
	const int kTrackTap = 3;
	const int kTrackRelease = 4;
	const int kTrackVanish = 5;

	[System.Serializable]
	public class Participant
	{
		public string name;
		public Transform root;

		[System.NonSerialized] public Rig rig;
		[System.NonSerialized] public CordyRig cordyRig;
		[System.NonSerialized] public Anim faceFlash;
		[System.NonSerialized] public bool playedFirstAnim;
	}

	public Participant[] participants;

	[System.Serializable]
	public class CharacterAction
	{
		public string participantName;
		public string animName;
		public string facialExpression;
		public Transform turnToFace;
		public bool teleport;
		public bool show;
		public bool hide;
		public bool tempHide;

		[System.NonSerialized]
		public Participant participant;
	}

	[System.Serializable]
	public class TransitionSettings
	{
		public bool rePopDialog;
		public bool doIris;
		public float irisOutDuration;
		public float irisWaitOnBlackScreenTime;
		public float irisInDuration;
	}

	[System.Serializable]
	public class DialogScreen
	{
		public string name;
		public float appearTime;
		public float timeout;
		public string text;
		public bool tappable;
		public CharacterAction[] characterActions;
		public TransitionSettings transition;

		public bool useCustomCameraAttribs;
		public CordyCamera.Attribs customCameraAttribs;

		public GameObject onStartTarget;
		public string onStartMessage;
	}

	public DialogScreen[] screens;

	public Iris irisPrefab;

	public TextField[] textFields;

	bool skipped = false;
	bool needTextVisible = false;

	Transform mBase;

	Transform[] mBubbles;
	Sprite[] mBubbleSprites;

	Iris irisOut;
	Iris irisIn;

	const int kDialogTrackAppear = 0;
	const int kDialogTrackIdle = 1;

	bool okToUnscale = false;

	// Use this for initialization
	void Start()
	{
	}

	Callback easeRotorsCallback;
	Callback easeOutPopupsCallback;

	public void Show(Dispatcher sender)
	{
		var rotors = gameObject.GetComponentsInChildren<SpinFX>();

		gameObject.SetActive(true);

		// force physics to settle, so the rotors are in the very correct spot
		// With TimeParameters.DefaultTimeScale as the Time.Scale, PhysX will take this one hit.  After this, PhysX will
		// take fixed size steps based on the Time.deltaTime
		PhysX.PhysX.DoSimAndSyncTransforms(TimeParams.DefaultTimeScale);

		// turn rotors off first so they don't fight each other
		// If the rotor is under a static collider, turn that off as well so it moves
		foreach (var rotor in rotors)
		{
			rotor.On(false);
			if (rotor.phantom != null)
			{
				rotor.phantom.On(false);
			}
		}

		// turn them on again in a coroutine, so we can wait a frame before doing so and make sure 
		// all the old objects are cleaned up by Unity
		if (easeRotorsCallback == null)
			easeRotorsCallback = delegate { EaseRotors(); };

		StartCoroutine(CoroutineMgr.WaitForUnscaleableFixedFrames(2, easeRotorsCallback));

		if (onStart != null)
			onStart(this);
	}

	void EaseRotors()
	{
		foreach (var rotor in gameObject.GetComponentsInChildren<SpinFX>())
		{
			if (rotor.phantom != null)
			{
				rotor.phantom.On(true);
			}

			// If we want the rotors to fly in, this is the place to do it

			rotor.On(true);
		}
	}

	void TempHide(CharacterAction ca, bool bHide)
	{
		if(ca.participant.root.gameObject.activeInHierarchy == bHide)
		{
			var rigRot = ca.participant.root.GetComponent<RigRot>();
			if (rigRot != null && rigRot.enabled != !bHide)
				rigRot.enabled = !bHide;
			ca.participant.root.gameObject.SetActive(!bHide);
		}
	}

	void IrisOutThenIn(float irisOutDuration, float irisWaitOnBlackScreenTime, float irisInDuration)
	{
		StartCoroutine(_IrisOutThenIn(irisOutDuration, irisWaitOnBlackScreenTime, irisInDuration));
	}
}
