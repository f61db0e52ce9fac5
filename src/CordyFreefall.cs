/*
 * Controls the player while it is in the air. Entering it enables it. Each fixed step turns the
 * input into sideways velocity, drags that velocity when there is no input, sets the gravity
 * multiplier, and asks for the walk controller once the player is grounded.
 */
using UnityEngine;


public class CordyFreefall : ReloadableMonoBehaviour, ICordyController
{
    public float airControl;
    public float airControlMaxSpeed;
    public float airControlDragFactor;
    
    private Cordy mCordy;
    private CordyJump mJump;
    private float mFallTime;
    private float mMaxFallSpeed;
    private float mTimeSinceBreak;
    private bool mFluttering;
    private bool mBeingLaunched;
    private float prevYVel;

    public bool IsLaunched
    {
        set
        {
            mBeingLaunched = value;
        }
    }


    public void InitializeController(Cordy cordy)
    {
        mCordy = cordy;
    }

    public void EnterController(ICordyController previousController)
    {
        enabled = true;
        mFallTime = 0f;
        // Seeding prevYVel lets the first step's gravity choice use the velocity the player had on
        // entering.
        prevYVel = mCordy.plane.vel.y;
    }

    // Steers by the input while it falls, drags the sideways speed without input (not while
    // launched), and hands back to walking once grounded.
    public void FixedUpdateController()
    {
        float dt = FixedUpdateHandler.DeltaTime;
        var vel = mCordy.plane.vel;
        mFallTime += dt;

        if (mCordy.input.power != 0f)
        {
            // The push goes the way the player faces, scaled by the input's size. For example,
            // with airControl 20, power 0.5 and dt 0.02, vel.x changes by 0.2.
            vel.x += (mCordy.direction ? 1f : -1f) * Mathf.Abs(mCordy.input.power) * airControl * dt;
            if (!mBeingLaunched && Mathf.Abs(vel.x) > airControlMaxSpeed)
                vel.x = Mathf.Sign(vel.x) * airControlMaxSpeed;
        }
        else if (!mBeingLaunched)
        {
            // For example, with a drag factor of 5 and dt 0.02, vel.x is multiplied by 0.9 each
            // step. Max stops the factor from going negative and reversing the motion.
            vel.x *= Mathf.Max(0f, 1f - airControlDragFactor * dt);
        }

        mCordy.plane.vel = vel;
        AddAdditionalGravityInAir();
        // The multiplier set just above depends on the previous step's vertical velocity. Only
        // then is that velocity updated.
        prevYVel = mCordy.plane.vel.y;

        // Requiring more than one step in the air gives a body that is still touching ground on
        // entry one step to leave it.
        if (mCordy.IsGrounded && mFallTime > dt)
            mCordy.RequestController(mCordy.controller_walk, false);
    }

    public void LeaveController(ICordyController nextController)
    {
        enabled = false;
        // The launched flag ends with the fall, so the next fall steers and drags as usual.
        mBeingLaunched = false;
    }

    // Falling, the body's gravity doubles, as it does for the walk in the air.
    void AddAdditionalGravityInAir()
    {
        mCordy.plane.body.gravityMultiplier = prevYVel < 0f ? 2f : 1f;
    }
}
