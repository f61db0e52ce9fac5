// Stand-in for the Unity engine (UnityEngine): Graphics.DrawMesh, which would draw a mesh this
// frame and here draws nothing; and a transform's local-to-world matrix.
namespace UnityEngine
{
    public static class Graphics
    {
        public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer)
        {
        }
    }

    public partial class Transform
    {
        public Matrix4x4 localToWorldMatrix
        {
            get { return Matrix4x4.TRS(position, rotation, lossyScale); }
        }
    }
}
