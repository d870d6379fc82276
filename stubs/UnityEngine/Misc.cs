// Stand-in for the Unity engine: Time, Screen, Application, PlayerPrefs, Resources, Debug and the inspector attributes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Time
    {
        internal static double now;
        public static float time => (float)now;
        public static float deltaTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static int frameCount => Engine.frame;

        internal static void Advance(float dt)
        {
            deltaTime = dt * timeScale;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    /// <summary>Screen size in pixels (1280x720 after EngineHost.Reset; the host may set it).</summary>
    public static class Screen
    {
        /// <summary>
        /// Width and height can be set here; in Unity Screen.width and Screen.height are read-only.
        /// </summary>
        public static int width { get; set; } = 1280;
        public static int height { get; set; } = 720;
    }

    public static class Application
    {
        public static string identifier { get; } = "com.example.slime";
        public static string persistentDataPath => EngineHost.PersistentDataPath;

        /// <summary>Nothing opens: the URL is recorded in EngineHost.OpenedUrls and logged.</summary>
        public static void OpenURL(string url)
        {
            EngineHost.OpenedUrls.Add(url);
            Debug.Log("OpenURL: " + url);
        }

        public static void Quit() => EngineHost.QuitCalled = true;
    }

    /// <summary>Kept in memory only.</summary>
    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int v) ? v : defaultValue;
        public static void SetInt(string key, int value) => ints[key] = value;
    }

    /// <summary>Assets are not read from files: Load returns what the host registered under the path.</summary>
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        public static Object Load(string path) => assets.TryGetValue(path, out var a) && Object.Alive(a) ? a : null;
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Write(message?.ToString() ?? "Null", false);
        public static void LogWarning(object message) => EngineHost.Write(message?.ToString() ?? "Null", false);
        public static void LogError(object message) => EngineHost.Write(message?.ToString() ?? "Null", true);
        /// <summary>
        /// Nothing is drawn in this stub; Unity draws the line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.All)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

    /// <summary>
    /// The header text and the space height are dropped; Unity keeps them in the public readonly
    /// fields header and height.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height = 8f) { } }

    /// <summary>AddComponent adds the required components first when they are missing.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_Type;
        public RequireComponent(Type requiredComponent) { m_Type = requiredComponent; }
    }
}
