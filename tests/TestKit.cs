// Shared test helpers: a fresh engine per test, named objects by path, pointer gestures.
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    static readonly Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();

    protected EngineTest()
    {
        EngineHost.Reset();
        roots.Clear();
        Obj("Main Camera", new Vector3(0, 0, -10)).AddComponent<Camera>();
    }

    /// <summary>
    /// Finds or makes the object at "A/B/C" (each level a child of the one before, found even when
    /// inactive); a new last level is put at localPos.
    /// </summary>
    public static GameObject Obj(string path, Vector3 localPos = default(Vector3))
    {
        string[] names = path.Split('/');
        GameObject go;
        bool made = false;
        if (!roots.TryGetValue(names[0], out go) || go == null)
        {
            go = new GameObject(names[0]);
            roots[names[0]] = go;
            made = true;
        }
        for (int i = 1; i < names.Length; i++)
        {
            Transform child = go.transform.Find(names[i]);
            made = child == null;
            if (made)
            {
                child = new GameObject(names[i]).transform;
                child.SetParent(go.transform, false);
            }
            go = child.gameObject;
        }
        if (made)
        {
            go.transform.localPosition = localPos;
        }
        return go;
    }

    /// <summary>
    /// A drop area at (x, y) with its BL and TR corners half a side from its centre.
    /// </summary>
    public static GameObject Area(string path, float x, float y, float half = 1f)
    {
        Obj(path + "/BL", new Vector3(-half, -half));
        Obj(path + "/TR", new Vector3(half, half));
        GameObject a = Obj(path);
        a.transform.localPosition = new Vector3(x, y);
        return a;
    }

    public static T Add<T>(string path) where T : Component
    {
        GameObject go = Obj(path);
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    public static void Step(int frames = 1)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineHost.Step();
        }
    }

    public static void Run(float seconds)
    {
        EngineHost.Run(seconds);
    }

    public static void Tap(Vector3 world)
    {
        EngineHost.Press(world);
        Step();
        EngineHost.Release();
        Step();
    }

    /// <summary>
    /// Presses at p, holds it still for that much game time, and releases.
    /// </summary>
    public static void Hold(Vector3 p, float seconds)
    {
        EngineHost.Press(p);
        Run(seconds);
        EngineHost.Release();
        Step();
    }

    /// <summary>
    /// Presses at from, moves in steps to to, and releases there.
    /// </summary>
    public static void Drag(Vector3 from, Vector3 to, int steps = 6)
    {
        EngineHost.Press(from);
        Step();
        for (int i = 1; i <= steps; i++)
        {
            EngineHost.Move(Vector3.Lerp(from, to, (float)i / steps));
            Step();
        }
        EngineHost.Release();
        Step();
    }

    public static AudioClip Clip(string name, float length = 1f)
    {
        return new AudioClip { name = name, length = length };
    }

    /// <summary>
    /// The SoundManager a scene relies on, with its three sources and a clip in every slot.
    /// </summary>
    public static SoundManager Sound()
    {
        GameObject go = Obj("SoundManager");
        SoundManager sm = go.AddComponent<SoundManager>();
        sm.efxSource = go.AddComponent<AudioSource>();
        sm.musicSource = go.AddComponent<AudioSource>();
        sm.efxBackgrondSource = go.AddComponent<AudioSource>();
        foreach (var f in typeof(SoundManager).GetFields())
        {
            if (f.FieldType == typeof(AudioClip))
            {
                f.SetValue(sm, Clip(f.Name));
            }
            else if (f.FieldType == typeof(AudioClip[]))
            {
                f.SetValue(sm, new[] { Clip(f.Name + "0"), Clip(f.Name + "1") });
            }
        }
        SoundManager.instance = null;
        return sm;
    }

    /// <summary>
    /// An Animator on path playing one clip (started by trigger) that sends eventName at its end.
    /// </summary>
    public static Animator Anim(string path, string clipName, float length, string trigger, string eventName)
    {
        var clip = new AnimationClip { name = clipName, length = length };
        if (eventName != null)
        {
            clip.AddEvent(length, eventName);
        }
        var ctrl = new RuntimeAnimatorController();
        ctrl.AddClip(clip, trigger);
        Animator anim = Add<Animator>(path);
        anim.runtimeAnimatorController = ctrl;
        return anim;
    }
}
