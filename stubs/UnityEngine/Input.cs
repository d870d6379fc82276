// Stand-in for the Unity engine: Input (mouse and keys fed by EngineHost), Cursor and the OnMouse* pointer events.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Escape = 27 }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
    }

    public static class Input
    {
        internal enum Kind { Move, Press, Release, Key }
        internal static readonly Queue<(Kind kind, Vector3 screen, KeyCode key)> queue = new Queue<(Kind, Vector3, KeyCode)>();
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static bool held, down, up;
        static Vector3 mouse;
        static GameObject pressed;

        public static Vector3 mousePosition => mouse;
        public static bool multiTouchEnabled { get; set; } = true;
        /// <summary>
        /// Only button 0 is ever reported here; Unity also reports the right and middle buttons for
        /// 1 and 2.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Reset()
        {
            queue.Clear();
            keysDown.Clear();
            held = down = up = false;
            mouse = Vector3.zero;
            pressed = null;
        }

        /// <summary>Applies queued input up to and including the next press or release (one edge per frame).</summary>
        internal static void BeginFrame()
        {
            down = up = false;
            keysDown.Clear();
            while (queue.Count > 0)
            {
                var (kind, screen, key) = queue.Dequeue();
                if (kind == Kind.Key) { keysDown.Add(key); continue; }
                if (kind != Kind.Release) mouse = new Vector3(screen.x, screen.y, 0);
                if (kind == Kind.Press && !held) { held = down = true; break; }
                if (kind == Kind.Release && held) { held = false; up = true; break; }
            }
        }

        /// <summary>OnMouseDown on the collider under the pointer nearest the camera, OnMouseDrag while held, OnMouseUp(AsButton) on release.</summary>
        internal static void SendPointerEvents()
        {
            if (down)
            {
                pressed = Physics.PointerTarget(mouse);
                Send(pressed, "OnMouseDown");
            }
            else if (held) Send(pressed, "OnMouseDrag");
            if (up)
            {
                var target = pressed;
                pressed = null;
                Send(target, "OnMouseUp");
                if (Object.Alive(target) && Physics.PointerTarget(mouse) == target) Send(target, "OnMouseUpAsButton");
            }
        }

        static void Send(GameObject go, string message)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy) return;
            foreach (var s in go.components.OfType<MonoBehaviour>().ToArray())
                if (Object.Alive(s) && s.enabled) Engine.Call(s, message);
        }
    }
}
