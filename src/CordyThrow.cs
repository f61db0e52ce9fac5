using System.Collections;
using UnityEngine;

public class CordyThrow : ReloadableMonoBehaviour
{
	public event Delegates.Action onPlugBlocked;
	public event Delegates.Action onPlugConnect;
	public event Delegates.Action onBeginSwing;
	public event Delegates.Action onBeginCharge;
	public event Delegates.Action onChargeBlocked;
	public event Delegates.Action onThrow;
	public event Delegates.Action onShoot;
	public event Delegates.Action<Outlet> onOutletPulled;

	public Plug plugPrefab;
	public float plugSpeed;
	public float chargeDelay;
	public bool allowChargeZoom;

	Cordy mCordy;
	Outlet mTarget;
	Plug mPlug;
	IEnumerator mRoutine;
	bool mIsRetracting;
	bool mIsShooting;
	bool mIsDischarging;
	bool mIsSwinging;
	bool mIsPulling;
	bool mRetractNotCancelled;
	Outlet mLifted;

	// The cord flies to the outlet (see ThrowRoutine) unless it is out already.
	public void ThrowTo(Outlet outlet)
	{
		if (mRoutine != null || mTarget != null || outlet == null)
			return;

		mTarget = outlet;
		mRoutine = ThrowRoutine();
		StartCoroutine(mRoutine);
	}

	public void CancelNextRetract()
	{
	}

	// The cord flings the held object at plugSpeed ahead of the player, or upward; dropped, it just falls.
	public void ThrowHeldObject()
	{
		ReleaseHeldObject((mCordy.direction ? Vector3.right : Vector3.left) + Vector3.up, plugSpeed, onThrow);
	}

	public void DropHeldObject()
	{
		ReleaseHeldObject(Vector3.down, 0f, null);
	}

	public void TossHeldObject()
	{
		ReleaseHeldObject(Vector3.up, plugSpeed, onThrow);
	}

	void ReleaseHeldObject(Vector3 direction, float speed, Delegates.Action done)
	{
		var throwable = mLifted != null ? mLifted.GetComponentInParent<IThrowable>() : null;
		if (throwable == null)
			return;

		if (mPlug != null)
			mPlug.SetPosition(transform.position, mLifted.transform.position + direction.normalized * speed * Time.deltaTime);
		mLifted = null;
		mCordy.LiftingSomething = false;
		throwable.Throw(direction);
		if (done != null)
			done();
		Leave();
	}

	void Start()
	{
		mCordy = GetComponent<Cordy>();
		if (plugPrefab != null)
			mPlug = (Plug)Instantiate(plugPrefab, transform.position, Quaternion.identity);
	}

	// Throws at the outlet the player's touches would reach.
	public void ThrowCord()
	{
		ThrowTo(mCordy.input.mCurrentTouchable as Outlet);
	}

	// The plug flies from the player to the outlet at plugSpeed. Plugged in, the outlet pulls the
	// player to it (a swing), or is pulled to the player (and lifted, if it is a throwable), or
	// takes its charge and lets the cord come back.
	IEnumerator ThrowRoutine()
	{
		mIsShooting = true;
		if (onShoot != null)
			onShoot();

		Vector3 tip = transform.position;
		while (mTarget != null && tip != mTarget.transform.position)
		{
			tip = Vector3.MoveTowards(tip, mTarget.transform.position, plugSpeed * Time.deltaTime);
			if (mPlug != null)
				mPlug.SetPosition(transform.position, tip);
			yield return null;
		}

		mIsShooting = false;
		mRoutine = null;
		if (mTarget == null)
			yield break;

		if (mPlug != null)
			mPlug.OnConnectTo(mTarget);
		else
			mTarget.DoPlug();
		if (onPlugConnect != null)
			onPlugConnect();

		if (mTarget.moveType == Outlet.MoveType.PullCordyToThis)
		{
			mIsSwinging = true;
			if (onBeginSwing != null)
				onBeginSwing();
			mCordy.controller_swing.SwingTo(mTarget);
		}
		else if (mTarget.moveType == Outlet.MoveType.PullThisToCordy)
		{
			mIsPulling = true;
			var throwable = mTarget.GetComponentInParent<IThrowable>();
			if (throwable != null)
			{
				throwable.BeginPull(mPlug);
				throwable.BeganPull();
			}
			if (onOutletPulled != null)
				onOutletPulled(mTarget);
		}
		else
		{
			Leave();
		}
	}

	// A pulled outlet comes to the player at plugSpeed; there a throwable is lifted and held over
	// the player's head, anything else is let go.
	void FixedUpdate()
	{
		var pulled = mIsPulling ? mTarget : mLifted;
		if (pulled == null)
			return;

		var throwable = pulled.GetComponentInParent<IThrowable>();
		var root = throwable != null ? throwable.AsPlaneBody().transform : pulled.transform;
		var body = root.GetComponent<Rigidbody>();
		var hold = transform.position + Vector3.up;
		root.position = Vector3.MoveTowards(root.position, hold, plugSpeed * Time.fixedDeltaTime);
		if (body != null)
		{
			body.position = root.position;
			body.velocity = Vector3.zero;
		}
		if (mPlug != null)
			mPlug.SetPosition(transform.position, pulled.transform.position);

		if (mIsPulling && root.position == hold)
		{
			mIsPulling = false;
			if (throwable != null && throwable.BeginLift())
			{
				mLifted = pulled;
				mCordy.LiftingSomething = true;
			}
			else
			{
				Leave();
			}
		}
	}

	// The cord comes back: the plug leaves its outlet.
	public void Leave()
	{
		if (mRoutine != null)
			StopCoroutine(mRoutine);
		mRoutine = null;

		if (mPlug != null)
			mPlug.OnRetract();
		else if (mTarget != null && !mIsShooting)
			mTarget.DoUnplug();

		mTarget = null;
		mIsShooting = mIsSwinging = mIsPulling = false;
	}

	void FrameCordyAndOutlet(CordyCamera cam)
	{
	}
}
