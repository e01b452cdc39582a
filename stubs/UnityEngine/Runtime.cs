// Stand-in for the Unity engine's runtime services: Time (a fixed 1/60 s frame), Input (set by
// the player's commands for one frame), Application, Debug, Cursor, TouchScreenKeyboard
// and PlayerPrefs (kept in one file whose path is the PLAYERPREFS_FILE setting).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
        public static float realtimeSinceStartup { get { return (float)Player.clock.Elapsed.TotalSeconds; } }
    }

    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        KeypadEnter = 271, UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        RightCommand = 309, LeftCommand = 310
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static bool mouseUp;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// GetKey reads the same one-frame set as GetKeyDown, so a key counts as held only on the
        /// frame it is pressed. In Unity, GetKey stays true for as long as the key is held down.
        /// </summary>
        public static bool GetKey(KeyCode key) { return keysDown.Contains(key); }
        /// <summary>
        /// Only the left button (0) is tracked here. Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        internal static void Clear()
        {
            keysDown.Clear();
            mouseUp = false;
        }
    }

    public enum RuntimePlatform { OSXPlayer = 1, WindowsPlayer = 2, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, WebGLPlayer = 17 }

    public static class Application
    {
        public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
        public static string streamingAssetsPath { get { return AssetStore.Root; } }

        public static void Quit()
        {
            Player.quitRequested = true;
        }

        public static void OpenURL(string url)
        {
            Player.Print("open " + url);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Player.LogLine("log", message); }
        public static void LogError(object message) { Player.errors.Add(Convert.ToString(message)); Player.LogLine("error", message); }
        public static void LogException(Exception exception) { LogError(exception.ToString()); }
    }

    public enum CursorMode { Auto = 0, ForceSoftware = 1 }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) { Cursor.texture = texture; }
    }

    public sealed class TouchScreenKeyboard
    {
        public string text { get; set; }

        internal static TouchScreenKeyboard current;

        public static TouchScreenKeyboard Open(string text)
        {
            current = new TouchScreenKeyboard { text = text ?? string.Empty };
            return current;
        }
    }

    public static class PlayerPrefs
    {
        static Dictionary<string, string> values;

        static string FilePath
        {
            get { return Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? Path.Combine(AssetStore.Root, "PlayerPrefs.txt"); }
        }

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    string saved = File.Exists(FilePath) ? File.ReadAllText(FilePath) : string.Empty;
                    values = saved.Trim().Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, string>>(saved) : new Dictionary<string, string>();
                }
                return values;
            }
        }

        internal static void Reload() { values = null; }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static string GetString(string key) { return GetString(key, string.Empty); }
        public static string GetString(string key, string defaultValue) { return Values.TryGetValue(key, out string v) ? v : defaultValue; }
        /// <summary>
        /// Every set here writes the whole file at once. Unity keeps changes in memory until Save
        /// is called or the application quits.
        /// </summary>
        public static void SetString(string key, string value) { Values[key] = value ?? string.Empty; Save(); }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }
}
