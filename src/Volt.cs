using UnityEngine;

public partial class Volt : EquippableBot
{	
	public const float fuelTime = 360;
	public Transform	bigBoostParticlePrefab;
	public static Volt Inst;
	
	public event Dispatcher.Callback onAttach;
	public event Dispatcher.Callback onDetach;

	public float	upForce;
	public float	upForceWhileFalling;
	
	float			fuelSecondsSpent;
	
	bool			boosting;
	
	[System.NonSerialized]	// don't overwrite instances created at edit time
	public bool simulateBoostButton;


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
	
	bool wasBoostingForSound;

	void UpdateAttachedPosition ()
	{
	}
	
	void UpdateBoostFX (TrailRenderer[] boostTrails, Transform boostParticleTransform, CordyFX fx)
	{
	}
	
	public void DisableVolt ()
	{
	}
	
	public void EnableVolt ()
	{
	}
	
	public void RefillFuel ()
	{
	}
}
