// Stand-in for the Unity engine: Application, Debug, Time, Input, Screen and the small value types
// and static helpers (Color, Vector2/3, Mathf, Random, GUILayout).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception
    }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        public static event LogCallback logMessageReceived;

        public static int targetFrameRate = -1;
        public static bool runInBackground;

        /// <summary>Host API: set by Quit(); the host ends the run.</summary>
        public static bool QuitRequested { get; private set; }

        public static string version
        {
            // A fixed "1.0" here, unlike Unity, which returns the version set in the player
            // settings.
            get { return "1.0"; }
        }

        /// <summary>UNITY_PERSISTENT_DATA_PATH, or PersistentData under the working folder; created when missing.</summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                {
                    path = Path.Combine(Directory.GetCurrentDirectory(), "PersistentData");
                }
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string dataPath
        {
            get { return Path.Combine(Directory.GetCurrentDirectory(), "Assets"); }
        }

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        /// <summary>Records the request and returns, so the code after a Quit() call still runs.</summary>
        public static void Quit()
        {
            QuitRequested = true;
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            if (logMessageReceived != null)
            {
                logMessageReceived(condition, stackTrace, type);
            }
        }

        internal static void Clear()
        {
            QuitRequested = false;
            targetFrameRate = -1;
            runInBackground = false;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(text);
            Application.RaiseLog(text, "", LogType.Log);
        }
    }

    public static class Time
    {
        /// <summary>One frame at Application.targetFrameRate (30 when unset).</summary>
        public static float deltaTime
        {
            // Derived from the frame-rate setting rather than measured, unlike Unity, whose
            // deltaTime is the real time the last frame took.
            get { return 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 30); }
        }

        public static int frameCount
        {
            get { return EngineLoop.FrameCount; }
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> Released = new HashSet<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return Released.Contains(key);
        }

        /// <summary>Host API: the key is released during the next frame.</summary>
        public static void SimulateKeyUp(KeyCode key)
        {
            Pending.Add(key);
        }

        internal static void BeginFrame()
        {
            Released.UnionWith(Pending);
            Pending.Clear();
        }

        internal static void EndFrame()
        {
            Released.Clear();
        }

        internal static void Clear()
        {
            Pending.Clear();
            Released.Clear();
        }
    }

    public static class Screen
    {
        /// <summary>
        /// Assigning it changes nothing here, unlike Unity, where it sets how long the screen waits
        /// before dimming while idle.
        /// </summary>
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b) : this(r, g, b, 1f)
        {
        }

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }

        public static Color green { get { return new Color(0f, 1f, 0f); } }
        public static Color red { get { return new Color(1f, 0f, 0f); } }
        public static Color white { get { return new Color(1f, 1f, 1f); } }
        public static Color grey { get { return new Color(0.5f, 0.5f, 0.5f); } }
    }

    public struct Vector2
    {
        public float x, y;
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    }

    public static class Mathf
    {
        public static int Max(int a, int b) { return Math.Max(a, b); }
        public static int Min(int a, int b) { return Math.Min(a, b); }
        public static int Clamp(int value, int min, int max) { return value < min ? min : (value > max ? max : value); }
        public static int Abs(int value) { return Math.Abs(value); }
        public static float Ceil(float f) { return (float)Math.Ceiling(f); }
    }

    public static class Random
    {
        private static readonly System.Random Rng = new System.Random();

        /// <summary>An int in [min, max); min when max &lt;= min.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : Rng.Next(min, max);
        }
    }

    public static class GUILayout
    {
        /// <summary>
        /// Returns the position unchanged and draws nothing, unlike Unity, which opens a scroll
        /// area and returns the position after the user scrolls.
        /// </summary>
        public static Vector2 BeginScrollView(Vector2 scrollPosition)
        {
            return scrollPosition;
        }

        /// <summary>
        /// Draws nothing here, unlike Unity, which lays out a text label.
        /// </summary>
        public static void Label(string text)
        {
        }

        public static void EndScrollView()
        {
        }
    }
}
