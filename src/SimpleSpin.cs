using UnityEngine;
using System.Collections;

/// <summary>
/// Spins a rigidbody about world up by setting its yaw with MoveRotation every physics step. mAngle
/// grows at rotationDegreesPerSecond while rotateAutomatically is set and no pause is on. When
/// pauses are set up, a coroutine stops the spin for pauseTime after each degreesBetweenPauses plus
/// pauseSnapToAngle of turning. Angles close to a multiple of degreesBetweenPauses are snapped onto
/// it.
/// </summary>
public class SimpleSpin : Dispatcher
{
    const float angleDeltaThreshold = 0.001f;

    public bool rotateAutomatically;
    public float rotationDegreesPerSecond;

    public float degreesBetweenPauses;
    public float pauseTime;
    public float pauseSnapToAngle;
    // The index and its angle phase.
    public float anglePhase;
    public string sfxId;

    bool origRotateAutomatically;
    float origAngle;
    float mAngle;

    Rigidbody mRigidbody;

    bool rotationPaused;

    public event Callback onPauseBegin = delegate {};
    public event Callback onPauseEnd = delegate {};

    /// <summary>
    /// Also moves the original angle that restarts and the near-start snap use.
    /// </summary>
    public float Angle
    {
        set
        {
            mAngle = value;
            origAngle = value;
        }
    }
    
    public float RotationSpeed
    {
        set
        {
            rotationDegreesPerSecond = value;
        }
    }

    public void StartAutoSpin(Dispatcher dispatcher)
    {
        enabled = true;
        rotateAutomatically = true;
    }

    public void StopAutoSpin(Dispatcher dispatcher)
    {
        enabled = false;
        rotateAutomatically = false;
    }

    void Start()
    {
        // The spin starts paused here. It begins once RotateTo below snaps, or once the first
        // pause cycle ends.
        if(pauseTime > 0.0f && degreesBetweenPauses > 0f)
        {
            rotationPaused = true;
            StartCoroutine(PauseRotation());
        }

        if(pauseSnapToAngle > 0f && degreesBetweenPauses > 0f)
        {
            RotateTo(mAngle - 10f);
        }
    }

    /* Avoid concurrent rotation pauses that start at a slightly different time from start. */
    void RotateTo(float angle)
    {
        // Measures the turn from the current forward to the target yaw: twice the arccos of the
        // quaternion's w, in degrees, signed by its y.
        Quaternion difference = Quaternion.FromToRotation(transform.forward, Quaternion.AngleAxis(angle, Vector3.up) * Vector3.forward);
        float sign = Mathf.Sign(difference.y);
        float degrees = sign * 2*Mathf.Rad2Deg*Mathf.Acos(Mathf.Clamp(Mathf.Abs(difference.w), -1f, 1f));
        // The snap range is 14 physics steps of turning; example: 90 degrees per second with a
        // 0.02 step gives 25.2 degrees.
        float snapAngle = 14f*rotationDegreesPerSecond*Time.fixedDeltaTime;

        // Beyond the snap range it slerps part of the way, a fraction of speed times step over 90.
        // Within range it unpauses and sets the exact rotation. Each call makes one such step, so
        // a far target gets only a single partial step.
        if((Mathf.Abs(degrees) > snapAngle || float.IsNaN(degrees)) &&
           (Mathf.Abs(360f - degrees) > snapAngle || float.IsNaN(360f - degrees)))
        {
            transform.rotation = Quaternion.Slerp(transform.rotation, 
                                                    Quaternion.AngleAxis(angle, Vector3.up), 
                                                    rotationDegreesPerSecond*Time.fixedDeltaTime/90f);
        }
        else
        {
            rotationPaused = false;
            rigidbody.MoveRotation(Quaternion.AngleAxis(angle, Vector3.up));
        }
    }
    void FixedUpdate()
    {
        if(rotateAutomatically && !rotationPaused)
        {
            // Ignore dt that is too large, it causes bugs.
            mAngle += rotationDegreesPerSecond * Mathf.Clamp(Time.fixedDeltaTime, 0f, 0.1f);
            // Within 1.5 steps of a multiple of degreesBetweenPauses, the angle snaps onto that
            // multiple. Example: 90 between pauses, 60 degrees per second and a 0.02 step give a
            // window of 1.8, so 88.5 becomes 90.
            if(pauseSnapToAngle > 0f && degreesBetweenPauses > 0f)
            {
                if(Mathf.Abs(Mathf.Round(mAngle / degreesBetweenPauses) * degreesBetweenPauses - mAngle) <= rotationDegreesPerSecond * 1.5f * Time.fixedDeltaTime)
                {
                    mAngle = Mathf.Round(mAngle / degreesBetweenPauses) * degreesBetweenPauses;
                }
            }
        }
        // Within 0.001 of the original angle, the angle is also rounded to a multiple.
        bool angleDeltaWithinAThreshold = Mathf.Abs(mAngle - origAngle) < angleDeltaThreshold;
        if(pauseSnapToAngle > 0f && degreesBetweenPauses > 0f && angleDeltaWithinAThreshold)
        {
            mAngle = Mathf.Round(mAngle / degreesBetweenPauses) * degreesBetweenPauses;
        }
        mRigidbody.MoveRotation(Quaternion.Euler(0f, mAngle, 0f));
    }
    
