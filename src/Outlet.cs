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
	
	void ITouchable.GetTouchableInfo (out bool canBeTouched, out bool couldBeTouched, out bool shouldBeTouched, out bool highPriority, out float priorityBoost)
	{
		canBeTouched = false;
		couldBeTouched = false;
		shouldBeTouched = false;
		highPriority = false;
		priorityBoost = 0f;
	}

	MonoBehaviour ITouchable.GetMonoBehavior ()
	{
		return this;
	}

	Rigidbody		mParentDynamicRigidbody;
	bool mIsOnscreen;

	public void ChargeThisBabyUp (Dispatcher sender)
	{
	}
	
	void Update ()
	{
	}

	public void DoPlug ()
	{
	}

	public void DoUnplug ()
	{
	}
	
	public void DoCharge ()
	{
	}
	
	public void DoBlockCharge ()
	{
	}
	
	public void SetChargedNoSideEffects()
	{
	}
	
	public void Unswing (Dispatcher sender)
	{
	}
	
	void Start ()
	{
	}
	
	void OnDestroy ()
	{
	}
}
