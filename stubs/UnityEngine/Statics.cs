// Stand-in for the Unity engine: Time, Input, PlayerPrefs, Random, Mathf, Debug, Application, Screen and Caching.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float timeScale { get; set; } = 1f;

        public static float timeSinceLevelLoad => (float)Host.sinceLoad;
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode key, next;

        public static bool GetKeyUp(KeyCode k) => k != KeyCode.None && k == key;
    }

    //kept in memory
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => prefs.TryGetValue(key, out object v) && v is int i ? i : defaultValue;

        public static void SetInt(string key, int value) => prefs[key] = value;

        public static string GetString(string key, string defaultValue = "") => prefs.TryGetValue(key, out object v) && v is string s ? s : defaultValue;

        public static void SetString(string key, string value) => prefs[key] = value;

        public static bool HasKey(string key) => prefs.ContainsKey(key);

        public static void DeleteAll() => prefs.Clear();

        //for a host that lists them
        public static IEnumerable<KeyValuePair<string, object>> All => prefs;
    }

    public static class Random
    {
        static System.Random random = new System.Random();

        public static void InitState(int seed) => random = new System.Random(seed);

        //max exclusive
        public static int Range(int min, int max) => random.Next(min, max);

        /// <summary>
        /// The result stays below max here, while Unity's float Range can return max itself.
        /// </summary>
        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Mathf
    {
        public static int CeilToInt(float f) => (int)Math.Ceiling(f);
    }

    public static class Debug
    {
        public static bool isDebugBuild { get; set; } = true;

        public static void Log(object message) => Console.WriteLine(message);
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public static class Application
    {
        public static string version { get; set; } = "1.0";

        public static string identifier { get; set; } = "com.example.game";

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static bool isMobilePlatform => platform == RuntimePlatform.Android || platform == RuntimePlatform.IPhonePlayer;

        /// <summary>
        /// This is always false here, even where Unity would report the editor.
        /// </summary>
        public static bool isEditor => false;

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static string persistentDataPath => Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), identifier)).FullName;

        /// <summary>
        /// Nothing opens here; the URL is only printed to the console.
        /// </summary>
        public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);

        /// <summary>
        /// The process keeps running here; Unity would close the player.
        /// </summary>
        public static void Quit() => Console.WriteLine("Application.Quit");
    }

    public static class Screen
    {
        /// <summary>
        /// The size can be set here, while Unity's Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1080;

        public static int height { get; set; } = 1920;
    }

    public static class Caching
    {
        public static bool ClearCache()
        {
            Console.WriteLine("Caching.ClearCache");
            return true;
        }
    }
}
