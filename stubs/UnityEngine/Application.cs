// Stand-in for the Unity engine: Application, PlayerPrefs (kept in a file under
// persistentDataPath), Debug, Screen, Input (the host's taps and key presses), SystemInfo, WWW.EscapeURL.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static bool isPlaying { get { return true; } }
        public static bool isEditor { get { return EngineHost.IsEditor; } }
        public static string dataPath { get { return EngineHost.DataPath; } }
        public static string persistentDataPath { get { Directory.CreateDirectory(EngineHost.PersistentDataPath); return EngineHost.PersistentDataPath; } }
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
        /// <summary>
        /// Only records the URL; Unity opens it.
        /// </summary>
        public static void OpenURL(string url) { EngineHost.OpenedUrls.Add(url); }
        /// <summary>Sends OnApplicationQuit to every live behaviour and sets EngineHost.QuitRequested.</summary>
        public static void Quit()
        {
            if (EngineHost.QuitRequested) return;
            EngineHost.QuitRequested = true;
            EngineHost.Broadcast("OnApplicationQuit");
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, object> prefs;
        static string loadedFrom;

        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }
        static Dictionary<string, object> Prefs
        {
            get
            {
                string path = FilePath;
                if (prefs == null || loadedFrom != path)
                {
                    loadedFrom = path;
                    prefs = File.Exists(path) ? JsonConvert.DeserializeObject<Dictionary<string, object>>(File.ReadAllText(path)) : null;
                    prefs = prefs ?? new Dictionary<string, object>();
                }
                return prefs;
            }
        }
        internal static void Forget() { prefs = null; }
        /// <summary>
        /// Writes the file on every change; Unity keeps changes in memory until Save or quit.
        /// </summary>
        static void Set(string key, object value) { Prefs[key] = value; Save(); }

        public static void Save() { File.WriteAllText(FilePath, JsonConvert.SerializeObject(Prefs)); }
        public static void DeleteKey(string key) { if (Prefs.Remove(key)) Save(); }
        public static void DeleteAll() { Prefs.Clear(); Save(); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
        public static int GetInt(string key, int defaultValue = 0) { object v; return Prefs.TryGetValue(key, out v) && (v is long || v is int) ? Convert.ToInt32(v) : defaultValue; }
        public static string GetString(string key, string defaultValue = "") { object v; return Prefs.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
    }

    /// <summary>Logs go to standard error, as Unity's player log.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception e) { Console.Error.WriteLine("Exception: " + e); }
        public static void Break() { }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public enum KeyCode { Escape = 27 }

    public struct Touch
    {
        public Vector2 position { get; set; }
    }

    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get { return Quaternion.identity; } }
    }

    /// <summary>No mouse input reaches the game; touches are the host's taps, keysDown the keys it
    /// presses for a frame.</summary>
    public static class Input
    {
        public static readonly Gyroscope gyro = new Gyroscope();
        public static KeyCode[] keysDown = new KeyCode[0];
        public static bool GetKeyDown(KeyCode key) { return Array.IndexOf(keysDown, key) >= 0; }
        /// <summary>
        /// Always false here, even while keysDown holds keys; in Unity it is true in any frame in
        /// which a key is pressed.
        /// </summary>
        public static bool anyKeyDown { get { return false; } }
        public static Vector3 mousePosition { get { return new Vector3(-Screen.width, -Screen.height, 0); } }
        public static int touchCount { get { return touches.Length; } }
        public static Touch[] touches = new Touch[0];
    }

    public static class SystemInfo
    {
        public static bool supportsGyroscope { get { return false; } }
    }

    public class WWW
    {
        public static string EscapeURL(string s) { return Uri.EscapeDataString(s); }
    }
}
