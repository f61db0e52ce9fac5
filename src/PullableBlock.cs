/*
 * Block that stays kinematic until a puller attaches through EnablePull. While pulled it is
 * dynamic with rotation frozen and takes the puller's X and Z velocity while keeping its own
 * vertical speed. When not pulled and grounded, its velocity is cleared each step. Wheel colliders
 * give the grounding: each physics step refreshes every wheel's hit, and Update counts the wheels
 * into the base ground count. A change in that count starts pulling the block's yaw and the
 * tracked mRotY together.
 */
using UnityEngine;

// Attach to Wheelcollider
public class PullableBlock : Block, IPullable
{
    /// <summary>
    /// Per-wheel grounding: isGrounded means any ground hit, and isReallyGrounded also needs the
    /// hit point close to the wheel's parent.
    /// </summary>
    class WheelStatus
    {
        public const float kGroundSlop = 0.2f;
        public WheelCollider wheel;
        public Transform root;
        public WheelHit hit;
        public bool isGrounded;
        public bool isReallyGrounded;
        
        public WheelStatus(WheelCollider wheel)
        {
            this.wheel = wheel;
            this.root = wheel.transform.parent;
        }
        
        public void FixedUpdate(PullableBlock b)
        {
            isGrounded = wheel.GetGroundHit(out hit);
            
            float distL = (root.localPosition - hit.point).magnitude;
            
            // Example: radius 0.5, block slop 0.1 and distance 0.75 give 0.55 <= 0.6, so the wheel
            // is really grounded.
            isReallyGrounded = isGrounded && distL - kGroundSlop <= wheel.radius + b.mGroundSlop;
        }
    }

    public float pullDistance;
    public float pullMass = 1f;
    public bool canBreak;

    WheelStatus[] mWheels;
    
    float mRotY;
    bool mRotatingY;
    
    float mOrigDrag;

    int mPrevGroundCount;

    IPuller mPuller;

    public float GetPullDistance()
    {
        return pullDistance;
    }

    public bool IsGrounded
    {
        get { return mGrounded; }
    }

    public Rigidbody Body
    {
        get { return body; }
    }

    public Plane Plane
    {
        get { return plane; }
    }

    public Transform Root
    {
        get { return mRoot; }
    }

    public bool breakable
    {
        get { return canBreak; }
    }

    // The pulled body's mass counts this many times in the puller's.
    public float pullMassFactor
    {
        get { return pullMass; }
    }

    public bool isNode
    {
        get { return false; }
    }

    public void detach()
    {
        EnablePull(false, null);
    }

    /// <summary>
    /// Attaching makes the body dynamic and stops the yaw easing; detaching makes it kinematic and
    /// clears its velocity. Constraints are not touched here; ApplyConstraint reads mPuller to
    /// choose them.
    /// </summary>
    public void EnablePull(bool flag, IPuller puller)
    {
        if (flag)
        {
            mPuller = puller;
            
            rigidbody.isKinematic = false;
            
            mRotatingY = false;
        }
        else
        {
            mPuller = null;
            
            rigidbody.isKinematic = true;
            
            ClearVelocity();
        }
    }
    
    public override void SetPlane(Plane p, bool force = false)
    {
        base.SetPlane(p, force);
    }
    
    /// <summary>
    /// Flattens the rotation to yaw mRotY, then frees rotation when not pulled and freezes it when
    /// pulled. The constraints are written only when they change.
    /// </summary>
    public override void ApplyConstraint()
    {
        rigidbody.rotation = Quaternion.Euler(0, mRotY, 0);
        
        if (mPuller == null)
        {
            if (rigidbody.constraints != RigidbodyConstraints.None)
                rigidbody.constraints = RigidbodyConstraints.None;
        }
        else
        {
            if (rigidbody.constraints != RigidbodyConstraints.FreezeRotation)
                rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
        }
    }
    
    /// <summary>
    /// Wheels are collected before base.Start and the tracked yaw after it; the block then starts
    /// kinematic.
    /// </summary>
    protected override void Start()
    {
        var wheels = GetComponentsInChildren<WheelCollider>();
        mWheels = new WheelStatus[wheels.Length];
        for (int i = 0; i < wheels.Length; i++)
        {
            mWheels[i] = new WheelStatus(wheels[i]);
        }

        base.Start();

        mRotY = transform.localEulerAngles.y;
        
        mOrigDrag = rigidbody.drag;
            rigidbody.isKinematic = true;
    }
    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        
        foreach (var ws in mWheels)
        {
            ws.FixedUpdate(this);
        }
        
