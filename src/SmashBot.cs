/*
 * A smashing bot for the player. While attached, LateUpdate turns each fresh press of the action
 * button into a smash, provided no smash is running. During a smash, breakerRoot is active for
 * mSmashDuration seconds. IBreaker.OnBreak marks any break that happens meanwhile, and the break
 * effect plays once the smash ends.
 */
using UnityEngine;

public partial class SmashBot : EquippableBot, IBreaker
{
	public Transform breakerRoot;

	const float mSmashDuration = 0.15f;

	public static SmashBot Inst;
	#region SmashBot

	public event Delegates.Action onSmashAction;
	public event Dispatcher.Callback onAttach;
	public event Dispatcher.Callback onDetach;

	void IBreaker.OnBreak ()
	{
		// This flag is reset when a smash starts, so only breaks made during the current smash
		// count.
		justBrokeSomething = true;
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		Inst = this;
	}
	
	void OnDestroy ()
	{
		if (Inst == this)
			Inst = null;
	}

	void Start ()
	{
		if (breakerRoot != null)
			breakerRoot.gameObject.SetActive (false);
	}
	
	protected override System.Collections.IEnumerator DoAttachToCordy (bool skipShow=false)
	{
		BeginAttach (skipShow);
		mCordy.smashOn = true;
		if (onAttach != null)
			onAttach (this);
		yield break;
	}

	public override void DetachFromCordy (bool skipShow=false)
	{
		// Detaching in mid-smash ends it at once, and no break effect plays.
		mSmashing = false;
		if (breakerRoot != null)
			breakerRoot.gameObject.SetActive (false);
		mCordy.smashOn = false;
		EndDetach (skipShow);
		if (onDetach != null)
			onDetach (this);
	}
	
	bool justBrokeSomething;
	bool lateUpdateActive;
	
	void LateUpdate ()
	{
		if (!isAttachedToCordy)
			return;
		if (ActionButtonDown ())
			OnActionButtonPressed ();
		UpdateSmash ();
	}

	Transform rigParent;
	void UpdateAttachedPosition ()
	{
	}
	
	bool	mSmashing;
	bool	mSmashButtonJustPressed;
	float	mSmashFactor;

	Transform	cordyRotor;
	Transform	ballRoot;
	Transform	cordyWaist;
	
	float chestUp;

	// A press starts a smash: the breaker is out for the smash's time; what it broke shows at the end.
	void UpdateSmash ()
	{
		// The press flag is cleared below whether or not it was used, so presses made during a
		// smash are dropped.
		if (mSmashButtonJustPressed && !mSmashing)
		{
			mSmashing = true;
			mSmashFactor = 1f;
			justBrokeSomething = false;
			if (breakerRoot != null)
				breakerRoot.gameObject.SetActive (true);
			if (onSmashAction != null)
				onSmashAction ();
		}
		mSmashButtonJustPressed = false;
		if (!mSmashing)
			return;
		// Example: at a step of about 0.0167 s the factor falls by about 0.111 per frame, so a
		// smash lasts about nine frames.
		mSmashFactor -= Time.deltaTime / mSmashDuration;
		if (mSmashFactor > 0f)
			return;
		mSmashFactor = 0f;
		mSmashing = false;
		if (breakerRoot != null)
			breakerRoot.gameObject.SetActive (false);
		if (justBrokeSomething && fx != null)
			fx.PlayBreak ();
	}
	
	public void OnActionButtonPressed ()
	{
		if (isAttachedToCordy)
			mSmashButtonJustPressed = true;
	}
	#endregion
}
