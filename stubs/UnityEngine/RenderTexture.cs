// Stand-in for the Unity engine (UnityEngine): a texture a camera renders into, and the camera's
// target texture; they keep their size and draw nothing.
namespace UnityEngine
{
    public class RenderTexture : Texture
    {
        public int depth;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
        }
    }

    public partial class Camera
    {
        public RenderTexture targetTexture;
    }
}