        // A change in the ground count turns yaw easing on, and it stays on until the next
        // EnablePull(true).
        if (mGroundCount != mPrevGroundCount)
        {
            mRotatingY = true;
            
            mPrevGroundCount = mGroundCount;
        }

        // The collider is switched back on every step if anything turned it off.
        if (!collider.enabled)
        {
            collider.enabled = true;
        }

        if (mRotatingY)
        {
            // From 0 to 360: how far the block's yaw lies ahead of the tracked yaw, turning up.
            float dy = Mathf.Repeat(transform.localEulerAngles.y - mRotY, 360);
            // When the yaw is ahead by less than 180, mRotY steps up 2 degrees per step with the
            // spin stopped; once within 2, angular velocity covers the rest. At 180 or more it
            // steps down the same way. Example: yaw 3 and mRotY 5 give dy 358, which is at most
            // 358, so mRotY drops to 3.
            const float threshold = 2f;
            if (dy < 180 && dy >= 0)
            {
                if (dy >= threshold)
                {
                    mRotY += threshold;
                    rigidbody.angularVelocity = Vector3.zero;
                }
                else
                {
                    rigidbody.angularVelocity = new Vector3(0, dy / Time.deltaTime, 0);
                }
            }
            else if (dy <= 360 && dy >= 180)
            {
                if (dy <= 360-threshold)
                {
                    mRotY -= threshold;
                    rigidbody.angularVelocity = Vector3.zero;
                }
                else
                {
                    rigidbody.angularVelocity = new Vector3(0, (dy - 360) / Time.deltaTime, 0);
                }
            }
            else
            {
                float dy2 = dy + 360;
                if (dy2 >= threshold)
                {
                    mRotY += threshold;
                    rigidbody.angularVelocity = Vector3.zero;
                }
                else
                {
                    rigidbody.angularVelocity = new Vector3(0, dy2 / Time.deltaTime, 0);
                }
            }
        }
        else
        {
            rigidbody.angularVelocity = Vector3.zero;
        }
        
        if (mPuller == null)
        {
            // When not pulled and grounded, velocity is cleared every step, which holds the block
            // still.
            if (mGrounded)
                ClearVelocity();
        }
        else
        {
            var v = mPuller.LinearVelocity;
            // Keeps its own vertical speed, so gravity still acts while the puller sets the
            // horizontal motion.
            v.y = rigidbody.velocity.y;
            rigidbody.velocity = v;
        }
    }

    void Update()
    {
        ComputeGrounded();
    }
    void OnTriggerEnter(Collider c)
    {
        // A trigger tagged Laser launches the block only when ResetParent recorded a parent: the
        // block turns dynamic and gets a large upward force.
        if (c.tag == "Laser" && mParent != null)
        {
            rigidbody.isKinematic = false;
            rigidbody.AddForce(Vector3.up*100000);
        }
    }

    /// <summary>
    /// Counts really grounded wheels; only when there are none do loosely grounded wheels count
    /// instead. mLastGroundCount keeps the previous value.
    /// </summary>
    protected override void ComputeGrounded()
    {
        mLastGroundCount = mGroundCount;
        
        mGroundCount = 0;

        foreach (var ws in mWheels)
        {
            if (ws.isReallyGrounded)
                ++mGroundCount;
        }
        if (mGroundCount == 0)
        {
            foreach (var ws in mWheels)
            {
                if (ws.isGrounded)
                    ++mGroundCount;
            }
        }
        mGrounded = mGroundCount > 0;
    }

    /// <summary>
    /// Gives every wheel the same undamped suspension spring aimed at rest position 0.
    /// </summary>
    void SetWheelStiffness(float stiffness)
    {
        foreach (var ws in mWheels)
        {
            JointSpring sp = new JointSpring();
            sp.spring = stiffness;
            sp.damper = 0;
            sp.targetPosition = 0;
            
            ws.wheel.suspensionSpring = sp;
        }
    }
}
