// Stand-in for the Unity engine (UnityEngine): a material made as a copy of another, with its
// shader, colours, textures, render queue and name.
namespace UnityEngine
{
    public partial class Material
    {
        public Material(Material source)
        {
            name = source.name;
            shader = source.shader;
            color = source.color;
            mainTextureOffset = source.mainTextureOffset;
            renderQueue = source.renderQueue;
            foreach (var pair in source.mTextures)
                mTextures[pair.Key] = pair.Value;
            foreach (var pair in source.mColors)
                mColors[pair.Key] = pair.Value;
        }
    }
}
