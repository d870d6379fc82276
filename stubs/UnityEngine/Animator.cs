// Stand-in for the Unity engine: Animator with host-made clips (a length and named events) started by triggers or Play.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        internal readonly List<(float time, string function)> events = new List<(float, string)>();
        public float length { get; set; }

        /// <summary>At that time of the clip, functionName is sent by SendMessage to the Animator's object.</summary>
        public void AddEvent(float time, string functionName)
        {
            events.Add((time, functionName));
            events.Sort((a, b) => a.time.CompareTo(b.time));
        }
    }

    public class RuntimeAnimatorController : Object
    {
        internal readonly List<(AnimationClip clip, string[] triggers)> states = new List<(AnimationClip, string[])>();
        public AnimationClip[] animationClips => states.Select(s => s.clip).ToArray();

        /// <summary>Adds a clip (its state has the clip's name) started by any of the trigger names (or bools set true).</summary>
        public void AddClip(AnimationClip clip, params string[] triggers) => states.Add((clip, triggers));
    }

    /// <summary>
    /// Plays one clip at a time, without looping. While enabled with speed above 0 it advances by
    /// Time.deltaTime * speed in EngineTick and sends the events it passes.
    /// </summary>
    public class Animator : Behaviour
    {
        AnimationClip current;
        float time;
        int nextEvent, version;
        bool running;

        public float speed { get; set; } = 1f;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        /// <summary>Starts the trigger's clip; when that clip is already current and not finished it goes on from where it is.</summary>
        public void SetTrigger(string name)
        {
            var clip = runtimeAnimatorController?.states.FirstOrDefault(s => s.triggers.Contains(name)).clip;
            if (clip == null) return;
            if (clip == current && time < clip.length) running = true;
            else Begin(clip);
        }
        public void ResetTrigger(string name) { }

        /// <summary>true acts as a trigger; false leaves the bool's clip (a later true starts it again).</summary>
        public void SetBool(string name, bool value)
        {
            if (value) SetTrigger(name);
            else if (current != null && runtimeAnimatorController.states.Any(s => s.clip == current && s.triggers.Contains(name))) Begin(null);
        }

        /// <summary>Starts the clip of that state name from its beginning (an unknown state leaves no clip playing).</summary>
        public void Play(string stateName) => Begin(runtimeAnimatorController?.states.FirstOrDefault(s => s.clip.name == stateName).clip);

        /// <summary>Holds the current clip where it is until a trigger or Play starts it again.</summary>
        public void StopPlayback() => running = false;

        void Begin(AnimationClip clip)
        {
            current = clip;
            time = 0;
            nextEvent = 0;
            running = clip != null;
            version++;
        }

        internal override void EngineTick()
        {
            if (!enabled || !running || speed <= 0 || current == null) return;
            time += Time.deltaTime * speed;
            bool end = time >= current.length;
            if (end) { time = current.length; running = false; }
            int v = version;
            var clip = current;
            while (v == version && nextEvent < clip.events.Count && clip.events[nextEvent].time <= time)
            {
                string function = clip.events[nextEvent++].function;
                try { gameObject.SendMessage(function); }
                catch (System.Exception e) { Engine.LogException(e); }
            }
        }
    }
}
