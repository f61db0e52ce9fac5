/*
 * Pushes bodies upward while they are inside the region. A CollisionListener on the same object,
 * which Awake requires, reports entries and exits. Each entering PlaneBody's rigidbody is listed
 * once and dropped on exit. A self-restarting coroutine then adds, once per frame, an upward
 * acceleration against gravity to each listed body, larger with depth below maxHeight and with
 * speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WaterRegion : ReloadableMonoBehaviour
{
    class BodyInfo
    {
        public Rigidbody body;

        public BodyInfo(Rigidbody b)
        {
            body = b;
        }
    }

    float maxHeight;

    List<BodyInfo> mBodies = new List<BodyInfo>();

    CoroutineHandle updateCoro;

    void Awake()
    {
        GetComponent<CollisionListener>().onEnter += delegate (Collider c)
        {
            OnEnter(c);
        };

        GetComponent<CollisionListener>().onExit += delegate (Collider c)
        {
            OnExit(c);
        };
    }

    void Start()
    {
        Rect r = Util.PlaneParameters(transform, Vector3.up);
        // maxHeight is the top edge of the rectangle that Util.PlaneParameters returns for this
        // transform.
        maxHeight = r.center.y + r.height * 0.5f;
    }

    void OnEnable()
    {
        updateCoro = CoroutineHandle.Run(DoCoroUpdate());
    }

    void OnDisable()
    {
        CoroutineHandle.DestroyIn(gameObject, ref updateCoro);
    }

    void OnEnter(Collider c)
    {
        PlaneBody body = Util.SearchPlaneBody(c.transform);

        if (body == null)
        {
            return;
        }

        // The PlaneBody component's own rigidbody is tracked, and a body already in the list is
        // not added again.
        Rigidbody rb = body.rigidbody;

        if (mBodies.Find(b => b.body == rb) != null)
        {
            return;
        }

        BodyInfo info = new BodyInfo(rb);

        mBodies.Add(info);
    }

    void OnExit(Collider c)
    {
        PlaneBody body = Util.SearchPlaneBody(c.transform);

        if (body == null)
        {
            return;
        }

        Rigidbody rb = body.rigidbody;

        mBodies.RemoveAll(i => i.body == rb);
    }

    IEnumerator DoCoroUpdate()
    {
        for (int i = 0; i < mBodies.Count; i++)
        {
            BodyInfo info = mBodies[i];
            Rigidbody rb = info.body;

            if (rb == null)
            {
                continue;
            }

            Vector3 velocity = rb.velocity;
            Vector3 center = rb.worldCenterOfMass;
            Vector3 acceleration = -Physics.gravity;

            float depth = maxHeight - center.y;
            
            float minDepth = -maxHeight * 10f;
            float maxDepth = maxHeight * 3f;

            // Depth is mapped from the range -10 to 3 times maxHeight onto 0 to 1, multiplied by
            // 72, then blended from 1 toward that value by squared speed, which Lerp clamps at 1.
            // Example: maxHeight 2, depth 1 and squared speed 0.25 give (1 + 20) / 26 = 0.808,
            // then 58.2, then 15.3.
            float drag = Mathf.InverseLerp(minDepth, maxDepth, depth);
            drag = Mathf.Clamp01(drag);
            drag *= 72f;

            drag = Mathf.Lerp(1, drag, rb.velocity.sqrMagnitude);

            // Acceleration is -gravity times (1 + drag * step); with drag 15.3 and a 0.02 step
            // that is 1.31 times gravity, upward, added to the velocity over one fixed step.
            acceleration *= 1f + drag * Time.fixedDeltaTime;
            
            velocity += acceleration * Time.fixedDeltaTime;
            
            rb.velocity = velocity;
        }

        // After one pass and one frame, a new run of this coroutine is started and its handle
        // stored, so OnDisable destroys the latest run.
        yield return null;

        updateCoro = CoroutineHandle.Run(DoCoroUpdate());
    }
}
