/*
 * Collects the AudioSource components on four serialized transforms and maps them to sound slots
 * by their component order, then plays a slot on request. Start must have filled the slots before
 * Play can work. Play routes each FS_SFX value to its source, picks a random idle chop sound
 * through a coroutine, and plays the first idle bomb-spawn source. Exceptions raised inside Play's
 * switch are caught and dropped, so a missing source makes the call silent.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Support.Extensions;

/// <summary>
/// Manages the distribution of the audio sources from different game objects which houses them accordingly.
/// </summary>
namespace FruitSalad.Managers
{
    public class FS_AudioManager : Tortevex_GenericSingleton<FS_AudioManager>
    {
        private AudioSource _bgMusicAudioSource;
        private AudioSource _bombExplosionAudioSource;
        private AudioSource _bombHitAudioSource;
        [SerializeField] private Transform _bombSFX;
        /// <summary>
        /// Several bomb-spawn sources let overlapping spawns each find an idle one.
        /// </summary>
        private List<AudioSource> _bombSpawnAudioSource;
        private AudioSource[] _clickAudioSource;

        private AudioSource[] _clockTickAudioSource;


        private List<AudioSource> _fruitChopAudioSources;
        private AudioSource _fruitMissedAudioSource;
        [SerializeField] private Transform _fruitSFX;
        private AudioSource _fruitSpawnAudioSource;
        [SerializeField] private Transform _knifeAndPowerUpSFX;
        private AudioSource _knifeChangeAudioSource;

        private AudioSource _knifeShootAudioSource;

        private AudioSource _powerUpHitAudioSource;
        [SerializeField] private Transform _uiSFX;

        private void Start()
        {
            GetAudioSources();
        }

        private void GetAudioSources()
        {
            AudioSource[] audio;

            //UI
            audio = _uiSFX.GetComponents<AudioSource>();
            // The UI object needs at least five sources: indices 0 and 1 are clicks, 2 and 3 clock
            // ticks, 4 the background music.
            _clickAudioSource = new AudioSource[2];
            _clockTickAudioSource = new AudioSource[2];
            _clickAudioSource[0] = audio[0];
            _clickAudioSource[1] = audio[1];
            _clockTickAudioSource[0] = audio[2];
            _clockTickAudioSource[1] = audio[3];
            _bgMusicAudioSource = audio[4];


            //Fruit
            audio = _fruitSFX.GetComponents<AudioSource>();
            _fruitChopAudioSources = new List<AudioSource>();

            // Index 0 is the spawn sound, 1 to 6 the six chop variants, 7 the missed sound;
            // sources past 7 are ignored, and fewer than eight leave the later slots null.
            for (var i = 0; i < audio.Length; i++)
            {
                if (i == 0)
                    _fruitSpawnAudioSource = audio[i];
                else if (i > 0 && i < 7)
                    _fruitChopAudioSources.Add(audio[i]);
                else if (i == 7)
                    _fruitMissedAudioSource = audio[i];
            }


            //Bomb
            audio = _bombSFX.GetComponents<AudioSource>();
            _bombSpawnAudioSource = new List<AudioSource>();

            // Indices 0 to 5 are bomb-spawn voices, 6 the hit, 7 the explosion; extra sources are
            // ignored.
            for (var i = 0; i < audio.Length; i++)
            {
                if (i < 6)
                    _bombSpawnAudioSource.Add(audio[i]);
                else if (i == 6)
                    _bombHitAudioSource = audio[i];
                else if (i == 7)
                    _bombExplosionAudioSource = audio[i];
            }


            //Knives
            audio = _knifeAndPowerUpSFX.GetComponents<AudioSource>();
            // The knife object's sources must be in the order knife change, power-up hit, knife
            // shoot.
            _knifeChangeAudioSource = audio[0];
            _powerUpHitAudioSource = audio[1];
            _knifeShootAudioSource = audio[2];
        }

        public void Play(FS_SFX audio)
        {
            // Covers errors such as a slot still null when Play runs before Start; they are
            // discarded without logging.
            try
            {
                switch (audio)
                {
                    case FS_SFX.BgMusic1:
                        _bgMusicAudioSource.Play();
                        break;
                    case FS_SFX.Click1:
                        _clickAudioSource[0].Play();
                        break;
                    case FS_SFX.Click2:
                        _clickAudioSource[1].Play();
                        break;
                    case FS_SFX.ClockTick1:
                        _clockTickAudioSource[0].Play();
                        break;
                    case FS_SFX.ClockTick2:
                        _clockTickAudioSource[1].Play();
                        break;
                    case FS_SFX.FruitSpawn:
                        _fruitSpawnAudioSource.Play();
                        break;
                    case FS_SFX.FruitChop:
                        // Runs as a coroutine, so the chop may start a few frames late when the
                        // randomly picked sources are busy.
                        PlayRandom(_fruitChopAudioSources);
                        break;
                    case FS_SFX.FruitMissed:
                        _fruitMissedAudioSource.Play();
                        break;
                    case FS_SFX.BombSpawn:
                        // Overload resolution sends this to Play(List<AudioSource>), not back into
                        // this method.
                        Play(_bombSpawnAudioSource);
                        break;
                    case FS_SFX.BombHit:
                        _bombHitAudioSource.Play();
                        break;
                    case FS_SFX.BombExplode:
                        _bombExplosionAudioSource.Play();
                        break;
                    case FS_SFX.KnifeShoot:
                        _knifeShootAudioSource.Play();
                        break;
                    case FS_SFX.KnifeChange:
                        _knifeChangeAudioSource.Play();
                        break;
                    case FS_SFX.PowerUpHit:
                        _powerUpHitAudioSource.Play();
                        break;
                }
            }
            catch (System.Exception exception)
            {
            }
        }

        public void StopBgMusic()
        {
            _bgMusicAudioSource.Stop();
        }

        private void PlayRandom(List<AudioSource> audioSources)
        {
            StartCoroutine(PlayRandomCoroutine(audioSources));
        }

        /// <summary>
        /// Keeps drawing random indices, waiting 0.01 seconds after each busy pick, until it finds
        /// an idle source; the int overload of Random.Range excludes the upper bound, so every
        /// index in the list can be drawn. If all sources stay busy it keeps retrying.
        /// </summary>
        private IEnumerator PlayRandomCoroutine(List<AudioSource> audioSources)
        {
            AudioSource audioSource;

            do
            {
                var randomIndex = Random.Range(0, audioSources.Count);
                audioSource = audioSources[randomIndex];

                if (audioSource.isPlaying) yield return new WaitForSeconds(0.01f);
            } while (audioSource.isPlaying);


            audioSource.Play();
        }

        /// <summary>
        /// Scans in list order and plays only the first idle source; when every source is busy,
        /// nothing plays.
        /// </summary>
        private void Play(List<AudioSource> audioSources)
        {
            for (var i = 0; i < audioSources.Count; i++)
                if (!audioSources[i].isPlaying)
                {
                    audioSources[i].Play();
                    break;
                }
        }
    }
}
