using UnityEngine;

public class CordySwing : ReloadableMonoBehaviour, ICordyController
{
	const float maxPullTime = 1.5f;
	
	public float plugHookeWhenVertical;
	public float plugHookeWhenHorizontal;
	public float mysteriousEnergyGain;
	public float impulselessPullFactor;
	public float airControlHorizontalAcceleration;
	public float breakVelocity;
	public float extraGravity;

	Cordy mCordy;
	CordyThrow mCordyThrow;
	CordyJump mJump;
	Outlet mTarget;
	Collider mTargetCollider;
	Plug mPlug;
	bool mDetachRequested;
	float maxPullDist;
	float pullSpeedFactor;
	float pullTime;
	bool justBrokeObject;

	public void SwingTo(Outlet outlet)
	{
	}

	public void Unswing()
	{
	}


	public void InitializeController(Cordy cordy)
	{
		mCordy = cordy;
	}
	
	public void EnterController(ICordyController previousController)
	{
		if (mTarget)
		{
			enabled = true;
		}

		justBrokeObject = false;
	}
	
	public void FixedUpdateController()
	{
		if (mDetachRequested && mTarget != null)
		{
			mTarget.Lower();
			mDetachRequested = false;
		}

		if (!mTarget || !mTargetCollider || !mTargetCollider.enabled)
		{
			if (enabled)
			{
				Unswing();
				mCordy.RequestController(mCordy.controller_jump, false);
			}
			else
			{
				mCordy.RequestController(mCordy.controller_walk ? mCordy.controller_walk as ICordyController: mCordy.controller_jump, false);
			}

			return;
		}

		AirControl();

		PullCordy();
	}

	public void LeaveController(ICordyController nextController)
	{
		enabled = false;
		Unswing();
	}

	void PullCordy()
	{
	}

	void AirControl()
	{
	}
}
