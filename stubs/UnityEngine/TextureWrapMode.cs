// Stand-in for the Unity engine (UnityEngine): a texture's wrap mode, kept as set.
namespace UnityEngine
{
    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public partial class Texture
    {
        public TextureWrapMode wrapMode;
    }
}
