// Stand-in for the Unity engine (UnityEngine): PlayerPrefs, Application, SystemInfo, Random and
// TextAsset, the app's data and the phone's services, set through environment variables.
// Written from what the scripts in src/ and the host call; not Unity's source.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    /// <summary>Saved values in a file under persistentDataPath: written on each change, read at first use
    /// and again after Engine.Reset (so a new run or a new data path restores them).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, object> values;

        static PlayerPrefs() { Engine.OnReset += () => values = null; }

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, object> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        var p = line.Split('\t');
                        if (p.Length != 3) continue;
                        string key = Unescape(p[1]), v = Unescape(p[2]);
                        values[key] = p[0] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : (object)v;
                    }
                return values;
            }
        }

        // One line a key: type (i or s), key and value split by tabs, with \ \t \n \r escaped.
        static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
        static string Unescape(string s)
        {
            var b = new StringBuilder();
            for (int i = 0; i < s.Length; i++)
            {
                if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
                char c = s[++i];
                b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
            }
            return b.ToString();
        }

        public static void Save()
        {
            var b = new StringBuilder();
            foreach (var kv in Values)
            {
                string type = kv.Value is int ? "i" : "s";
                string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
                b.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(v)).Append('\n');
            }
            File.WriteAllText(FilePath, b.ToString());
        }

        static void Set(string key, object value)
        {
            Values[key] = value;
            Save();
        }

        static T Get<T>(string key, T defaultValue) => Values.TryGetValue(key, out var v) && v is T t ? t : defaultValue;

        public static void SetInt(string key, int value) => Set(key, value);
        public static void SetString(string key, string value) => Set(key, value ?? "");
        public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
        public static string GetString(string key, string defaultValue = "") => Get(key, defaultValue);
        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    public static class Application
    {
        /// <summary>Every URL the scripts opened (the phone's browser), cleared at Engine.Reset.</summary>
        public static readonly List<string> OpenedURLs = new List<string>();
        /// <summary>Set once the scripts asked the app to quit, cleared at Engine.Reset.</summary>
        public static bool QuitCalled { get; private set; }

        static Application() { Engine.OnReset += () => { OpenedURLs.Clear(); QuitCalled = false; }; }

        /// <summary>GAME_DATA_PATH, or game-data in the temp folder; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                var p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                if (string.IsNullOrEmpty(p)) p = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(p);
                return p;
            }
        }

        /// <summary>GAME_VERSION, or 1.0.0.</summary>
        public static string version
        {
            get
            {
                var v = Environment.GetEnvironmentVariable("GAME_VERSION");
                return string.IsNullOrEmpty(v) ? "1.0.0" : v;
            }
        }

        public static void OpenURL(string url)
        {
            OpenedURLs.Add(url);
            Engine.Output("OpenURL: " + url);
        }

        public static void Quit()
        {
            QuitCalled = true;
            Engine.Output("Application.Quit");
        }
    }

    public static class SystemInfo
    {
        /// <summary>GAME_DEVICE_ID, or a hash of the machine's name.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                var id = Environment.GetEnvironmentVariable("GAME_DEVICE_ID");
                return string.IsNullOrEmpty(id) ? Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(Environment.MachineName))) : id;
            }
        }
    }

    /// <summary>Seeded from GAME_RANDOM_SEED (default 0) at first use and at Engine.Reset, so runs repeat.</summary>
    public static class Random
    {
        static System.Random rng = NewGenerator();

        static Random() { Engine.OnReset += () => rng = NewGenerator(); }

        static System.Random NewGenerator()
        {
            int.TryParse(Environment.GetEnvironmentVariable("GAME_RANDOM_SEED"), out int seed);
            return new System.Random(seed);
        }

        /// <summary>min up to max, max excluded.</summary>
        public static int Range(int min, int max) => max <= min ? min : rng.Next(min, max);
        /// <summary>min up to max, both included.</summary>
        public static float Range(float min, float max) => min + (max - min) * value;
        public static float value => (float)(rng.Next(0x1000001) / (double)0x1000000);
    }

    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; }
    }
}
