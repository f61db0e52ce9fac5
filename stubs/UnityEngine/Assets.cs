// Stand-in for the Unity engine (UnityEngine): assets that hold what is set and draw nothing, and
// Resources, which returns what the host registered under a path, else a blank placeholder.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Mesh : Object
    {
    }

    public partial class Shader : Object
    {
        internal static readonly Dictionary<string, Texture> sGlobalTextures = new Dictionary<string, Texture>();

        public static int globalMaximumLOD = int.MaxValue;

        public static void SetGlobalTexture(string name, Texture texture)
        {
            sGlobalTextures[name] = texture;
        }
    }

    public partial class Material : Object
    {
        readonly Dictionary<string, Texture> mTextures = new Dictionary<string, Texture>();

        readonly Dictionary<string, Color> mColors = new Dictionary<string, Color>();

        public Shader shader;
        public Vector2 mainTextureOffset;

        public void SetColor(string name, Color color)
        {
            mColors[name] = color;
        }

        public Texture mainTexture
        {
            get { return GetTexture("_MainTex"); }
            set { SetTexture("_MainTex", value); }
        }

        public Texture GetTexture(string name)
        {
            Texture texture;
            return mTextures.TryGetValue(name, out texture) ? texture : null;
        }

        public void SetTexture(string name, Texture texture)
        {
            mTextures[name] = texture;
        }
    }

    public partial class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
    }

    public class TextAsset : Object
    {
        public string text = "";
    }

    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            Object asset = Host.LoadResource(path, type);
            if (asset == null && type == typeof(GameObject))
            {
                // A blank prefab: an inactive object that stands for the missing one from now on.
                var prefab = new GameObject(path);
                prefab.SetActive(false);
                Object.DontDestroyOnLoad(prefab);
                Host.RegisterResource(path, prefab);
                asset = prefab;
            }
            else if (asset == null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type))
            {
                asset = (Object)System.Activator.CreateInstance(type, true);
                asset.name = path;
            }
            return asset;
        }

        // Only what the host registered under the path: without a type there is no placeholder.
        public static Object Load(string path)
        {
            return Host.LoadResource(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static void UnloadUnusedAssets()
        {
        }

        // Frees an asset's loaded data, which loads again when next used; the stand-in's assets
        // hold none, so the asset stays as it is.
        public static void UnloadAsset(Object assetToUnload)
        {
        }
    }
}
