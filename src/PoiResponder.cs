/*
 * Turns a head joint toward a nearby point of interest in LateUpdate. Points come from PoiRegion
 * entries and, when lookAtCordy is set, this object's own transform, and the nearest is re-picked
 * every targetUpdateInterval seconds. factor rises toward 1 at blendSpeed per second while there
 * is a target and falls toward 0 while there is none. factor scales the turns added to the joint's
 * pose that frame. ForceSetTarget overrides the pick after a delay.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PoiResponder : ReloadableMonoBehaviour
{
    public Transform headJoint;

    public float xAngleMin;
    public float xAngleMax;

    public float yAngleMin;
    public float yAngleMax;

    public float targetUpdateInterval;
    public float blendSpeed;

    public TimeCategory timeType;

    [System.NonSerialized]
    public List<Transform> pointsOfInterest;
    [System.NonSerialized]
    public float nextTargetUpdate;

    /// <summary>
    /// While set, every frame drops the target, so the head blends back.
    /// </summary>
    [System.NonSerialized]
    public bool disable;

    Transform pointOfInterest;
    Transform oldPointOfInterest;

    float factor;

    public bool lookAtTouchables;
    CordyInput mCordyInput;
    public bool lookAtZapDrops;
    List<Transform> allZapDrops;
    public bool lookAtEnemies;
    List<Transform> allEnemies;
    public bool lookAtCordy;
    List<Transform> allStandardPoiTargets;

    void Awake()
    {
        pointsOfInterest = new List<Transform>();
        
        // Starts fully blended, so with no target the head eases out from the first frame.
        factor = 1;
        
        if (disable)
        {
            pointOfInterest = null;
        }
    }

    void Start()
    {
        mCordyInput = GetComponent<CordyInput>();

        allStandardPoiTargets = new List<Transform>();
        if (lookAtZapDrops)
        {
            allZapDrops = new List<Transform>();
            allStandardPoiTargets.AddRange(allZapDrops);
        }
        if (lookAtEnemies)
        {
            allEnemies = new List<Transform>();
            allStandardPoiTargets.AddRange(allEnemies);
        }
        if (lookAtCordy)
        {
            allStandardPoiTargets.Add(transform);
        }
    }

    void LateUpdate()
    {
        if (disable)
        {
            pointOfInterest = null;
        }
        else if (Time.time >= nextTargetUpdate)
        {
            // The next re-pick is scheduled one interval on, before the pick is made.
            nextTargetUpdate = Time.time + targetUpdateInterval;
            oldPointOfInterest = pointOfInterest;
            pointOfInterest = NearestPointOfInterest();
        }

        if (pointOfInterest == null)
        {
            // Reduce the distance between the bone and its neutral position
            
            if (factor > 0)
            {
                factor -= blendSpeed * Time.deltaTime;
                factor = Mathf.Max(factor, 0);

                // Extra turn about up while blending, equal to -90 times the share still missing;
                // example: factor 0.5 gives -45 degrees. It is applied only while factor is still
                // changing.
                headJoint.Rotate(transform.up, -90 * (1 - factor), Space.World);
            }
        }
        else
        {
            // Increase the distance between the bone and its neutral position
            
            if (factor < 1)
            {
                factor += blendSpeed * Time.deltaTime;
                factor = Mathf.Min(factor, 1);
                
                headJoint.Rotate(transform.up, -90 * (1 - factor), Space.World);
            }
            
            Vector3 newHeadPos = pointOfInterest.position - transform.position;
            
            // Calculate the head angle on y plane
            float newY = Vector3.Angle(transform.right, newHeadPos);
            // newY is the angle from the right axis, made negative when the target lies below.
            // Example: a target straight ahead gives 90 and is not negated, since its angle to up
            // is exactly 90.
            if (Vector3.Angle(transform.up, newHeadPos) > 90)
            {
                newY *= -1;
            }
            
            // Calculate the head angle on x plane
            float newX = Vector3.Angle(transform.forward, newHeadPos) - 90;
            // newX is the angle from forward minus 90, negated when the target lies to the left; a
            // target straight ahead gives -90.
            if (Vector3.Angle(transform.right, newHeadPos) > 90)
            {
                newX *= -1;
            }
            
            // Clamp the angles
            newX = Mathf.Clamp(newX, xAngleMin, xAngleMax);
            newY = Mathf.Clamp(newY, yAngleMin, yAngleMax);
                    
            // Rotate the head toward the target on x and y plane
            headJoint.Rotate(transform.up, newX * factor, Space.World);
            headJoint.Rotate(transform.right, newY * factor, Space.World);
        }
    }

    // The nearest of the points the regions gave and the standard targets.
    Transform NearestPointOfInterest()
    {
        Transform nearest = null;
        float nearestDistSq = float.MaxValue;
        List<Transform> candidates = new List<Transform>(pointsOfInterest);
        if (allStandardPoiTargets != null)
        {
            candidates.AddRange(allStandardPoiTargets);
        }
        foreach (Transform t in candidates)
        {
            // Null entries score float.MaxValue and never win, because the test is strictly less
            // than. Ties keep the earlier entry, and region points come before standard targets.
            // With no candidates the result is null. This object's own transform, when added, sits
            // at distance zero.
            float distSq = t != null ? (t.position - transform.position).sqrMagnitude : float.MaxValue;
            if (distSq < nearestDistSq)
            {
                nearest = t;
                nearestDistSq = distSq;
            }
        }
        return nearest;
    }

    public void ForceSetTarget(Transform target, float delay)
    {
        StartCoroutine(DoForceSetTarget(target, delay));
    }

    private IEnumerator DoForceSetTarget(Transform target, float delay)
    {
        yield return new WaitForSeconds(delay);
        
        // Skips the change if this component was destroyed during the wait. Otherwise it sets the
        // target at full blend and pushes the next re-pick back one interval.
        if (this != null)
        {
            pointOfInterest = target;
            factor = 1;
            nextTargetUpdate = Time.time + targetUpdateInterval;
        }
    }
}
