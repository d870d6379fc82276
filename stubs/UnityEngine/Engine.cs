// Stand-in for the Unity engine: the internal core (object registry, frame loop, messages, Destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
        internal static int frame;

        internal static GameObject[] SceneObjects() => objects.Where(g => !g.isDestroyed && g.InScene).ToArray();
        static MonoBehaviour[] Scripts() =>
            SceneObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();
        static bool Runs(MonoBehaviour s) => Object.Alive(s) && s.enabled && s.gameObject.activeInHierarchy;

        internal static void Clear()
        {
            foreach (var g in objects.ToArray()) DestroyNow(g);
            objects.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            frame = 0;
        }

        internal static void Step(float dt)
        {
            frame++;
            Time.Advance(dt);
            Input.BeginFrame();
            // Awake is sent at the start of the first Step after a script's object is active,
            // unlike Unity, which calls it right away inside Instantiate or AddComponent when the
            // object is active.
            foreach (var s in Scripts())
                if (!s.awoken && Object.Alive(s) && s.gameObject.activeInHierarchy) { s.awoken = true; Call(s, "Awake"); }
            foreach (var s in Scripts())
                if (s.awoken && !s.started && Runs(s)) { s.started = true; Call(s, "Start"); }
            Input.SendPointerEvents();
            // Update is the only per-frame script message this loop sends; Unity also sends
            // FixedUpdate and LateUpdate every frame.
            foreach (var s in Scripts())
                if (s.started && Runs(s)) Call(s, "Update");
            foreach (var c in coroutines.ToArray())
                if (!c.atEndOfFrame && Ready(c)) Resume(c);
            foreach (var g in SceneObjects())
                if (g.activeInHierarchy)
                    foreach (var c in g.components.ToArray())
                        if (Object.Alive(c))
                            try { c.EngineTick(); }
                            catch (Exception e) { LogException(e); }
            foreach (var c in coroutines.ToArray())
                if (c.atEndOfFrame && OwnerAlive(c)) { c.atEndOfFrame = false; Resume(c); }
            coroutines.RemoveAll(c => c.done || !OwnerAlive(c));
            foreach (var p in pendingDestroy.ToArray())
                if (p.due <= Time.now + 1e-5) { pendingDestroy.Remove(p); DestroyNow(p.obj); }
            SceneManagement.SceneManager.LoadPending();
        }

        // ---- messages ----

        /// <summary>The named instance method (any visibility, inherited too) taking 0 or 1 parameters.</summary>
        internal static MethodInfo FindMethod(Type type, string name, bool preferArg)
        {
            var key = (type, name, preferArg);
            if (methods.TryGetValue(key, out var found)) return found;
            MethodInfo zero = null, one = null;
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == 0 && zero == null) zero = m;
                    if (n == 1 && one == null) one = m;
                }
            return methods[key] = preferArg ? one ?? zero : zero ?? one;
        }

        /// <summary>Invokes and rethrows the method's own exception.</summary>
        internal static object Invoke(object target, MethodInfo m, object[] args)
        {
            try { return m.Invoke(target, args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); return null; }
        }

        /// <summary>An engine message (Awake, Start, Update, OnMouseDown...): exceptions are logged, as the engine does.</summary>
        internal static void Call(MonoBehaviour s, string name)
        {
            var m = FindMethod(s.GetType(), name, false);
            if (m == null || m.GetParameters().Length != 0) return;
            try { Invoke(s, m, null); }
            catch (Exception e) { LogException(e); }
        }

        internal static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);

        internal static void SendMessage(GameObject go, string name, object arg, bool hasArg)
        {
            bool received = false;
            if (go.activeInHierarchy)
                foreach (var s in go.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (!Object.Alive(s)) continue;
                    var m = FindMethod(s.GetType(), name, hasArg);
                    if (m == null) continue;
                    received = true;
                    if (m.GetParameters().Length == 0) Invoke(s, m, null);
                    else if (hasArg) Invoke(s, m, new[] { arg });
                    else Debug.LogError($"Failed to call function {name} of class {s.GetType().Name}\nCalling function {name} with no parameters but the function requires 1.");
                }
            if (!received) Debug.LogError($"SendMessage {name} has no receiver!");
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (routine == null) return null;
            if (owner.gameObject != null && !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, methodName = name };
            c.stack.Push(routine);
            coroutines.Add(c);
            Resume(c);
            return c;
        }

        static bool OwnerAlive(Coroutine c) =>
            !c.done && Object.Alive(c.owner) && (c.owner.gameObject == null || c.owner.gameObject.activeInHierarchy);

        static bool Ready(Coroutine c) =>
            OwnerAlive(c) && frame >= c.readyFrame && Time.now >= c.readyTime - 1e-5 && (c.waitFor == null || c.waitFor.done);

        internal static void StopCoroutinesOfInactive()
        {
            foreach (var c in coroutines) if (!OwnerAlive(c)) c.done = true;
        }

        static void Resume(Coroutine c)
        {
            c.waitFor = null;
            while (!c.done)
            {
                var top = c.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { LogException(e); c.done = true; return; }
                if (!moved)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) c.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator inner: c.stack.Push(inner); continue;
                    case Coroutine other when !other.done: c.waitFor = other; return;
                    case Coroutine _: continue;
                    case WaitForEndOfFrame _: c.atEndOfFrame = true; return;
                    case WaitForSeconds w: c.readyTime = Time.now + w.seconds; break;
                }
                c.readyFrame = frame + 1;
                return;
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float t)
        {
            if (Object.Alive(obj)) pendingDestroy.Add((obj, Time.now + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                foreach (var child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                // The object and its components are only flagged as destroyed here, and no message
                // is sent, unlike Unity, which calls OnDisable and OnDestroy on the destroyed
                // scripts.
                foreach (var c in go.components) c.isDestroyed = true;
                go.isDestroyed = true;
                go.transform.parent?.children.Remove(go.transform);
                objects.Remove(go);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted.");
            else
            {
                obj.isDestroyed = true;
                (obj as Component)?.gameObject?.components.Remove((Component)obj);
            }
        }

        // ---- Instantiate ----

        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            if (!Object.Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component, Component)>();
            GameObject root = CopyTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.position = position ?? src.transform.position;
            root.transform.rotation = rotation ?? src.transform.rotation;
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { active = src.active };
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localScale = src.transform.localScale;
            foreach (var c in src.components)
            {
                if (c is Transform || !Object.Alive(c)) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                go.components.Add(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in src.transform.children)
            {
                var cc = CopyTree(child.gameObject, map, pairs);
                cc.transform.SetParent(go.transform, false);
                cc.transform.localPosition = child.localPosition;
                cc.transform.localRotation = child.localRotation;
                cc.transform.localScale = child.localScale;
            }
            return go;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // Every instance field except delegates is copied, including private non-serialized
            // ones, unlike Unity, whose Instantiate copies only serialized fields and leaves the
            // others at their defaults.
            for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(to, CopyValue(f.GetValue(from), map));
            if (from is Behaviour b) ((Behaviour)to).enabled = b.enabled;
        }

        static object CopyValue(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (v is Array a)
            {
                var copy = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            // Other reference values, such as an instance of a serializable class, are returned as
            // they are, so the clone shares them with the original, unlike Unity, which copies
            // serialized class fields by value.
            return v;
        }
    }
}
