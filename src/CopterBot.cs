/*
 * A flying bot for the player. While attached, FixedUpdate drives the player's vertical velocity
 * from the jump button each physics step. Attaching records the starting height, starts the spin
 * effect and, with overrideCamera set, pushes camAttribs onto the camera. Detaching turns these
 * off, pops the same attribs and lets EndDetach put the bot back. Inst points at the most recently
 * awoken copter.
 */
using UnityEngine;

public partial class CopterBot : EquippableBot, IBreaker
{
	public float	flightDistance;
	public float 	flightSpeed;
	public float	upAcceleration;
	public float	downAcceleration;
	
	public bool		resetOnAccident;
	public bool		overrideCamera;
	public CordyCamera.Attribs	camAttribs;

	public Iris irisPrefab;
	
	public static CopterBot Inst;
	
	public event Callback onAccident;
	public event Callback onAttach;
	public event Callback onDetach;
	
	public SpinFX spinfx;
	
	IAnimationState cordyFlyUpAnim;
	IAnimationState cordyFlyDownAnim;
	IAnimationState cordyFlyIdleAnim;

	bool relockRequested;
	bool reachedEnd;
	Transform rigParent;
	#region CopterBot

	float mStartHeight;

	// Hitting something is an accident: told, and with resetOnAccident the player starts over without it.
	void IBreaker.OnBreak ()
	{
		if (!isAttachedToCordy)
			return;
		if (onAccident != null)
			onAccident (this);
		if (resetOnAccident)
		{
			DetachFromCordy (true);
			mCordy.Respawn ();
		}
	}
	
	protected override void Awake ()
	{
		base.Awake ();
		Inst = this;
	}

	void OnDestroy ()
	{
		// Clears Inst only while it still points here, so a newer copter's registration survives
		// this one being destroyed.
		if (Inst == this)
			Inst = null;
	}

	void Start ()
	{
		if (spinfx != null)
			spinfx.On (false);
	}
	
	protected override System.Collections.IEnumerator DoAttachToCordy (bool skipShow=false)
	{
		BeginAttach (skipShow);
		mCordy.copterOn = true;
		// The flightDistance ceiling is measured from this height, taken freshly on every attach.
		mStartHeight = mCordy.plane.pos.y;
		reachedEnd = false;
		if (spinfx != null)
			spinfx.On (true);
		CordyCamera cam = FindObjectOfType<CordyCamera> ();
		if (overrideCamera && cam != null)
			cam.PushAttribs2 (camAttribs);
		if (onAttach != null)
			onAttach (this);
		yield break;
	}

	public override void DetachFromCordy (bool skipShow=false)
	{
		// copterOn is cleared before EndDetach reparents the bot.
		mCordy.copterOn = false;
		if (spinfx != null)
			spinfx.On (false);
		CordyCamera cam = FindObjectOfType<CordyCamera> ();
		if (overrideCamera && cam != null)
			cam.PopAttribs2 (camAttribs);
		EndDetach (skipShow);
		if (onDetach != null)
			onDetach (this);
	}

	void FixedUpdate ()
	{
		if (isAttachedToCordy)
			UpdateCopterController ();
	}
	
	void UpdateAttachedPosition ()
	{
	}
	
	// Holding jump climbs at upAcceleration, else it sinks at downAcceleration, both up to flightSpeed;
	// it climbs no higher than flightDistance over where it was put on.
	void UpdateCopterController ()
	{
		bool up = mCordy.input != null && mCordy.input.ButtonStay (Cordy.InputButtons.jump);
		Vector3 v = mCordy.plane.vel;
		// Example: v.y 2, upAcceleration 10, step 0.02 gives 2.2 while jump is held, then the
		// value is clamped to ±flightSpeed.
		float vy = Mathf.Clamp (v.y + (up ? upAcceleration : -downAcceleration) * FixedUpdateHandler.DeltaTime, -flightSpeed, flightSpeed);
		reachedEnd = mCordy.plane.pos.y - mStartHeight >= flightDistance;
		// At or above the ceiling only climbing is cut off, so the player can still sink.
		if (reachedEnd && vy > 0f)
			vy = 0f;
		mCordy.plane.vel = new Vector3 (v.x, vy, v.z);
		if (vy > 0f)
			mCordy.BeginRising ();
	}
	
	#endregion // CopterBot
}
