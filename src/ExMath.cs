using UnityEngine;

public static class ExMath
{
    // The point of the box around the renderers under t nearest to point; t's position if it has none.
    public static Vector3 ClosestPointOnBoundsToPoint(Transform t, Vector3 point)
    {
        Renderer[] renderers = t.GetComponentsInChildren<Renderer>();
        if (renderers.Length == 0)
            return t.position;
        Vector3 min = renderers[0].bounds.center - renderers[0].bounds.extents;
        Vector3 max = renderers[0].bounds.center + renderers[0].bounds.extents;
        foreach (Renderer r in renderers)
        {
            Vector3 lo = r.bounds.center - r.bounds.extents, hi = r.bounds.center + r.bounds.extents;
            min = new Vector3(Mathf.Min(min.x, lo.x), Mathf.Min(min.y, lo.y), Mathf.Min(min.z, lo.z));
            max = new Vector3(Mathf.Max(max.x, hi.x), Mathf.Max(max.y, hi.y), Mathf.Max(max.z, hi.z));
        }
        return new Vector3(Mathf.Clamp(point.x, min.x, max.x), Mathf.Clamp(point.y, min.y, max.y), Mathf.Clamp(point.z, min.z, max.z));
    }
}
