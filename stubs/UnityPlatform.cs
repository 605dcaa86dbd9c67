// Stand-in for the Unity engine's platform services (namespace UnityEngine): scaled time, input and
// screen set by the host, PlayerPrefs kept in a file, Debug.Log to standard output, and the plain
// components (camera, animation, audio source, trail) with the members the game's scripts use.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        /// <summary>One frame at Application.targetFrameRate, times timeScale.</summary>
        internal static void Advance()
        {
            // deltaTime here is always timeScale divided by targetFrameRate, a fixed step, whereas
            // Unity measures the real time since the last frame.
            deltaTime = timeScale / Application.targetFrameRate;
            time += deltaTime;
            frameCount++;
        }

        internal static void Reset()
        {
            time = deltaTime = 0f;
            frameCount = 0;
            timeScale = 1f;
        }
    }

    public static class Application
    {
        /// <summary>
        /// This stub starts at 60; Unity's default is -1, which leaves the rate to the platform.
        /// </summary>
        public static int targetFrameRate = 60;
    }

    public static class Screen
    {
        public static int width = 1280;
        public static int height = 720;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>What the host sets for the next frame; it is cleared when that frame ends.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static Vector3 mousePosition;
        public static readonly HashSet<string> keysDown = new HashSet<string>();

        public static int touchCount { get { return touches.Length; } }
        public static Touch GetTouch(int index) { return touches[index]; }
        public static bool GetKeyDown(string name) { return keysDown.Contains(name); }

        internal static void EndFrame()
        {
            touches = new Touch[0];
            keysDown.Clear();
        }
    }

    /// <summary>Kept in a file of key=value lines; path says which file.</summary>
    public static class PlayerPrefs
    {
        static string file = "playerprefs.txt";
        static Dictionary<string, string> values;

        public static string path
        {
            get { return file; }
            set { file = value; values = null; }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(file))
                        foreach (string line in File.ReadAllLines(file))
                            values[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            // This stub rewrites the whole file on every Set; Unity keeps changes in memory until
            // PlayerPrefs.Save or quitting.
            File.WriteAllLines(file, Values.Select(p => p.Key + "=" + p.Value));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void SetInt(string key, int value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }
        public static void SetFloat(string key, float value) { Set(key, value.ToString(CultureInfo.InvariantCulture)); }

        public static int GetInt(string key)
        {
            return Values.TryGetValue(key, out string s) && int.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : 0;
        }

        public static float GetFloat(string key)
        {
            return Values.TryGetValue(key, out string s) && float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : 0f;
        }

        public static string GetString(string key)
        {
            return Values.TryGetValue(key, out string s) ? s : "";
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message, Object context) { Console.WriteLine("Error: " + message); }
    }

    public static class RenderSettings
    {
        public static Color ambientLight;
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditModeAttribute : Attribute
    {
    }

    /// <summary>An orthographic camera, as NGUI's UI camera is.</summary>
    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f;
        public float orthographicSize = 1f;

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float h = orthographicSize, w = h * Screen.width / Screen.height;
            return transform.position + new Vector3((p.x / Screen.width * 2 - 1) * w, (p.y / Screen.height * 2 - 1) * h, p.z);
        }
    }

    public class Animation : Behaviour
    {
        string playing;

        /// <summary>
        /// In this stub IsPlaying stays true for the last name given until another CrossFade; in
        /// Unity it turns false once a non-looping clip ends.
        /// </summary>
        public void CrossFade(string animation) { playing = animation; }
        public bool IsPlaying(string animation) { return playing == animation; }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }

    public class TrailRenderer : Component
    {
        public bool enabled = true;
    }
}
