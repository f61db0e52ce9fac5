// Stand-in for the Unity engine (UnityEngine): shaders found by name, materials made from a shader
// with a colour, a renderer's material and whether it would be drawn, and a game object's renderer.
// They hold what is set and draw nothing.
namespace UnityEngine
{
    public partial class Shader
    {
        public static Shader Find(string name)
        {
            return new Shader { name = name };
        }
    }

    public partial class Material
    {
        public Color color = new Color(1f, 1f, 1f, 1f);

        public Material()
        {
        }

        public Material(Shader shader)
        {
            this.shader = shader;
        }
    }

    public partial class Renderer
    {
        // The first of the renderer's materials; a renderer without one gets a default material.
        public Material material
        {
            get
            {
                if (sharedMaterials.Length == 0)
                {
                    sharedMaterials = new Material[] { new Material { name = "Default" } };
                }
                return sharedMaterials[0];
            }
            set { sharedMaterials = new Material[] { value }; }
        }

        // Would be drawn: enabled on an active object.
        public bool isVisible
        {
            get { return enabled && gameObject.activeInHierarchy; }
        }
    }

    public sealed partial class GameObject
    {
        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public Collider collider
        {
            get { return GetComponent<Collider>(); }
        }
    }
}
