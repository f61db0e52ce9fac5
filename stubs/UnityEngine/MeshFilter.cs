// Stand-in for the Unity engine (UnityEngine): the filter that holds a mesh for its renderer, a
// mesh's triangles and Clear, a material's render queue and a texture's size in pixels. They hold
// what is set and draw nothing.
namespace UnityEngine
{
    public partial class MeshFilter : Component
    {
        public Mesh sharedMesh;
    }

    public partial class Mesh
    {
        public int[] triangles = new int[0];

        public void Clear()
        {
            vertices = new Vector3[0];
            normals = new Vector3[0];
            tangents = new Vector4[0];
            uv = new Vector2[0];
            colors = new Color[0];
            triangles = new int[0];
        }
    }

    public partial class Material
    {
        public int renderQueue;
    }

    public partial class Texture
    {
        public int width;
        public int height;
    }
}
