// Stand-in for the Unity engine (UnityEngine): the Java bridge of Android builds. This build runs on
// no Android device, so, as off-device in the engine, creating a Java object fails.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Only three fields, laid out side by side, unlike Unity's jvalue, whose fields all share one
    /// slot.
    /// </summary>
    public struct jvalue
    {
        public bool z;
        public long j;
        public IntPtr l;
    }

    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args)
        {
            throw new PlatformNotSupportedException("AndroidJavaObject " + className + ": Java is only available on Android");
        }

        public T Call<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public T GetStatic<T>(string fieldName)
        {
            throw new PlatformNotSupportedException();
        }

        public IntPtr GetRawObject()
        {
            throw new PlatformNotSupportedException();
        }

        /// <summary>
        /// Releases nothing, unlike Unity, which frees the Java reference; here the constructor
        /// always throws, so no object exists to hold one.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }

    public static class AndroidJNI
    {
        public static IntPtr FindClass(string name)
        {
            throw new PlatformNotSupportedException();
        }

        public static IntPtr GetMethodID(IntPtr clazz, string name, string signature)
        {
            throw new PlatformNotSupportedException();
        }

        public static IntPtr NewObject(IntPtr clazz, IntPtr methodID, jvalue[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public static IntPtr CallObjectMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public static void CallVoidMethod(IntPtr obj, IntPtr methodID, jvalue[] args)
        {
            throw new PlatformNotSupportedException();
        }

        public static IntPtr NewStringUTF(string bytes)
        {
            throw new PlatformNotSupportedException();
        }
    }
}
