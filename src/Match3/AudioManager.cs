/*
 * Plays sound effects through a pool of AudioSource components added to this GameObject, and
 * background music through the AudioSource on the first child. Start fills the pool and finds the
 * music source, so PlayFX, PlayBgMusic and StopBgMusic need Start to have run first. PlayFX takes
 * an idle source from the pool, or adds a new one if every source is busy. It then sets the clip
 * and priority for the requested effect and plays it.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Match3
{
    public class AudioManager : GenericSingleton<AudioManager>
    {
        [SerializeField]
        private AudioClip[] _audioClips;

        /// <summary>
        /// Each value selects _audioClips by position, ButtonClick index 0 through Warning index 7,
        /// so the inspector array needs at least eight clips in this order.
        /// </summary>
        public enum EAudioFX
        {
            ButtonClick,
            ClockTick,
            Bomb,
            Swipe,
            ColorBuster,
            GemBreak,
            GlassShatter,
            Warning
        }

        private List<AudioSource> _fXAudioSources;
        private AudioSource _bgAudioSource;
        private int _noOfFXAudioSources = 10;       //Number of FXAudioSources to create at start

        void Start()
        {
            _bgAudioSource = transform.GetChild(0).GetComponent<AudioSource>();

            _fXAudioSources = new List<AudioSource>();
            for (int i = 0; i < _noOfFXAudioSources; i++)
            {
                // Each new source goes to the front of the list, so index 0 is always the one just
                // created.
                _fXAudioSources.Insert(0, gameObject.AddComponent<AudioSource>());
                // Pooled sources should play only when PlayFX calls Play.
                _fXAudioSources[0].playOnAwake = false;
            }
        }

        public void PlayFX(EAudioFX audioFX)
        {
        AudioSource fXAudioSource = GetFreeAudioSource();

        switch (audioFX)
        {
            case EAudioFX.ButtonClick:
                fXAudioSource.clip = _audioClips[0];
                fXAudioSource.priority = 128;
                break;
            case EAudioFX.ClockTick:
                fXAudioSource.clip = _audioClips[1];
                fXAudioSource.priority = 128;
                break;
            case EAudioFX.Bomb:
                fXAudioSource.clip = _audioClips[2];
                fXAudioSource.priority = 115;
                break;
            case EAudioFX.Swipe:
                fXAudioSource.clip = _audioClips[3];
                // In Unity a lower priority number is more important, so swipes are the least
                // likely to be cut when voices run short.
                fXAudioSource.priority = 1;
                break;
            case EAudioFX.ColorBuster:
                fXAudioSource.clip = _audioClips[4];
                fXAudioSource.priority = 128;
                break;
            case EAudioFX.GemBreak:
                fXAudioSource.clip = _audioClips[5];
                fXAudioSource.priority = 128;
                break;
            // GlassShatter and Warning keep whatever priority the reused source already had, which
            // may come from an earlier effect.
            case EAudioFX.GlassShatter:
                fXAudioSource.clip = _audioClips[6];
                break;
            case EAudioFX.Warning:
                fXAudioSource.clip = _audioClips[7];
                break;
            default:
                break;
        }
        fXAudioSource.Play();
    }

        public void PlayBgMusic()
        {
            _bgAudioSource.Play();
        }

        /// <summary>
        /// Stops background music
        /// </summary>
        public void StopBgMusic()
        {
            _bgAudioSource.Stop();
        }

        /// <summary>
        /// Scans the pool in order and returns the first source that is not playing. When all are
        /// busy, the new source joins the pool for good, so the pool only grows.
        /// </summary>
        private AudioSource GetFreeAudioSource()
        {
            foreach (AudioSource audioSource in _fXAudioSources)
            {
                if (!audioSource.isPlaying)
                {
                    return audioSource;
                }
            }

            //No free player available, create one
            AudioSource newAS = gameObject.AddComponent<AudioSource>();
            _fXAudioSources.Add(newAS);
            return newAS;
        }
    }
}
