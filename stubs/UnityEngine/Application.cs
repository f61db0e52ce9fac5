// Stand-in for the Unity engine (UnityEngine): Application loads the levels that the host
// registered with Host.RegisterScene.
namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback sLogCallback;

        public static string loadedLevelName { get; internal set; } = "";
        public static int loadedLevel { get; internal set; } = -1;

        // The game runs in a player, never in the editor.
        public static bool isPlaying
        {
            get { return true; }
        }

        // The folder named by GAME_DATA_DIR, else one under the user's home.
        public static string persistentDataPath
        {
            get
            {
                string dir = System.Environment.GetEnvironmentVariable("GAME_DATA_DIR");
                if (string.IsNullOrEmpty(dir))
                {
                    dir = System.IO.Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile), ".game-data");
                }
                System.IO.Directory.CreateDirectory(dir);
                return dir;
            }
        }

        public static void RegisterLogCallback(LogCallback handler)
        {
            sLogCallback = handler;
        }

        // Loads at the end of the current frame, or at once outside a frame.
        public static void LoadLevel(string name)
        {
            Host.LoadLevel(name);
        }

        // Builds the level beside what is there (at the end of the current frame, or at once).
        public static void LoadLevelAdditive(string name)
        {
            Host.LoadLevel(name, true);
        }

        // As LoadLevelAdditive; the operation is done once the level is in.
        public static AsyncOperation LoadLevelAdditiveAsync(string name)
        {
            var op = new AsyncOperation();
            Host.LoadLevel(name, true, op);
            return op;
        }

        // Levels are all in the build; none streams in.
        public static float GetStreamProgressForLevel(int levelIndex)
        {
            return 1f;
        }

        internal static void Reset()
        {
            loadedLevelName = "";
            loadedLevel = -1;
            sLogCallback = null;
        }
    }
}
