using UnityEngine;
using System;

public class Outlet : Dispatcher, ITouchable
{
	public event Dispatcher.Callback onPlugged;
	public event Dispatcher.Callback onUnplugged;
	public event Dispatcher.Callback onCharged;
	public event Delegates.Action onIdempotentCharge;
	
	public enum MoveType
	{
		Static				= 0,	// Function object.  Can't pull, can change wire origin and length
		PullCordyToThis		= 1,	// Target object.  User positions plug here.  Outlet pulls Cordy to this position
		PullThisToCordy		= 2,	// If plug is more than a certain distance away from Cordy, pull the outlet toward him.
	}
	public MoveType moveType;

	public int chargeRequired;
	public int chargeRequiredInEditor;
	[System.Serializable]
	public class InputSphere
	{
		public float	radius;
	}
	public InputSphere inputSphere;

	public bool mustBeAlignedWithPlaneNormal;
	public float maxDistFromPlane;
	public Transform plugSpinObject;

	public Transform	swingThroughTarget;
	public float		swingDistIfNoSwingTarget;

	public float		swingPullSpeedFactor;

	public bool 		isHighPriority;
	public float		priorityBoost;

	PlaneBody		 mPlaneBody;
	IThrowable		 mThrowable;

	Transform		mRoot;
	Renderer		mModelRenderer;

	bool		 	mCharged;
	
	// An enabled outlet can be touched; one still to be charged should be.
	void ITouchable.GetTouchableInfo (out bool canBeTouched, out bool couldBeTouched, out bool shouldBeTouched, out bool highPriority, out float priorityBoost)
	{
		canBeTouched = isEnabled && enabled;
		couldBeTouched = isEnabled;
		shouldBeTouched = canBeTouched && !mCharged;
		highPriority = isHighPriority;
		priorityBoost = this.priorityBoost;
	}

	MonoBehaviour ITouchable.GetMonoBehavior ()
	{
		return this;
	}

	Rigidbody		mParentDynamicRigidbody;
	bool mIsOnscreen;

	public void ChargeThisBabyUp (Dispatcher sender)
	{
		DoCharge();
	}
	
	void Update ()
	{
	}

	public void DoPlug ()
	{
		if (onPlugged != null)
		{
			onPlugged(this);
		}
	}

	public void DoUnplug ()
	{
		if (onUnplugged != null)
		{
			onUnplugged(this);
		}
	}
	
	// Every charge is announced through onIdempotentCharge; only the first charges the outlet.
	public void DoCharge ()
	{
		if (onIdempotentCharge != null)
		{
			onIdempotentCharge();
		}
		if (mCharged)
		{
			return;
		}
		mCharged = true;
		if (onCharged != null)
		{
			onCharged(this);
		}
	}
	
	// A refused charge short-circuits the outlet's effect.
	public void DoBlockCharge ()
	{
		SendMessage("ShortCircuit", SendMessageOptions.DontRequireReceiver);
	}
	
	public void SetChargedNoSideEffects()
	{
		mCharged = true;
	}
	
	// The player's swing on this outlet lets go.
	public void Unswing (Dispatcher sender)
	{
		foreach (CordySwing swing in FindObjectsOfType<CordySwing>())
		{
			swing.Unswing();
		}
	}

	// The swinging player asked to come off: the plug leaves the outlet.
	public void Lower ()
	{
		DoUnplug();
	}
	
	void Start ()
	{
		mRoot = transform;
		mPlaneBody = GetComponentInParent<PlaneBody>();
		mThrowable = GetComponentInParent<IThrowable>();
		mModelRenderer = GetComponentInChildren<Renderer>();
		Rigidbody body = GetComponentInParent<Rigidbody>();
		mParentDynamicRigidbody = body != null && !body.isKinematic ? body : null;
		if (TouchableManager.Inst != null)
			TouchableManager.Inst.RegisterTouchable(this);
	}
	
	void OnDestroy ()
	{
		if (TouchableManager.Inst != null)
			TouchableManager.Inst.UnregisterTouchable(this);
	}
}
