// Stand-in for the Unity engine (UnityEngine): assets that hold what is set and draw nothing, and
// Resources, which returns what the host registered under a path, else a blank placeholder.
using System;

namespace UnityEngine
{
    public class Mesh : Object
    {
    }

    public class Shader : Object
    {
    }

    public class Material : Object
    {
    }

    public static class Resources
    {
        public static Object Load(string path, Type type)
        {
            Object asset = Host.LoadResource(path, type);
            if (asset == null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject))
            {
                asset = (Object)System.Activator.CreateInstance(type, true);
                asset.name = path;
            }
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static void UnloadUnusedAssets()
        {
        }
    }
}
