// Engine stand-in: audio holders; no sound is made, but a source plays for its clip's length in simulated (unscaled) time.
using System;

namespace UnityEngine
{
    // A placeholder clip lasts one second unless made with another length.
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        internal static void Reset() { volume = 1f; }
    }

    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, offset, pausedAt, oneShotUntil = float.MinValue;

        public AudioClip clip { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        float volumeValue = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;

        float Now => Time.unscaledTime;
        float Length => clip != null ? clip.length : 0f;
        /// <summary>
        /// A pitch whose size is below 1e-4 freezes playback time, and a negative pitch runs
        /// forward at its size. Unity instead plays the clip backward when pitch is negative.
        /// </summary>
        float Speed => Mathf.Abs(pitch) < 1e-4f ? 0f : Mathf.Abs(pitch);
        float Elapsed => ((paused ? pausedAt : Now) - startedAt) * Speed + offset;

        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                if (Now < oneShotUntil) return true;
                if (!playing || paused) return false;
                return loop ? Length > 0f : Elapsed < Length;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true; paused = false;
            offset = 0f;
            startedAt = Now;
        }
        public void PlayDelayed(float delay)
        {
            Play();
            offset -= delay * Speed;
        }
        public void Stop() { playing = false; paused = false; offset = 0f; oneShotUntil = float.MinValue; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { startedAt += Now - pausedAt; paused = false; } }
        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot == null || !isActiveAndEnabled) return;
            float until = Now + (Speed > 0f ? oneShot.length / Speed : 0f);
            if (until > oneShotUntil) oneShotUntil = until;
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }
}
