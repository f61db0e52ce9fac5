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
	
	void UpdateAttachedPosition ()
	{
	}
	
	void UpdateCopterController ()
	{
	}
	
	#endregion // CopterBot
}
