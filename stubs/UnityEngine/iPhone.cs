// Stand-in for the Unity engine (UnityEngine): iPhone.generation, the model of the iOS device the
// game runs on. This machine is no iOS device, so it is Unknown.
namespace UnityEngine
{
    public enum iPhoneGeneration { Unknown, iPad1Gen }

    public static class iPhone
    {
        public static iPhoneGeneration generation
        {
            get { return iPhoneGeneration.Unknown; }
        }
    }
}
