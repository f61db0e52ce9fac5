// Stand-in for the Unity engine (UnityEngine): Mesh.MarkDynamic, a hint for meshes rewritten often (nothing to do here).
namespace UnityEngine
{
    public partial class Mesh
    {
        public void MarkDynamic()
        {
        }
    }
}
