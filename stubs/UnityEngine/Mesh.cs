// Stand-in for the Unity engine (UnityEngine): the vertex data a Mesh holds, kept as set.
namespace UnityEngine
{
    public partial class Mesh
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Vector4[] tangents = new Vector4[0];
        public Vector2[] uv = new Vector2[0];
        public Color[] colors = new Color[0];
    }
}
