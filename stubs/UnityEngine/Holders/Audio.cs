// Engine stand-in: audio holders; no sound is made, but a source plays for its clip's length in simulated (unscaled) time.
using System;

namespace UnityEngine
{
    public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }
    public enum AudioDataLoadState { Unloaded = 0, Loading = 1, Loaded = 2, Failed = 3 }

    // A placeholder clip lasts one second unless made with another length.
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; } = 1f;
        public int frequency { get; private set; } = 44100;
        public int channels { get; private set; } = 1;
        public int samples => (int)(length * frequency);
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
            => new AudioClip { name = name, channels = channels, frequency = frequency, length = frequency > 0 ? (float)lengthSamples / frequency : 0f };
    }

    public class AudioBehaviour : Behaviour { }

    internal static class AudioListenerClock
    {
        // Audio time: unscaled time less the time the listener was paused.
        static float pausedTotal, pausedAt;
        static bool paused;
        internal static float Now(bool ignorePause) => ignorePause ? Time.unscaledTime : (paused ? pausedAt : Time.unscaledTime) - pausedTotal;
        internal static bool Paused { get => paused; set { if (paused == value) return; if (value) pausedAt = Time.unscaledTime; else pausedTotal += Time.unscaledTime - pausedAt; paused = value; } }
        internal static void Reset() { pausedTotal = pausedAt = 0f; paused = false; }
    }

    public sealed class AudioListener : AudioBehaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get => AudioListenerClock.Paused; set => AudioListenerClock.Paused = value; }
        internal static void Reset() { volume = 1f; AudioListenerClock.Reset(); }
    }

    public sealed class AudioSource : AudioBehaviour
    {
        [NonSerialized] bool playing, paused;
        [NonSerialized] float startedAt, offset, pausedAt, oneShotUntil = float.MinValue;
        [NonSerialized] float startPosition;

        public AudioClip clip { get; set; }
        public float volume { get => volumeValue; set => volumeValue = Mathf.Clamp01(value); }
        float volumeValue = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool playOnAwake { get; set; } = true;
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }

        float Now => AudioListenerClock.Now(ignoreListenerPause);
        float Length => clip != null ? clip.length : 0f;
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

        // Position in the clip in seconds (wraps when looping; 0 once the clip has ended or the source stopped).
        public float time
        {
            get
            {
                if (!playing) return startPosition;
                float e = Elapsed;
                if (Length <= 0f) return 0f;
                return loop ? e % Length : (e < Length ? e : 0f);
            }
            set
            {
                float v = Mathf.Clamp(value, 0f, Length);
                if (playing) { offset = v; startedAt = paused ? pausedAt : Now; }
                else startPosition = v;
            }
        }

        public void Play()
        {
            if (clip == null) return;
            if (!isActiveAndEnabled) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            playing = true; paused = false;
            offset = startPosition; startPosition = 0f;
            startedAt = Now;
        }
        public void Play(ulong delay) => Play();
        public void PlayDelayed(float delay)
        {
            Play();
            offset -= delay * Speed;
        }
        public void Stop() { playing = false; paused = false; offset = 0f; startPosition = 0f; oneShotUntil = float.MinValue; }
        public void Pause() { if (playing && !paused) { paused = true; pausedAt = Now; } }
        public void UnPause() { if (paused) { startedAt += Now - pausedAt; paused = false; } }
        public void PlayOneShot(AudioClip oneShot) => PlayOneShot(oneShot, 1f);
        public void PlayOneShot(AudioClip oneShot, float volumeScale)
        {
            if (oneShot == null || !isActiveAndEnabled) return;
            float until = Now + (Speed > 0f ? oneShot.length / Speed : 0f);
            if (until > oneShotUntil) oneShotUntil = until;
        }

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1f);
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            if (clip == null) return;
            var go = new GameObject("One shot audio");
            go.transform.position = position;
            var source = go.AddComponent<AudioSource>();
            source.clip = clip; source.volume = volume; source.spatialBlend = 1f;
            source.Play();
            Destroy(go, clip.length * Mathf.Max(Time.timeScale, 0.01f));
        }

        void OnEnable() { if (playOnAwake && clip != null) Play(); }
        void OnDisable() => Stop();
    }
}
