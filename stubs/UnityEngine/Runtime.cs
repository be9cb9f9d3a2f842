// Stand-in for Unity's runtime services: Time, Input, Screen, Application, QualitySettings,
// RenderSettings, Debug, Resources, PlayerPrefs, Random, Mathf and SceneManager. Plain, run by Engine.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        /// <summary>The frame's time, or the fixed step inside FixedUpdate.</summary>
        public static float deltaTime = Engine.FrameTime;
        public static float time;
    }

    public static class Input
    {
        /// <summary>True in the frame after a tap.</summary>
        public static bool anyKeyDown;
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation }

    public static class Screen
    {
        public static int width = 1136;
        public static int height = 640;
        public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static string persistentDataPath = ".";
        public static int targetFrameRate = -1;
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// Only writes the URL to Engine.Out; Unity hands it to the system to open.
        /// </summary>
        public static void OpenURL(string url) { Engine.Out.WriteLine("[OpenURL] " + url); }
    }

    public static class QualitySettings
    {
        public static int vSyncCount = 1;
    }

    public static class RenderSettings
    {
        public static Material skybox;
    }

    public static class Debug
    {
        public static void Log(object message) { Engine.Out.WriteLine(message); }
        public static void LogError(object message) { Engine.Out.WriteLine("ERROR: " + message); }
    }

    public static class Resources
    {
        /// <summary>
        /// The one-argument form asks for a GameObject; Unity's matches an asset of any type at
        /// that path.
        /// </summary>
        public static Object Load(string path) { return Engine.LoadAsset(path, typeof(GameObject)); }
        public static Object Load(string path, Type systemTypeInstance) { return Engine.LoadAsset(path, systemTypeInstance); }
        /// <summary>
        /// Frees nothing here; Unity unloads assets no longer referenced.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }

    /// <summary>Ints and strings, kept in a file under Application.persistentDataPath by Save
    /// and read back at the next start.</summary>
    public static class PlayerPrefs
    {
        private class Store
        {
            public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
        }
        private static Store store = new Store();

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        internal static void Load()
        {
            store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath)) : new Store();
        }

        public static void Save() { File.WriteAllText(FilePath, JsonSerializer.Serialize(store)); }

        public static int GetInt(string key, int defaultValue = 0) { return store.ints.TryGetValue(key, out int v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { store.strings.Remove(key); store.ints[key] = value; }
        public static string GetString(string key, string defaultValue = "") { return store.strings.TryGetValue(key, out string v) ? v : defaultValue; }
        public static void SetString(string key, string value) { store.ints.Remove(key); store.strings[key] = value; }
        public static bool HasKey(string key) { return store.ints.ContainsKey(key) || store.strings.ContainsKey(key); }
    }

    public static class Random
    {
        /// <summary>
        /// Seeded with 1 unless InitState is called, so runs repeat; Unity seeds its generator
        /// differently each run.
        /// </summary>
        private static System.Random rng = new System.Random(1);

        public static void InitState(int seed) { rng = new System.Random(seed); }
        public static float value { get { return (float)rng.NextDouble(); } }
        /// <summary>The max is excluded, as in Unity's int Range.</summary>
        public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
        /// <summary>
        /// Never returns max, since NextDouble stays below 1; Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) { return min + (max - min) * value; }
    }

    public static class Mathf
    {
        public static float Abs(float f) { return Math.Abs(f); }
        public static float Round(float f) { return (float)Math.Round(f, MidpointRounding.ToEven); }
        public static int RoundToInt(float f) { return (int)Math.Round(f, MidpointRounding.ToEven); }
        public static int FloorToInt(float f) { return (int)Math.Floor(f); }
        public static float Sin(float f) { return (float)Math.Sin(f); }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the start of the next frame.</summary>
        public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
    }
}
