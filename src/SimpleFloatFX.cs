/*
 * Wobbles the object's yaw every frame by adding a sine-shaped rate of turn, in local or world
 * angles. Pause and Unpause are message handlers that stop and resume it.
 */
using UnityEngine;

public class SimpleFloatFX : ReloadableMonoBehaviour
{
    public float rate;
    public float factor;
    public float phase;

    public bool globalTranslation;	// If TRUE we are going to offset relative to world space otherwise relative to local space
    public TimeCategory timeType;
    
    Transform mRoot;
    bool mPaused;

    void Pause(Dispatcher sender)
    {
        mPaused = true;
    }
    void Unpause(Dispatcher sender)
    {
        mPaused = false;
    }

    void Start()
    {
    }

    void Update ()
    {
        if(!this.enabled)
        {
            return;
        }

        if (mPaused)
        {
            return;
        }

        if(mRoot == null)
        {
            mRoot = transform.parent;
        }
        
        // Cordy time uses scaled frame time; any other category uses unscaled frame time.
        float dt = timeType == TimeCategory.Cordy ? Time.deltaTime : Time.unscaledDeltaTime;
        
        // The phase uses Time.time whatever the time type. rate is in cycles per second, so rate
        // 0.5 at Time.time 1 gives 180 degrees. The clamp only stops the value going negative.
        float alpha = Time.time * rate * 360f;
        alpha = Mathf.Clamp(alpha, 0f, alpha);
        float sin = Mathf.Sin(Mathf.Deg2Rad * (alpha + phase));
        float newRotationY = 0f;
        
        // The yaw moves by sin times factor times dt, so factor is the peak turn in degrees per
        // second.
        if (!globalTranslation)
            newRotationY = transform.localEulerAngles.y + sin * factor * dt;
        else
            newRotationY = transform.eulerAngles.y + sin * factor * dt;
        
        if (!globalTranslation)
            transform.localEulerAngles = new Vector3(
                transform.localEulerAngles.x,
                newRotationY,
                transform.localEulerAngles.z);
        else
            transform.eulerAngles = new Vector3(
                transform.eulerAngles.x,
                newRotationY,
                transform.eulerAngles.z);
    }
}
