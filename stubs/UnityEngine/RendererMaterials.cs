// Stand-in for the Unity engine (UnityEngine): a renderer's own materials and first shared material,
// and a material's vector and matrix properties. They hold what is set and draw nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Renderer
    {
        Material[] mOwnMaterials;

        // The renderer's own copies of its shared materials, made on first use; they become its
        // shared ones.
        public Material[] materials
        {
            get
            {
                if (mOwnMaterials != sharedMaterials)
                {
                    sharedMaterials = mOwnMaterials = System.Array.ConvertAll(sharedMaterials, m => m == null ? null : new Material(m));
                }
                return sharedMaterials;
            }
            set { sharedMaterials = value; }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
            set { sharedMaterials = new Material[] { value }; }
        }
    }

    public partial class Material
    {
        readonly Dictionary<string, Vector4> mVectors = new Dictionary<string, Vector4>();
        readonly Dictionary<string, Matrix4x4> mMatrices = new Dictionary<string, Matrix4x4>();

        public void SetVector(string name, Vector4 vector)
        {
            mVectors[name] = vector;
        }

        public void SetMatrix(string name, Matrix4x4 matrix)
        {
            mMatrices[name] = matrix;
        }
    }
}
