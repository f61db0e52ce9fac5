// Stand-in for the Unity engine (UnityEngine): MeshFilter.mesh, the filter's mesh to change; the
// stand-in hands out the shared mesh itself, as nothing is drawn from it.
namespace UnityEngine
{
    public partial class MeshFilter
    {
        public Mesh mesh
        {
            get { return sharedMesh; }
            set { sharedMesh = value; }
        }
    }
}
