// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, written through to a file in the folder
// named by the environment variable GAME_DATA_DIR, so saved values survive a restart.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    /// <summary>
    /// Keeps PlayerPrefs as a string dictionary in a JSON file under
    /// Application.persistentDataPath, loaded again whenever that path changes and rewritten on
    /// every Set or Delete call, while Unity writes its prefs out on quit or on PlayerPrefs.Save.
    /// </summary>
    public static class PlayerPrefs
    {
        static string sPath;
        static Dictionary<string, string> sValues;

        static Dictionary<string, string> Values
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != sPath)
                {
                    sPath = path;
                    sValues = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
                }
                return sValues;
            }
        }

        static void Write()
        {
            File.WriteAllText(sPath, JsonSerializer.Serialize(sValues));
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            Write();
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            int value;
            return int.TryParse(GetString(key, null), out value) ? value : defaultValue;
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Write();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Write();
        }
    }
}
