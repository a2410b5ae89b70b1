// Stand-in for the Unity engine's PlayerPrefs (no Unity here): typed values in memory, saved to playerprefs.txt in Application.persistentDataPath.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static string file { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        /// <summary>The stored values, read from the file on first use. One line per key: type letter, key and value, tab-separated, text in base64.</summary>
        static Dictionary<string, object> prefs
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (!File.Exists(file)) return values;
                foreach (var line in File.ReadAllLines(file))
                {
                    var p = line.Split('\t');
                    var key = Decode(p[1]);
                    if (p[0] == "i") values[key] = int.Parse(p[2], CultureInfo.InvariantCulture);
                    else if (p[0] == "f") values[key] = float.Parse(p[2], CultureInfo.InvariantCulture);
                    else values[key] = Decode(p[2]);
                }
                return values;
            }
        }

        static string Encode(string s) { return Convert.ToBase64String(Encoding.UTF8.GetBytes(s)); }
        static string Decode(string s) { return Encoding.UTF8.GetString(Convert.FromBase64String(s)); }

        public static void Save()
        {
            var lines = new List<string>();
            foreach (var pair in prefs)
            {
                var v = pair.Value;
                var text = v is int i ? "i\t" + Encode(pair.Key) + "\t" + i.ToString(CultureInfo.InvariantCulture)
                    : v is float f ? "f\t" + Encode(pair.Key) + "\t" + f.ToString("R", CultureInfo.InvariantCulture)
                    : "s\t" + Encode(pair.Key) + "\t" + Encode((string)v);
                lines.Add(text);
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(file, lines);
        }

        /// <summary>Forgets the values in memory (the next use reads the file again); with deleteFile the file goes too.</summary>
        internal static void Unload(bool deleteFile)
        {
            values = null;
            if (deleteFile && File.Exists(file)) File.Delete(file);
        }

        static T Get<T>(string key, T defaultValue) { return prefs.TryGetValue(key, out var v) && v is T t ? t : defaultValue; }

        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
        public static void DeleteAll() { prefs.Clear(); }
        public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
        public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
        public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static void SetFloat(string key, float value) { prefs[key] = value; }
        public static void SetString(string key, string value) { prefs[key] = value ?? ""; }
    }
}
