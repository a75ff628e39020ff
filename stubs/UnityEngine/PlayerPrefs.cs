// Stand-in for UnityEngine.PlayerPrefs (Unity engine): key/value settings kept in prefs.json in the folder named by GAME_PREFS_DIR (default: "prefs" beside the binaries).
using System;
using System.IO;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static JObject s_values;
        static string s_loadedFrom;

        static string FilePath
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("GAME_PREFS_DIR");
                if (string.IsNullOrEmpty(dir)) dir = Path.Combine(AppContext.BaseDirectory, "prefs");
                return Path.Combine(dir, "prefs.json");
            }
        }

        /// <summary>The values of the current file (read again when GAME_PREFS_DIR changes).</summary>
        static JObject Values
        {
            get
            {
                string path = FilePath;
                if (s_values == null || s_loadedFrom != path)
                {
                    s_values = File.Exists(path) ? JObject.Parse(File.ReadAllText(path)) : new JObject();
                    s_loadedFrom = path;
                }
                return s_values;
            }
        }

        public static bool HasKey(string key) { return Values[key] != null; }
        public static void DeleteKey(string key) { Values.Remove(key); Save(); }
        public static void DeleteAll() { Values.RemoveAll(); Save(); }

        public static string GetString(string key) { return GetString(key, ""); }
        public static string GetString(string key, string defaultValue) { return Values[key] is JValue v && v.Type == JTokenType.String ? (string)v : defaultValue; }
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { return Values[key] is JValue v && v.Type == JTokenType.Integer ? (int)v : defaultValue; }
        public static float GetFloat(string key) { return GetFloat(key, 0f); }
        public static float GetFloat(string key, float defaultValue) { return Values[key] is JValue v && v.Type == JTokenType.Float ? (float)v : defaultValue; }

        public static void SetString(string key, string value) { Values[key] = value; Save(); }
        /// <summary>
        /// Unlike Unity, which keeps changes in memory until Save is called or the application
        /// quits, each setter here writes prefs.json at once, as DeleteKey and DeleteAll also do.
        /// </summary>
        public static void SetInt(string key, int value) { Values[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Values[key] = new JValue((double)value); Save(); }

        public static void Save()
        {
            string path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, Values.ToString());
        }
    }
}
