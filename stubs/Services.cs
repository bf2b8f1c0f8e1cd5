// Stand-in for the Unity engine (not the engine itself): its static services. The log prints to standard
// output; PlayerPrefs keeps its keys in one JSON file, named by the setting PLAYERPREFS_PATH (default
// PlayerPrefs.json in the working folder).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    public static class Time
    {
        private static readonly Stopwatch sClock = Stopwatch.StartNew();
        public static float deltaTime { get; internal set; }
        public static float time { get { return (float)Engine.sTime; } }
        public static float realtimeSinceStartup { get { return (float)sClock.Elapsed.TotalSeconds; } }
    }

    public static class Random
    {
        private static readonly System.Random sRandom = new System.Random();
        public static int Range(int min, int max) { return sRandom.Next(min, max); }
    }

    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 1136;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // Unity applies a new resolution only when the current frame ends; this stub changes
            // width and height at once and ignores fullscreen.
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static void OpenURL(string url) { Console.WriteLine("[open url] " + url); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class PlayerPrefs
    {
        internal static Dictionary<string, object> sPrefs;

        private static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.json"; } }

        private static Dictionary<string, object> Prefs
        {
            get
            {
                if (sPrefs != null) return sPrefs;
                sPrefs = new Dictionary<string, object>();
                if (File.Exists(Path))
                {
                    foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(Path)).RootElement.EnumerateObject())
                    {
                        sPrefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                    }
                }
                return sPrefs;
            }
        }

        public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
        public static int GetInt(string key) { return Prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static void SetInt(string key, int value) { Prefs[key] = value; }
        public static string GetString(string key) { return Prefs.TryGetValue(key, out object v) && v is string s ? s : ""; }
        public static void SetString(string key, string value) { Prefs[key] = value; }
        public static void DeleteKey(string key) { Prefs.Remove(key); }
        public static void Save() { File.WriteAllText(Path, JsonSerializer.Serialize(Prefs)); }
    }

    public static class Resources
    {
        // A registered prefab; any other path gives a blank placeholder asset named after its last part.
        public static Object Load(string path) { return Engine.LoadAsset(path); }

        public static T Load<T>(string path) where T : Object
        {
            Object asset = Engine.LoadAsset(path);
            // Unity's Resources.Load gives null when nothing is at the path; this stub does so
            // only for types other than Sprite and AudioClip.
            if (asset == null && (typeof(T) == typeof(Sprite) || typeof(T) == typeof(AudioClip)))
            {
                asset = typeof(T) == typeof(Sprite) ? Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), new Vector2(0, 0)) : new AudioClip();
                asset.name = path.Split('/').Last();
            }
            return asset as T;
        }
    }
}
