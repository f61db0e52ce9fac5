// Stand-in for the Unity engine (UnityEngine): the device's vibrator, which counts its buzzes.
namespace UnityEngine
{
    public static class Handheld
    {
        public static int vibrations { get; internal set; }

        public static void Vibrate()
        {
            vibrations++;
        }
    }
}
