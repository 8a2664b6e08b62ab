// Stand-in for the Unity engine (UnityEngine): Time, Screen, Application, Debug, PlayerPrefs, Random, LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static partial class Time
    {
        internal static double timeD, unscaledTimeD;
        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        internal const float fixedDeltaTime = 0.02f;
        public static int frameCount { get; internal set; }
    }

    public static partial class Screen
    {
        /// <summary>
        /// Fixed at 1080 by 1920 in this stub, whereas Unity reports the actual screen or window
        /// size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public static partial class Application
    {
        public static string persistentDataPath
        {
            get
            {
                string p = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
                p = Path.GetFullPath(string.IsNullOrEmpty(p) ? Path.Combine(Directory.GetCurrentDirectory(), "saves") : p);
                Directory.CreateDirectory(p);
                return p;
            }
        }

        // 不结束进程：只置 EngineHost.QuitRequested，由宿主退出
        public static void Quit()
        {
            EngineHost.QuitRequested = true;
            foreach (var mb in Scene.Behaviours()) if (mb.awoken && !mb.destroyed) Scene.Send(mb, "OnApplicationQuit");
        }
    }

    public static partial class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.WriteLine("Error: " + message);
        public static void LogException(Exception e) => Console.WriteLine("Exception: " + e);
    }

    public static partial class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string FilePath => Path.Combine(Application.persistentDataPath, "prefs.json");

        static Dictionary<string, object> Prefs
        {
            get
            {
                if (prefs != null) return prefs;
                prefs = new Dictionary<string, object>();
                if (File.Exists(FilePath))
                    foreach (var p in JsonDocument.Parse(File.ReadAllText(FilePath)).RootElement.EnumerateObject())
                        prefs[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? p.Value.GetInt32() : (object)p.Value.GetString();
                return prefs;
            }
        }
        internal static void Reset() => prefs = null;

        public static string GetString(string key, string defaultValue = "") => Prefs.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
        public static int GetInt(string key, int defaultValue = 0) => Prefs.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static void SetString(string key, string value) { Prefs[key] = value; Save(); }
        public static void SetInt(string key, int value) { Prefs[key] = value; Save(); }
        public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
    }

    public static partial class Random
    {
        static System.Random rng = new System.Random();
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
        public static int Range(int min, int max) => rng.Next(min, max);
    }

    public partial struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask m) => m.value;
        public static implicit operator LayerMask(int v) => new LayerMask { value = v };
        /// <summary>
        /// Only "People" maps to a layer here, 9, and every other name gives -1, whereas Unity
        /// reads the project's layer names, so "Default" gives 0 there.
        /// </summary>
        public static int NameToLayer(string layerName) => layerName == "People" ? 9 : -1;
    }
}
