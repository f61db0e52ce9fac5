using System.Collections;
using System.Linq;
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
		if (autoStart)
			Show(null);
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

		StartCoroutine(RunScreens());
	}

	// Each screen in turn: its transition, its characters' actions and message, then its text until
	// the timeout or a tap. At the end, onEnd and the level to go to.
	IEnumerator RunScreens()
	{
		yield return new WaitForSeconds(beforeCutsceneWaitDuration);
		foreach (Participant p in participants ?? new Participant[0])
		{
			p.rig = p.root != null ? p.root.GetComponentInChildren<Rig>() : null;
			p.cordyRig = p.rig as CordyRig;
		}
		foreach (DialogScreen screen in screens ?? new DialogScreen[0])
		{
			if (skipped)
				break;
			yield return new WaitForSeconds(screen.appearTime);
			TransitionSettings ts = screen.transition;
			if (ts != null && ts.doIris)
				yield return StartCoroutine(_IrisOutThenIn(ts.irisOutDuration, ts.irisWaitOnBlackScreenTime, ts.irisInDuration));
			foreach (CharacterAction ca in screen.characterActions ?? new CharacterAction[0])
				DoCharacterAction(ca);
			if (screen.onStartTarget != null && !string.IsNullOrEmpty(screen.onStartMessage))
				screen.onStartTarget.SendMessage(screen.onStartMessage, SendMessageOptions.DontRequireReceiver);
			ShowText(screen.text);
			float t = 0f;
			bool tapped = false;
			while ((screen.timeout <= 0f || t < screen.timeout) && !(screen.tappable && tapped) && !skipped)
			{
				yield return null;
				t += Time.deltaTime;
				tapped = Input.touches.Any(touch => touch.phase == TouchPhase.Began);
			}
		}
		ShowText(null);
		yield return new WaitForSeconds(afterCutsceneWaitDuration);
		if (onEnd != null)
			onEnd(this);
		if (!string.IsNullOrEmpty(goToLevelAtEnd))
			MetagameHelper.LoadLevel(goToLevelAtEnd);
	}

	void ShowText(string text)
	{
		needTextVisible = text != null;
		foreach (TextField tf in textFields ?? new TextField[0])
		{
			tf.text = text ?? "";
		}
	}

	void DoCharacterAction(CharacterAction ca)
	{
		ca.participant = (participants ?? new Participant[0]).FirstOrDefault(p => p.name == ca.participantName);
		if (ca.participant == null || ca.participant.root == null)
			return;
		Transform root = ca.participant.root;
		if (ca.show || ca.hide)
			root.gameObject.SetActive(ca.show);
		if (ca.tempHide)
			TempHide(ca, true);
		if (ca.turnToFace != null)
			root.rotation = Quaternion.LookRotation(Vector3.Scale(ca.turnToFace.position - root.position, new Vector3(1f, 0f, 1f)));
		if (ca.participant.cordyRig != null && !string.IsNullOrEmpty(ca.facialExpression))
			ca.participant.cordyRig.SetFacialExpression((CordyRig.FacialExpression)System.Enum.Parse(typeof(CordyRig.FacialExpression), ca.facialExpression, true));
	}

	IEnumerator _IrisOutThenIn(float irisOutDuration, float irisWaitOnBlackScreenTime, float irisInDuration)
	{
		if (irisPrefab == null)
			yield break;
		irisOut = MakeIris(IrisType.In, irisOutDuration);
		while (irisOut != null && !irisOut.done)
			yield return null;
		yield return new WaitForSeconds(irisWaitOnBlackScreenTime);
		if (irisOut != null)
			Destroy(irisOut.gameObject);
		irisIn = MakeIris(IrisType.Out, irisInDuration);
		while (irisIn != null && !irisIn.done)
			yield return null;
	}

	Iris MakeIris(IrisType type, float duration)
	{
		Iris iris = (Iris)Instantiate(irisPrefab);
		iris.type = type;
		iris.duration = duration;
		iris.waitBefore = 0f;
		return iris;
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
