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
	}
	
	void OnDestroy ()
	{
	}
	
	protected override System.Collections.IEnumerator DoAttachToCordy (bool skipShow=false)
	{
		yield break;
	}

	public override void DetachFromCordy (bool skipShow=false)
	{
	}
	
	Transform rigParent;
	void UpdateAttachedPosition ()
	{
	}
	
	bool mBoosting;
	bool mButtonJustPressed;
	float mBoostFactor;
	public float mBoostCooldown;
	void LateUpdate ()
	{
	}
	
	void UpdateAction ()
	{
	}
	
	public void OnActionButtonPressed ()
	{
	}

	internal Cordy.InputDirection tieBreakerInputDirection;
	float groundFactor;
}
