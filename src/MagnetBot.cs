using UnityEngine;

public partial class MagnetBot : EquippableBot
{
	public float			magnetBoostSpeed;
	public Transform[]		magnetJoints;
	public float			magnetHeight;	// lifts up the rig so it's not so dang close to terrain

	CordyChargeFX mChargeFX;
	public static MagnetBot Inst;
	
	public event Delegates.Action onBoostAction;
	public event Dispatcher.Callback onAttach;
	public event Dispatcher.Callback onDetach;

	CordyWalk	mCordyWalk;
	void Start ()
	{
		Inst = this;
		mChargeFX = GetComponentInChildren<CordyChargeFX> ();
		if (mChargeFX != null)
			mChargeFX.enabled = false;
	}
	
	void OnDestroy ()
	{
		if (Inst == this)
			Inst = null;
	}
	
	protected override System.Collections.IEnumerator DoAttachToCordy (bool skipShow=false)
	{
		BeginAttach (skipShow);
		mCordy.magnetOn = true;
		UpdateAttachedPosition ();
		if (onAttach != null)
			onAttach (this);
		yield break;
	}

	public override void DetachFromCordy (bool skipShow=false)
	{
		mBoosting = false;
		mBoostFactor = 0f;
		if (mChargeFX != null)
			mChargeFX.enabled = false;
		mRig.transform.localPosition -= Vector3.up * magnetHeight;
		mCordy.magnetOn = false;
		EndDetach (skipShow);
		if (onDetach != null)
			onDetach (this);
	}
	
	Transform rigParent;
	// The rig rides magnetHeight up on the bot, which stays on the ground under it.
	void UpdateAttachedPosition ()
	{
		mRig.transform.localPosition += Vector3.up * magnetHeight;
		Root.localPosition = Vector3.down * magnetHeight;
	}
	
	bool mBoosting;
	bool mButtonJustPressed;
	float mBoostFactor;
	public float mBoostCooldown;
	void LateUpdate ()
	{
		if (!isAttachedToCordy)
			return;
		if (ActionButtonDown ())
			OnActionButtonPressed ();
		UpdateAction ();
	}
	
	// A press boosts the player the way it faces at magnetBoostSpeed, fading out over the cooldown;
	// the next boost waits for it to end. The charge effect shows while it lasts.
	void UpdateAction ()
	{
		if (mButtonJustPressed && !mBoosting)
		{
			mBoosting = true;
			mBoostFactor = 1f;
			if (onBoostAction != null)
				onBoostAction ();
		}
		mButtonJustPressed = false;
		if (mChargeFX != null)
			mChargeFX.enabled = mBoosting;
		if (!mBoosting)
			return;
		float dir = mCordy.direction ? 1f : -1f;
		Vector3 v = mCordy.plane.vel;
		if (v.x * dir < magnetBoostSpeed * mBoostFactor)
			mCordy.plane.vel = new Vector3 (dir * magnetBoostSpeed * mBoostFactor, v.y, v.z);
		mBoostFactor -= Time.deltaTime / mBoostCooldown;
		if (mBoostFactor <= 0f)
		{
			mBoostFactor = 0f;
			mBoosting = false;
		}
	}
	
	public void OnActionButtonPressed ()
	{
		if (isAttachedToCordy)
			mButtonJustPressed = true;
	}

	internal Cordy.InputDirection tieBreakerInputDirection;
	float groundFactor;
}
