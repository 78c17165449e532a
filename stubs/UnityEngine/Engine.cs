// Stand-in for the Unity engine: input, time, cursor, application, log, player prefs and JSON.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public enum KeyCode { W, A, S, D, Space, LeftShift, LeftControl, B, E, Q, Tab, Mouse0, Mouse1 }

    /// <summary>Reads the keys and mouse movement that the host hands to the frame.</summary>
    public static class Input
    {
        public static bool GetKey(KeyCode key) => Host.held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Host.held.Contains(key) && !Host.previous.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !Host.held.Contains(key) && Host.previous.Contains(key);
        public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => GetKeyUp(KeyCode.Mouse0 + button);
        public static float GetAxisRaw(string axisName) => axisName == "Mouse X" ? Host.mouseX : axisName == "Mouse Y" ? Host.mouseY : 0;
    }

    public static class Time
    {
        /// <summary>
        /// A fixed 1/60 of a second in this stub, unlike Unity, where it is the time the last frame
        /// took.
        /// </summary>
        public static float deltaTime => 1 / 60f;
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        static string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "parkour");

        /// <summary>A folder that exists; the host may point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            // Unity's persistentDataPath is read-only; this stub lets the path be changed.
            set => dataPath = value;
        }

        public static bool isEditor => false;
        public static bool isPlaying => true;

        public static void Quit() => Host.quitRequested = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Ints by key, kept for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// In this stub the values are kept only in memory, unlike Unity, which saves PlayerPrefs
        /// to disk.
        /// </summary>
        static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
        public static void DeleteAll() => ints.Clear();
    }

    /// <summary>Hands on to Newtonsoft.Json; text it cannot read throws ArgumentException, as Unity's does.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj);

        public static T FromJson<T>(string json)
        {
            try
            {
                T result = JsonConvert.DeserializeObject<T>(json);
                if (result != null) return result;
            }
            catch (JsonException e)
            {
                throw new ArgumentException("JSON parse error: " + e.Message, e);
            }
            throw new ArgumentException("JSON parse error: no object");
        }
    }
}
