// Stand-in for the Unity engine (UnityEngine): the editor attributes the scripts carry; they mark
// and do nothing.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public readonly Type requiredType;

        public RequireComponent(Type type)
        {
            requiredType = type;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName)
        {
        }
    }
}

namespace UnityEngine.Assertions
{
    public static class Assert
    {
        public static void IsNotNull(object value)
        {
            if (value == null || (value is Object o && o == null))
            {
                Debug.LogError("Assertion failed. Value was Null");
            }
        }
    }
}

namespace UnityEngine.Profiling
{
    // Profiler samples mark code for the engine's profiler; here they record nothing.
    public static class Profiler
    {
        public static void BeginSample(string name)
        {
        }

        public static void EndSample()
        {
        }
    }
}
