// Stand-in for the Unity engine (UnityEngine): Input reads what the host set through Host.
namespace UnityEngine
{
    public static class Input
    {
        public static Vector3 acceleration { get; internal set; }
        public static Touch[] touches { get; internal set; } = new Touch[0];
        internal static readonly System.Collections.Generic.HashSet<KeyCode> sKeys = new System.Collections.Generic.HashSet<KeyCode>();
        internal static readonly System.Collections.Generic.Dictionary<KeyCode, int> sDownFrames = new System.Collections.Generic.Dictionary<KeyCode, int>();

        public static bool GetKey(KeyCode key)
        {
            return sKeys.Contains(key);
        }

        // The default virtual buttons held by their keys; a name with no key is never held.
        public static bool GetButton(string buttonName)
        {
            switch (buttonName)
            {
                case "Fire1": return GetKey(KeyCode.LeftControl);
                case "Fire2": return GetKey(KeyCode.LeftAlt);
                case "Fire3": return GetKey(KeyCode.LeftShift);
                default: return false;
            }
        }

        // Pressed this frame: held now, and set down by the host since the last frame.
        public static bool GetKeyDown(KeyCode key)
        {
            int frame;
            return sKeys.Contains(key) && sDownFrames.TryGetValue(key, out frame) && frame == Time.frameCount;
        }
    }

    public enum KeyCode { None, Backspace, Return, Escape, Space, A, D, P, S, W, X, Z, UpArrow, DownArrow, RightArrow, LeftArrow, LeftControl, Menu, LeftAlt, LeftShift }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId;
        public TouchPhase phase;
        public Vector2 position;
    }
}
