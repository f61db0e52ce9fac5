/*
 * A fuel-limited boost bot. While it is attached and the action button is held, or
 * simulateBoostButton is set, FixedUpdate spends fuel and pushes the player's vertical velocity
 * up. UpdateBoostFX keeps the trails, the boost particle and the player's walk-effect flag in step
 * with boosting. Attaching refills the fuel. DisableVolt and EnableVolt let VoltDisabler switch
 * the bot off and on.
 */
using UnityEngine;

public partial class Volt : EquippableBot
{	
	/// <summary>
	/// This is the total time in seconds of boosting before the fuel runs out.
	/// </summary>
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


	TrailRenderer[]	mBoostTrails;
	Transform		mBoostParticle;

	void Start ()
	{
		Inst = this;
		mBoostTrails = GetComponentsInChildren<TrailRenderer> (true);
		if (bigBoostParticlePrefab != null)
		{
			mBoostParticle = (Transform)Instantiate (bigBoostParticlePrefab);
			mBoostParticle.parent = transform;
			mBoostParticle.localPosition = Vector3.zero;
		}
		// A null fx here means only the trails and the particle are hidden at startup.
		UpdateBoostFX (mBoostTrails, mBoostParticle, null);
	}
	
	void OnDestroy ()
	{
		if (Inst == this)
			Inst = null;
	}
	
	protected override System.Collections.IEnumerator DoAttachToCordy (bool skipShow=false)
	{
		BeginAttach (skipShow);
		RefillFuel ();
		if (onAttach != null)
			onAttach (this);
		yield break;
	}

	public override void DetachFromCordy (bool skipShow=false)
	{
		boosting = false;
		// Runs with boosting already false, so the effects and the walk-effect suppression are
		// cleared before the bot leaves the player.
		UpdateBoostFX (mBoostTrails, mBoostParticle, fx);
		EndDetach (skipShow);
		if (onDetach != null)
			onDetach (this);
	}

	// While the action button is held (or simulated) and fuel lasts, it pushes the player up.
	void FixedUpdate ()
	{
		if (!isAttachedToCordy)
			return;
		boosting = (simulateBoostButton || (mCordy.input != null && mCordy.input.ButtonStay (Cordy.InputButtons.grab))) && fuelSecondsSpent < fuelTime;
		if (boosting)
		{
			fuelSecondsSpent += FixedUpdateHandler.DeltaTime;
			Vector3 v = mCordy.plane.vel;
			// Example: v.y −3 while falling, upForceWhileFalling 50, step 0.02 gives −2. The
			// stronger force applies only while the player is moving down.
			mCordy.plane.vel = new Vector3 (v.x, v.y + (v.y < 0f ? upForceWhileFalling : upForce) * FixedUpdateHandler.DeltaTime, v.z);
			mCordy.BeginRising ();
		}
		UpdateBoostFX (mBoostTrails, mBoostParticle, fx);
	}
	
	bool wasBoostingForSound;

	void UpdateAttachedPosition ()
	{
	}
	
	void UpdateBoostFX (TrailRenderer[] boostTrails, Transform boostParticleTransform, CordyFX fx)
	{
		foreach (TrailRenderer trail in boostTrails)
			trail.enabled = boosting;
		if (boostParticleTransform != null)
			boostParticleTransform.gameObject.SetActive (boosting);
		if (fx != null)
			fx.disableWalkFX = boosting;
	}
	
	public void DisableVolt ()
	{
		// A disabled component skips FixedUpdate, so boosting and the effects are cleared here
		// instead of waiting for a physics step.
		enabled = false;
		boosting = false;
		UpdateBoostFX (mBoostTrails, mBoostParticle, fx);
	}
	
	public void EnableVolt ()
	{
		enabled = true;
	}
	
	public void RefillFuel ()
	{
		fuelSecondsSpent = 0;
	}
}
