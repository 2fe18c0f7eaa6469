// Stand-in for the Unity engine's static services and enums that the game calls (Time, Input,
// Screen, Application, PlayerPrefs, Debug, LayerMask, RenderSettings, Gizmos), written from the
// game's calls. The host (player/) sets the input; PlayerPrefs live in the file that the
// PLAYERPREFS_FILE setting names.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum Space { World, Self }
    public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
    public enum RuntimePlatform { WindowsEditor = 7, Android = 11 }
    public enum KeyCode { Escape = 27, Home = 278 }
    [Flags]
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSave = 4, NotEditable = 8, HideAndDontSave = 13 }
    [Flags]
    public enum RigidbodyConstraints
    {
        None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8,
        FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64,
        FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>A frame is 1/50 s of game time, scaled by timeScale.</summary>
    public static class Time
    {
        static readonly Stopwatch clock = Stopwatch.StartNew();
        internal const float frameTime = 0.02f;
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float smoothDeltaTime { get { return deltaTime; } }
        public static float fixedDeltaTime { get { return frameTime; } }
        public static float timeScale = 1;
        public static float realtimeSinceStartup { get { return (float)clock.Elapsed.TotalSeconds; } }
        internal static void Advance() { deltaTime = frameTime * timeScale; time += deltaTime; }
        internal static void Reset() { time = 0; deltaTime = 0; timeScale = 1; }
    }

    public static class Input
    {
        public static int touchCount { get; set; }
        public static Vector3 acceleration { get; set; }
        public static int accelerationEventCount { get; set; }
        /// <summary>True in the one frame after the key went down (Engine.PressKey).</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
        public static float GetAxis(string axisName) { return 0; }
        internal static void Reset() { touchCount = 0; acceleration = Vector3.zero; accelerationEventCount = 0; }
    }

    public static class Screen
    {
        public static int width { get { return 480; } }
        public static int height { get { return 854; } }
    }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        /// <summary>Asks the host to stop after this frame.</summary>
        public static void Quit() { Engine.QuitRequested = true; }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
    }

    /// <summary>Unity's built-in layers; a project layer gets the next free number from 8 when first named.</summary>
    public static class LayerMask
    {
        static readonly List<string> layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };
        public static int NameToLayer(string layerName)
        {
            if (!layers.Contains(layerName)) layers.Add(layerName);
            return layers.IndexOf(layerName);
        }
    }

    public static class RenderSettings
    {
        public static Color ambientLight = Color.gray;
    }

    /// <summary>Editor drawing only: nothing to draw in the player.</summary>
    public static class Gizmos
    {
        public static Color color;
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    /// <summary>
    /// Kept in a text file, one "key type value" line per entry: read at start, written on each
    /// change. The path is the PLAYERPREFS_FILE setting (environment), default playerprefs.txt.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        static string loaded;

        static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt"; } }

        internal static void Reload() { loaded = null; }

        static Dictionary<string, object> Values()
        {
            if (loaded == Path) return values;
            loaded = Path;
            values.Clear();
            if (File.Exists(loaded))
                foreach (string line in File.ReadAllLines(loaded))
                {
                    string[] p = line.Split('\t');
                    if (p.Length == 3)
                        values[p[0]] = p[1] == "int" ? int.Parse(p[2], CultureInfo.InvariantCulture) : (object)p[2];
                }
            return values;
        }

        static void Set(string key, object value)
        {
            Values()[key] = value;
            File.WriteAllLines(loaded, values.Select(kv => kv.Key + "\t" + (kv.Value is int ? "int" : "string") + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture)));
        }

        public static bool HasKey(string key) { return Values().ContainsKey(key); }
        public static int GetInt(string key, int defaultValue) { return Values().TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
        public static string GetString(string key, string defaultValue) { return Values().TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
        public static string GetString(string key) { return GetString(key, ""); }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }
}