    /// <summary>
    /// Loops while enabled. It waits for the time needed to turn degreesBetweenPauses plus
    /// pauseSnapToAngle, rounded to 1/24 second, then pauses for the snap turn time plus pauseTime.
    /// onPauseBegin and onPauseEnd are raised around the pause. Example: 90 plus 10 at 60 degrees
    /// per second waits 40/24 seconds, then 4/24 plus pauseTime. A near-zero speed skips the pause.
    /// </summary>
    IEnumerator PauseRotation()
    {
        while(enabled)
        {
            float totalRotationBeforePause = degreesBetweenPauses + pauseSnapToAngle;
            yield return new WaitForSeconds(Mathf.Abs((Mathf.Round(totalRotationBeforePause / rotationDegreesPerSecond * 24f) / 24f)));

            if(!Util.ApproxZero(rotationDegreesPerSecond))
            { 
                rotationPaused = true;
                onPauseBegin(this);

                yield return new WaitForSeconds(Mathf.Abs((Mathf.Round(pauseSnapToAngle / rotationDegreesPerSecond * 24f) / 24f)));
                yield return new WaitForSeconds(pauseTime);
                rotationPaused = false;
                onPauseEnd(this);
            }
        }
    }
    void Awake()
    {
        // rotateAutomatically is forced on before it is copied, so origRotateAutomatically is
        // always true.
        rotateAutomatically = true;
        mRigidbody = GetComponent<Rigidbody>();
        mAngle = transform.eulerAngles.y;
        origAngle = mAngle;
        origRotateAutomatically = rotateAutomatically;
        anglePhase = mAngle;
    }

    /// <summary>
    /// Puts the body back at the original yaw and restarts the pause cycle and the snap. It then
    /// turns spinning back on and resets the angle to anglePhase.
    /// </summary>
    void OnRestart(bool firstTime = true)
    {
        rigidbody.rotation = Quaternion.Euler(0f, origAngle, 0f);

        rotateAutomatically = false;
        StopAllCoroutines();

        if(pauseTime > 0.0f && degreesBetweenPauses > 0f)
        {
            rotationPaused = true;
            StartCoroutine(PauseRotation());
        }

        if(pauseSnapToAngle > 0f)
        {
            RotateTo(origAngle - 10f);
        }

        rotateAutomatically = origRotateAutomatically;
        enabled = origRotateAutomatically;
        mAngle = anglePhase;

        origAngle = anglePhase;
    }
}
