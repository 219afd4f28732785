// A stand-in for the Unity engine: time, input, logging, the application, resources, JSON and coroutine waits.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        public static float timeScale { get; set; } = 1f;

        public static float deltaTime { get; internal set; }

        public static float unscaledDeltaTime { get; internal set; }

        public static float time { get; internal set; }

        public static float unscaledTime { get; internal set; }

        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        Escape = 27,
        Space = 32
    }

    public static class Input
    {
        internal static readonly List<KeyCode> pendingKeys = new List<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static List<KeyCode> keysUp = new List<KeyCode>();

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>
        /// An unknown axis gives 0 here; Unity throws for an axis that is not set up.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            return axes.GetValueOrDefault(axisName);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>The version the start's build sets.</summary>
        public static string version => Assembly.GetEntryAssembly()?.GetName().Version?.ToString(3);

        /// <summary>
        /// Only the quitting event is raised, and the process goes on running, unlike Unity.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }

        /// <summary>
        /// The URL is only printed, not opened.
        /// </summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("Open URL: " + url);
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }
    }

    public static class Resources
    {
        /// <summary>The prefab registered under path, else the text file Resources/path.txt beside the program.</summary>
        public static Object Load(string path)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return Host.FindPrefab(path) ?? (File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null);
        }
    }

    public static class JsonUtility
    {
        /// <summary>
        /// Public properties are written too, and private fields are left out, whereas Unity writes
        /// fields only, private ones included when marked for serialization.
        /// </summary>
        public static string ToJson(object obj, bool prettyPrint)
        {
            return JsonSerializer.Serialize(obj, obj.GetType(), new JsonSerializerOptions { IncludeFields = true, WriteIndented = prettyPrint });
        }

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, new JsonSerializerOptions { IncludeFields = true });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
