// Stand-in for the Unity engine (UnityEngine): the line renderer, which keeps its points and widths
// and draws nothing; Object.DestroyObject, Unity 4's other name for Destroy.
namespace UnityEngine
{
    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float startWidth = 1f;
        public float endWidth = 1f;

        public void SetVertexCount(int count)
        {
            System.Array.Resize(ref positions, count);
        }

        public void SetPosition(int index, Vector3 position)
        {
            positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            startWidth = start;
            endWidth = end;
        }
    }

    public partial class Object
    {
        public static void DestroyObject(Object obj, float t = 0f)
        {
            Destroy(obj, t);
        }
    }
}
