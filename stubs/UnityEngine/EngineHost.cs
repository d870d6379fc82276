// Stand-in for the Unity engine: the host side (what the engine's player loop and the player do), for tests and the example.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        /// <summary>Every Debug.Log / LogWarning / LogError line (also printed to the console).</summary>
        public static List<string> Logs { get; } = new List<string>();
        /// <summary>The Debug.LogError lines only (engine errors and exceptions thrown by scripts).</summary>
        public static List<string> Errors { get; } = new List<string>();
        public static List<string> OpenedUrls { get; } = new List<string>();
        public static bool QuitCalled { get; set; }
        public static string PersistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "engine-persistent-" + Environment.ProcessId);

        /// <summary>Raised at the end of Reset, for the libraries to clear their own state.</summary>
        internal static event Action Resetting;

        /// <summary>Destroys every object and clears all engine state (scene-load handlers too).</summary>
        public static void Reset()
        {
            Engine.Clear();
            Input.Reset();
            Time.Reset();
            SceneManager.Reset();
            PlayerPrefs.ints.Clear();
            Resources.assets.Clear();
            Logs.Clear();
            Errors.Clear();
            OpenedUrls.Clear();
            QuitCalled = false;
            Screen.width = 1280;
            Screen.height = 720;
            AudioListener.pause = false;
            Cursor.visible = true;
            Input.multiTouchEnabled = true;
            EventSystem.current = new EventSystem();
            Directory.CreateDirectory(PersistentDataPath);
            Resetting?.Invoke();
        }

        /// <summary>One frame: time, input, Awake/Start, pointer events, Update, coroutines, animators, end of frame.</summary>
        public static void Step() => Engine.Step(1f / 30f);

        /// <summary>Steps frames of 1/30 s until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            const float dt = 1f / 30f;
            int frames = (int)Math.Ceiling(seconds / dt - 1e-4);
            for (int i = 0; i < frames; i++) Engine.Step(dt);
        }

        static Vector3 ToScreen(Vector3 world)
        {
            Camera cam = Camera.main;
            return cam != null ? cam.WorldToScreenPoint(world) : world;
        }

        /// <summary>Pointer input, applied at the start of the next Step (one press or release per frame).</summary>
        public static void Press(Vector3 world) => PressScreen(ToScreen(world));
        public static void Move(Vector3 world) => MoveScreen(ToScreen(world));
        public static void Release() => Input.queue.Enqueue((Input.Kind.Release, default, KeyCode.None));
        public static void PressScreen(Vector3 screen) => Input.queue.Enqueue((Input.Kind.Press, screen, KeyCode.None));
        public static void MoveScreen(Vector3 screen) => Input.queue.Enqueue((Input.Kind.Move, screen, KeyCode.None));
        public static void KeyDown(KeyCode key) => Input.queue.Enqueue((Input.Kind.Key, default, key));

        /// <summary>What Resources.Load(path) returns.</summary>
        public static void Register(string path, Object asset) => Resources.assets[path] = asset;

        /// <summary>The build list, for SceneManager.LoadScene(int).</summary>
        public static void SetBuildScenes(params string[] names)
        {
            SceneManager.buildScenes.Clear();
            SceneManager.buildScenes.AddRange(names);
        }

        /// <summary>Names the active scene without loading anything.</summary>
        public static void StartScene(string name) => SceneManager.SetActive(name);

        /// <summary>An object outside the scene (no messages, not found by Find) for Instantiate to copy; give it children and components as usual.</summary>
        public static GameObject MakePrefab(string name) => new GameObject(name) { prefabRoot = true };

        internal static void Write(string message, bool error)
        {
            Logs.Add(message);
            if (error) Errors.Add(message);
            Console.WriteLine(error ? "[error] " + message : message);
        }
    }
}
