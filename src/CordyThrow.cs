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

	public void ThrowTo(Outlet outlet)
	{
	}

	public void CancelNextRetract()
	{
	}

	public void ThrowHeldObject()
	{
	}

	public void DropHeldObject()
	{
	}

	public void TossHeldObject()
	{
	}

	void Start()
	{
	}

	public void ThrowCord()
	{
	}

	void FixedUpdate()
	{
	}

	void Leave()
	{
	}

	void FrameCordyAndOutlet(CordyCamera cam)
	{
	}
}
