// Stand-in for UnityEngine's PlayerPrefs (Unity is not on this machine): typed values kept in
// PlayerPrefs.json under Application.persistentDataPath, written through on every change.
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        // Each value carries its type: "i:3", "s:text".
        static Dictionary<string, string> values = new Dictionary<string, string>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        internal static void Load()
        {
            values = File.Exists(FilePath)
                ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
                : new Dictionary<string, string>();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
        }

        /// <summary>
        /// Every change writes the file at once, unlike Unity, which keeps changes in memory until
        /// Save or the application quits.
        /// </summary>
        static void Set(string key, string value)
        {
            values[key] = value;
            Save();
        }

        static string Get(string key, string type)
        {
            return values.TryGetValue(key, out string v) && v.StartsWith(type) ? v.Substring(2) : null;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "i:" + value);
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string v = Get(key, "i:");
            return v == null ? defaultValue : int.Parse(v);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "s:" + value);
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Get(key, "s:") ?? defaultValue;
        }
    }
}
