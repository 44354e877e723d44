// Stand-in for Unity's runtime services: Time, Input (set by the host), Debug, PlayerPrefs (a file under the home
// folder), Screen, Cursor, Application, QualitySettings, Resources (prefabs registered by name).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime => deltaTime;
        public static float time { get; private set; }
        public static int frameCount { get; private set; }
        internal static void Advance(float dt) { deltaTime = dt; time += dt; frameCount++; }
        internal static void Reset() { deltaTime = 0; time = 0; frameCount = 0; }
    }

    public enum KeyCode
    {
        None, Return, Escape, Space, Tab,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12
    }

    /// <summary>Input as the host sets it: keys pressed this frame, mouse buttons, mouse position and axes.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseDown = new HashSet<int>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        /// <summary>
        /// Reads the same set as GetKeyDown, so a held key is true only in the frame after
        /// PressKey, unlike Unity, where GetKey stays true every frame the key is held.
        /// </summary>
        public static bool GetKey(KeyCode k) => down.Contains(k);
        public static bool GetMouseButtonDown(int b) => mouseDown.Contains(b);
        public static float GetAxis(string name) => axes.TryGetValue(name, out float v) ? v : 0;
        /// <summary>
        /// Returns the value the host set, with no smoothing in either method, unlike Unity, where
        /// GetAxis smooths toward the input and GetAxisRaw does not.
        /// </summary>
        public static float GetAxisRaw(string name) => GetAxis(name);

        /// <summary>The key counts as pressed (and held) for the next frame.</summary>
        public static void PressKey(KeyCode k) => down.Add(k);
        public static void PressMouse(int button) => mouseDown.Add(button);
        public static void SetAxis(string name, float value) => axes[name] = value;
        internal static void EndFrame() { down.Clear(); mouseDown.Clear(); }
        internal static void Reset() { EndFrame(); axes.Clear(); mousePosition = Vector3.zero; }
    }

    public static class Debug
    {
        /// <summary>Every line printed, for tests to read back.</summary>
        public static readonly List<string> Lines = new List<string>();
        static void Write(string s) { Lines.Add(s); Console.WriteLine(s); }
        public static void Log(object message) => Write(message?.ToString() ?? "Null");
        public static void Log(object message, Object context) => Log(message);
        public static void LogWarning(object message) => Write("Warning: " + message);
        public static void LogError(object message) => Write("Error: " + message);
        public static void LogFormat(string format, params object[] args) => Write(string.Format(format, args));
        public static void LogException(Exception e) => Write("Exception: " + e);
    }

    /// <summary>Kept in ~/.unity-playerprefs (read at first use, written on each set).</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".unity-playerprefs");

        static Dictionary<string, string> Values
        {
            get
            {
                if (values != null) return values;
                values = new Dictionary<string, string>();
                if (File.Exists(FilePath))
                    foreach (var line in File.ReadAllLines(FilePath))
                    {
                        int i = line.IndexOf('=');
                        if (i > 0) values[Uri.UnescapeDataString(line[..i])] = Uri.UnescapeDataString(line[(i + 1)..]);
                    }
                return values;
            }
        }

        static void Set(string key, string value)
        {
            Values[key] = value;
            File.WriteAllLines(FilePath, values.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(p.Value)));
        }

        public static bool HasKey(string key) => Values.ContainsKey(key);
        public static string GetString(string key, string def = "") => Values.TryGetValue(key, out var v) ? v : def;
        public static void SetString(string key, string value) => Set(key, value);
        /// <summary>
        /// Every value is kept as text, so a key written with SetString is parsed here, unlike
        /// Unity, which keeps the types apart and returns the default for a key of another type.
        /// </summary>
        public static int GetInt(string key, int def = 0) => Values.TryGetValue(key, out var v) ? int.Parse(v) : def;
        public static void SetInt(string key, int value) => Set(key, value.ToString());
        public static float GetFloat(string key, float def = 0) => Values.TryGetValue(key, out var v) ? float.Parse(v, System.Globalization.CultureInfo.InvariantCulture) : def;
        public static void SetFloat(string key, float value) => Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
        /// <summary>Forgets the values read, so the next use reads the file again (a new launch).</summary>
        public static void Reload() => values = null;
    }

    public struct Resolution
    {
        public int width, height, refreshRate;
        public override string ToString() => $"{width} x {height} @ {refreshRate}Hz";
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed list of three modes, unlike Unity, which reports the modes the monitor supports.
        /// </summary>
        public static Resolution[] resolutions =
        {
            new Resolution { width = 1280, height = 720, refreshRate = 60 },
            new Resolution { width = 1600, height = 900, refreshRate = 60 },
            new Resolution { width = 1920, height = 1080, refreshRate = 60 },
        };
        public static bool fullScreen = true;
        public static int width = 1920, height = 1080;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public enum CursorMode { Auto, ForceSoftware }
    public enum CursorLockMode { None, Locked, Confined }
    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
        public static Texture2D current;
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode mode) => current = texture;
    }

    public static class Application
    {
        public static bool runInBackground;
        public static void Quit() => Engine.QuitRequested = true;
    }

    public static class QualitySettings
    {
        public static int antiAliasing;
        public static int masterTextureLimit;
    }

    /// <summary>Prefabs by name, as Unity's Resources folder serves them; the host registers them.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        public static void Register(string name, Object prefab) => prefabs[name] = prefab;
        public static T Load<T>(string path) where T : Object => prefabs.TryGetValue(path, out var o) && o ? o as T : null;
    }
}
