/*
 * Stomp controller: entering starts a preStompDuration wait, the step drives the fall, and leaving
 * stores Time.time in timeLastExited.
 */
using UnityEngine;

public class CordyStomp : ReloadableMonoBehaviour, ICordyController, IBreaker
{
	public float preStompDuration;

	Cordy mCordy;
	CordyFX fx;
	float prepareTimeLeft;

	[System.NonSerialized]
	public float timeLastExited;

	void IBreaker.OnBreak()
	{
		//Do nothing
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
		fx = cordy.fx;
	}
	
	public void EnterController(ICordyController previousController)
	{
		enabled = true;
		// The wait restarts on each entry.
		prepareTimeLeft = preStompDuration;
	}
	
	// Hangs still while it prepares, then drives straight down until it stands, and walks on.
	public void FixedUpdateController()
	{
		if (prepareTimeLeft > 0f)
		{
			prepareTimeLeft -= FixedUpdateHandler.DeltaTime;
			mCordy.plane.vel = Vector3.zero;
			return;
		}

		if (mCordy.IsGrounded)
		{
			mCordy.RequestController(mCordy.controller_walk, false);
			return;
		}

		// Falls at the ultra jump speed, 23, with no sideways motion.
		mCordy.plane.vel = new Vector3(0f, -CordyJump.ultraJumpForce, 0f);
	}
	
	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
		timeLastExited = Time.time;
	}
}
