// Stand-in for the Unity engine (UnityEngine): a renderer's world bounds and the renderer beside a
// component. The art is not here, so a renderer stands for a unit cube at its transform.
namespace UnityEngine
{
    public partial class Renderer
    {
        // The world box around the unit cube, turned and scaled with the transform.
        public Bounds bounds
        {
            get
            {
                Vector3 half = transform.lossyScale * 0.5f;
                Quaternion r = transform.rotation;
                Vector3 x = r * new Vector3(half.x, 0f, 0f), y = r * new Vector3(0f, half.y, 0f), z = r * new Vector3(0f, 0f, half.z);
                Vector3 extents = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
                return new Bounds(transform.position, extents * 2f);
            }
        }
    }

    public partial class Component
    {
        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }
    }
}
