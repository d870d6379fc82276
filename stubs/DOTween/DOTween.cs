// Replacement for DOTween written for this project: the tween list, its settings and its frame driver.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, OutQuad, InOutQuad }

    public enum LoopType { Restart, Yoyo }

    /// <summary>Fast: the shortest way to the end angles; LocalAxisAdd: the end value is a rotation
    /// added around the local axes.</summary>
    public enum RotateMode { Fast, LocalAxisAdd }

    /// <summary>
    /// One running tween. Start values are read when it starts (after its delay), then each frame it
    /// sets its target at the eased progress of the current loop.
    /// </summary>
    public class Tween
    {
        const double Eps = 1e-4;

        internal object id;
        internal UnityEngine.Object target;
        internal float duration, delay;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal bool relative, paused, started, dead;
        internal int bornFrame;
        internal double elapsed;
        internal TweenCallback onStart, onComplete;
        // Reads the start values (and the end value when relative).
        internal Action setup;
        // Sets the target at an eased progress: exactly the start at 0 and exactly the end at 1.
        internal Action<float> apply;

        internal Tween(UnityEngine.Object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            bornFrame = Time.frameCount;
        }

        /// <summary>Stops the tween where it is; OnComplete is not called.</summary>
        public void Kill()
        {
            dead = true;
        }

        internal void Step(float dt)
        {
            if (dead || paused)
            {
                return;
            }
            if (target == null)
            {
                dead = true;
                return;
            }
            elapsed += dt;
            if (!started)
            {
                if (elapsed + Eps < delay)
                {
                    return;
                }
                started = true;
                setup();
                Call(onStart);
                if (dead || target == null)
                {
                    return;
                }
            }
            double t = Math.Max(0.0, elapsed - delay);
            if (loops > 0 && t + Eps >= (double)duration * loops)
            {
                Apply(loops - 1, 1f);
                dead = true;
                Call(onComplete);
                return;
            }
            int loop = duration > 0f ? (int)Math.Floor(t / duration) : 0;
            Apply(loop, duration > 0f ? (float)Math.Min(1.0, (t - (double)loop * duration) / duration) : 1f);
        }

        // A callback's exception is logged and the other tweens go on, as the engine does for scripts.
        static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Engine.LogException(e);
            }
        }

        void Apply(int loop, float p)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            apply(Evaluate(back ? 1f - p : p));
        }

        float Evaluate(float p)
        {
            if (p <= 0f || p >= 1f)
            {
                return p <= 0f ? 0f : 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return p;
                case Ease.InQuad:
                    return p * p;
                case Ease.InOutQuad:
                    return p < 0.5f ? 2f * p * p : 1f - 2f * (1f - p) * (1f - p);
                default:
                    return 1f - (1f - p) * (1f - p);
            }
        }
    }

    /// <summary>A tween of a Transform's value, as the DO shortcuts return it.</summary>
    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration) : base(target, duration)
        {
        }
    }

    /// <summary>The chainable settings; each returns the tween it was called on.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Any object; ints and strings match by value in DOTween.Pause/Play.</summary>
        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>The default is OutQuad.</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Plays the tween loops times (-1: endless); OnComplete follows the last loop.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        /// <summary>The end value is added to the start value read when the tween starts.</summary>
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }

        /// <summary>Called once when the tween starts, after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        /// <summary>Called once when the last loop ends (never for endless or killed tweens).</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    /// <summary>The global tween list, driven once a frame from a hidden kept object.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject driver;

        static DOTween()
        {
            EngineHost.Resetting += () =>
            {
                tweens.Clear();
                driver = null;
            };
        }

        public static void Init()
        {
            EnsureDriver();
        }

        /// <summary>Pauses every tween with this id (or this target); returns how many.</summary>
        public static int Pause(object targetOrId)
        {
            return Each(targetOrId, t => t.paused = true);
        }

        /// <summary>Resumes every tween with this id (or this target); returns how many.</summary>
        public static int Play(object targetOrId)
        {
            return Each(targetOrId, t => t.paused = false);
        }

        /// <summary>Kills every tween with this id (or this target) where it is; returns how many.</summary>
        public static int Kill(object targetOrId)
        {
            return Each(targetOrId, t => t.Kill());
        }

        /// <summary>True while a tween with this id (or this target) is alive, paused or not.</summary>
        public static bool IsTweening(object targetOrId)
        {
            return Each(targetOrId, t => { }) > 0;
        }

        static int Each(object targetOrId, Action<Tween> act)
        {
            int count = 0;
            foreach (Tween t in tweens)
            {
                if (!t.dead && targetOrId != null && (Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId)))
                {
                    act(t);
                    count++;
                }
            }
            return count;
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureDriver();
            tweens.Add(tween);
            return tween;
        }

        static void EnsureDriver()
        {
            if (driver == null)
            {
                driver = new GameObject("[DOTween]");
                driver.AddComponent<DOTweenDriver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
        }

        // Advances every tween by this frame's game time. Tweens made during this frame wait for the
        // next one, so a tween lasts its duration from when it was made; tweens made by callbacks
        // here join the next frame too.
        internal static void Update()
        {
            float dt = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.bornFrame != frame)
                {
                    t.Step(dt);
                }
            }
            tweens.RemoveAll(t => t.dead);
        }
    }

    /// <summary>The hidden component that drives the tweens after the scripts' Update.</summary>
    internal sealed class DOTweenDriver : MonoBehaviour
    {
        internal override void EngineTick()
        {
            DOTween.Update();
        }
    }
}
