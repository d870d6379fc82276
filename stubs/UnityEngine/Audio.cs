// Stand-in for the Unity engine: audio (nothing is heard; AudioSource keeps its playing state in game time).
namespace UnityEngine
{
    /// <summary>A sound asset; the host gives it a name and a length in seconds (1 s unless set).</summary>
    public class AudioClip : Object
    {
        public float length { get; set; } = 1f;
    }

    public class AudioSource : Behaviour
    {
        bool playing;
        double startedAt;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;

        /// <summary>From Play until the clip's length of game time has passed (for ever when looping), or Stop.</summary>
        public bool isPlaying => playing && Alive(clip) && (loop || Time.now < startedAt + clip.length - 1e-5);

        public void Play()
        {
            if (gameObject != null && !isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = clip != null;
            startedAt = Time.now;
        }
        public void Stop() => playing = false;
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }
}
