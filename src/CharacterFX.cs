/*
 * Blends a Rig's pose weights from the PlaneBody's movement after each frame. Squared movement,
 * capped by PlaneBody.vx + vy + vz, is scaled and eased into mEasedSpeed, which drives weight 5
 * and fades the first seven weights. The Lock methods fix the rig's sign to an override, and
 * LockTurnForward and UnlockTurn return it to the twist sign times PlaneBody.Sign.
 */
using Welvavia;
using UnityEngine;

[RequireComponent(typeof(PlaneBody))]
public class CharacterFX : ReloadableMonoBehaviour
{
  public float    moveSpeedEaseRatio;

  protected Rig           mRig;
  PlaneBody       mPlaneBody;
  float           mIdleWeight;
  protected float mEasedSpeed;
  float           mRigSignOverride;
  bool            mOverrideRigSign;
  float           mTwistSign;
  protected float mNonOverrideVelocityThreshold;

  protected virtual void Awake()
  {
    mIdleWeight               = 1;
    mRig                      = GetComponentInChildren<Rig>();
    mPlaneBody                = GetComponent<PlaneBody>();
    mNonOverrideVelocityThreshold = .1f;
  }

  protected virtual void LateUpdate()
  {
    if (mRig != null)
    {
      var cap                     = PlaneBody.vx + PlaneBody.vy + PlaneBody.vz;
      var speed                   = Mathf.Min(cap, mPlaneBody.movement.sqrMagnitude);

      if (speed < mNonOverrideVelocityThreshold * mNonOverrideVelocityThreshold)
        speed = 0;

      // Example: cap 10 and squared movement 2 give 2.5 * 2 / 10 = 0.5; anything under the
      // threshold squared counts as 0.
      speed                       = Mathf.Clamp(2.5f * speed / cap, 0, 1);
      // Each frame closes an eighth of the gap, so from 0 toward 0.5 it reads 0.0625, then about
      // 0.117.
      mEasedSpeed                 += .125f * (speed - mEasedSpeed);

      for (int i = 0; i < 7; ++i)
      {
        mRig.weights[i] = mIdleWeight * (1 - mEasedSpeed) * Mathf.Clamp(1 - mRig.weights[(i + 1) % 7] - mRig.weights[(i + 3) % 7], 0, 1);
      }

      mRig.weights[5]             = mEasedSpeed;

      // mTwistSign follows the x scale only while the override value is positive, and otherwise
      // keeps its last value.
      if (mRigSignOverride > 0)
      {
        mTwistSign = transform.localScale.x;
      }

      mRig.sign                   = mOverrideRigSign ? -mRigSignOverride : mTwistSign * PlaneBody.Sign;
    }
  }

  public void LockTurnLeft()
  {
    mOverrideRigSign            = true;
    mRigSignOverride            = -1;
  }

  public void LockTurnRight()
  {
    mOverrideRigSign            = true;
    mRigSignOverride            = +1;
  }

  public void LockTurnForward()
  {
    mOverrideRigSign            = false;
  }

  public void LockTurnAt(float value)
  {
    mOverrideRigSign            = true;
    mRigSignOverride            = value;
  }

  public void UnlockTurn(float threshold = .01f)
  {
    mNonOverrideVelocityThreshold = threshold;
    mOverrideRigSign            = false;
  }

  [NotSignal]
  public void SetIdleWeight(float weight)
  {
    mIdleWeight                 = weight;
  }

  public void ResetMoveSpeedEasing()
  {
    mEasedSpeed                 = 0;
  }
}
