/*
 * Counts contacts with bodies that carry a VelocityLimiter on the collider or on its parent, and
 * keeps the last such limiter found. While more than one such body is touching, Update sets that
 * limiter's maxSpeed from this body's mass. When the last contact ends, the touched limiter gets
 * maxSpeed -1, which VelocityLimiter treats as no limit.
 */
using UnityEngine;

public class VelocityLinearizer : ReloadableMonoBehaviour
{
    public float factor;
    public int bodyCount;

    VelocityLimiter limiter;

    Rigidbody mBody;

    void Awake()
    {
        mBody = rigidbody;
    }

    void Update()
    {
        if (bodyCount <= 1)
            return;

        if (limiter == null)
            return;

        // Example: mass 2 with factor 1 gives 10 + 0.2 * 24.3 = 14.86.
        limiter.maxSpeed = 10 + (mBody.mass - 1.8f) * 24.3f;
        limiter.maxSpeed *= factor;
    }
    
    void OnCollisionEnter(Collision collision)
    {
        var c = collision.collider;
        
        // Only a limited body replaces the stored limiter.
        var touched = (VelocityLimiter)c.GetComponent(typeof(VelocityLimiter));
        if (touched != null)
        {
            limiter = touched;
            ++bodyCount;
            return;
        }
        if (c.transform.parent == null)
            return;
        touched = (VelocityLimiter)c.transform.parent.GetComponent(typeof(VelocityLimiter));
        if (touched != null)
        {
            limiter = touched;
            ++bodyCount;
            return;
        }



    }
    
    void OnCollisionExit(Collision collision)
    {
        var c = collision.collider;

        var touched = (VelocityLimiter)c.GetComponent(typeof(VelocityLimiter));
        
        if (touched != null)
        {
            // At one contact or fewer, the limit is lifted and the count reset to zero; otherwise
            // one contact is dropped. A limiter on the parent is handled the same way below.
            if (bodyCount <= 1)
            {
                touched.maxSpeed = -1;
                limiter = null;
                bodyCount = 0;
            }
            else
                --bodyCount;

            return;
        }
        if (c.transform.parent == null)
            return;
        touched = (VelocityLimiter)c.transform.parent.GetComponent(typeof(VelocityLimiter));
        
        if (touched != null)
        {
            if (bodyCount <= 1)
            {
                touched.maxSpeed = -1;
                limiter = null;
                bodyCount = 0;
            }
            else
				--bodyCount;

            return;
        }
    }
}
