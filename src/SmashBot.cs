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
	}
	
	void Awake ()
	{
	}
	
	void OnDestroy ()
	{
	}

	void Start ()
	{
	}
	
	protected override System.Collections.IEnumerator DoAttachToCordy (bool skipShow=false)
	{
		yield break;
	}

	public override void DetachFromCordy (bool skipShow=false)
	{
	}
	
	bool justBrokeSomething;
	bool lateUpdateActive;
	
	void LateUpdate ()
	{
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

	void UpdateSmash ()
	{
	}
	
	public void OnActionButtonPressed ()
	{
	}
	#endregion
}
