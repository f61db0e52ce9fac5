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

        limiter.maxSpeed = 10 + (mBody.mass - 1.8f) * 24.3f;
        limiter.maxSpeed *= factor;
    }
    
    void OnCollisionEnter(Collision collision)
    {
        var c = collision.collider;
        
        limiter = (VelocityLimiter)c.GetComponent(typeof(VelocityLimiter));
        if (limiter != null)
        {
            ++bodyCount;
            return;
        }
        if (c.transform.parent == null)
            return;
        limiter = (VelocityLimiter)c.transform.parent.GetComponent(typeof(VelocityLimiter));
        if (limiter != null)
        {
            ++bodyCount;
            return;
        }



    }
    
    void OnCollisionExit(Collision collision)
    {
        var c = collision.collider;

        limiter = (VelocityLimiter)c.GetComponent(typeof(VelocityLimiter));
        
        if (limiter != null)
        {
            if (bodyCount <= 1)
            {
                limiter.maxSpeed = -1;
                limiter = null;
            }
            else
                --bodyCount;

            return;
        }
        if (c.transform.parent == null)
            return;
        limiter = (VelocityLimiter)c.transform.parent.GetComponent(typeof(VelocityLimiter));
        
        if (limiter != null)
        {
            if (bodyCount <= 1)
            {
                limiter.maxSpeed = -1;
                limiter = null;
            }
            else
				--bodyCount;

            return;
        }
    }
}
