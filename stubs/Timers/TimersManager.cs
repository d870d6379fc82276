// Replacement for the timers library written for this project: timers owned by an object, on game time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace Timers
{
    /// <summary>A timer as the inspector fills it: after interval seconds it invokes callback, and
    /// again every interval while loop is set.</summary>
    [Serializable]
    public class Timer
    {
        public float interval = 1f;
        public bool loop;
        public UnityEvent callback = new UnityEvent();
    }

    /// <summary>Runs every timer on game time; a timer stops without firing once its owner is destroyed
    /// (Unity's null rule; a null owner is no owner).</summary>
    public static class TimersManager
    {
        sealed class Entry
        {
            public UnityEngine.Object owner;
            public float interval;
            public bool loop, dead;
            public Action fire;
            public double elapsed;
            public int bornFrame;
        }

        static readonly List<Entry> entries = new List<Entry>();
        static GameObject driver;

        static TimersManager()
        {
            EngineHost.Resetting += () =>
            {
                entries.Clear();
                driver = null;
            };
        }

        /// <summary>Calls callback once, interval seconds of game time from now.</summary>
        public static void SetTimer(UnityEngine.Object owner, float interval, UnityAction callback)
        {
            Add(owner, interval, false, () => callback?.Invoke());
        }

        /// <summary>Calls callback every interval seconds of game time until the owner is destroyed.</summary>
        public static void SetLoopableTimer(UnityEngine.Object owner, float interval, UnityAction callback)
        {
            Add(owner, interval, true, () => callback?.Invoke());
        }

        /// <summary>Registers the timers of a list (as the inspector made them) for this owner.</summary>
        public static void AddTimers(UnityEngine.Object owner, List<Timer> timers)
        {
            foreach (Timer timer in timers)
            {
                Add(owner, timer.interval, timer.loop, () => timer.callback?.Invoke());
            }
        }

        static void Add(UnityEngine.Object owner, float interval, bool loop, Action fire)
        {
            if (driver == null)
            {
                driver = new GameObject("[Timers]");
                driver.AddComponent<TimersDriver>();
                UnityEngine.Object.DontDestroyOnLoad(driver);
            }
            entries.Add(new Entry { owner = owner, interval = interval, loop = loop, fire = fire, bornFrame = Time.frameCount });
        }

        // A timer set during this frame counts from the next, so it fires interval seconds after it was
        // set; a loopable one fires at most once a frame. Callback exceptions are logged, as for scripts.
        internal static void Update()
        {
            foreach (Entry e in entries.ToArray())
            {
                if (e.dead || e.bornFrame == Time.frameCount)
                {
                    continue;
                }
                if (!ReferenceEquals(e.owner, null) && e.owner == null)
                {
                    e.dead = true;
                    continue;
                }
                e.elapsed += Time.deltaTime;
                if (e.elapsed + 1e-4 < e.interval)
                {
                    continue;
                }
                e.dead = !e.loop;
                e.elapsed = Math.Max(0.0, e.elapsed - Math.Max(0f, e.interval));
                try
                {
                    e.fire();
                }
                catch (Exception ex)
                {
                    Engine.LogException(ex);
                }
            }
            entries.RemoveAll(e => e.dead);
        }
    }

    /// <summary>The hidden component that drives the timers after the scripts' Update.</summary>
    internal sealed class TimersDriver : MonoBehaviour
    {
        internal override void EngineTick()
        {
            TimersManager.Update();
        }
    }
}
