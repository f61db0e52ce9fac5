/*
 * Adds its target transforms to the point-of-interest list of any PoiResponder under an entering
 * collider, and takes them out again on exit. With no targets set, the region's own transform is
 * the target. Each entry adds a copy of every target and each exit removes one copy, so repeated
 * entries and exits stay balanced.
 */
using UnityEngine;

public class PoiRegion : ReloadableMonoBehaviour
{
    public Transform[] targets;

    void Awake()
    {
        if (targets == null || targets.Length == 0)
        {
            targets = new Transform[]
            {
                transform
            };
        }

        CollisionListener listener = gameObject.GetOrSpawnComponent<CollisionListener>();
        listener.onEnter += OnEnter;
        listener.onExit += OnExit;
    }

    void OnEnter(Collider c)
    {
        PoiResponder responder = c.GetComponentInChildren<PoiResponder>();

        if (responder != null)
        {
            responder.pointsOfInterest.AddRange(targets);
        }
    }

    void OnExit(Collider c)
    {
        PoiResponder responder = c.GetComponentInChildren<PoiResponder>();

        if (responder != null)
        {
            foreach (Transform t in targets)
            {
                responder.pointsOfInterest.Remove(t);
            }
        }
    }
}
