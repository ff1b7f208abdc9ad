/*
 * Plays the game's sound effects through static methods, so callers need no reference to the
 * component. Start stores the component for running coroutines and pulls AudioSources off three
 * child transforms, giving each a role by its position in the GetComponents result. Play maps an
 * FC_SFX value to one source or to a pool: fruit chops pick a random idle source through a
 * coroutine, and bomb spawns take the first idle one. Calls made before Start has run reach null
 * fields, and the swallowed exception means they play nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Host for coroutines started from static code; it is set in Start, so PlayRandom has nothing
    /// to run on before then.
    /// </summary>
    private static MonoBehaviour _monoBehaviour;

    [SerializeField]
    private Transform _uiSFX;
    private static AudioSource _bgMusicAudioSource;
    private static AudioSource[] _clickAudioSource;
    private static AudioSource[] _clockTickAudioSource;

    [SerializeField]
    private Transform _fruitSFX;
    private static AudioSource _fruitSpawnAudioSource;
    private static List<AudioSource> _fruitChopAudioSources;
    private static AudioSource _fruitMissedAudioSource;

    [SerializeField]
    private Transform _bombSFX;
    private static List<AudioSource> _bombSpawnAudioSource;
    private static AudioSource _bombHitAudioSource;
    private static AudioSource _bombExplosionAudioSource;

    private void Start()
    {
        _monoBehaviour = this;
        GetAudioSources();
    }

    /// <summary>
    /// Roles follow the order GetComponents returns. UI needs at least five sources: 0–1 clicks,
    /// 2–3 clock ticks, 4 background music. Fruit uses 0 for spawn, 1–6 for the six chop sources
    /// and 7 for missed. Bomb uses 0–5 as the spawn pool, 6 for hit and 7 for explosion. Sources
    /// past index 7 are ignored, and absent indices leave their fields null.
    /// </summary>
    private void GetAudioSources()
    {
        // UI
        var uiAudioSources = _uiSFX.GetComponents<AudioSource>();
        _clickAudioSource = new AudioSource[2];
        _clockTickAudioSource = new AudioSource[2];
        _clickAudioSource[0] = uiAudioSources[0];
        _clickAudioSource[1] = uiAudioSources[1];
        _clockTickAudioSource[0] = uiAudioSources[2];
        _clockTickAudioSource[1] = uiAudioSources[3];
        _bgMusicAudioSource = uiAudioSources[4];

        // Fruit
        var fruitAudioSources = _fruitSFX.GetComponents<AudioSource>();
        _fruitChopAudioSources = new List<AudioSource>();
        for (int i = 0; i < fruitAudioSources.Length; i++)
        {
            if (i == 0)
                _fruitSpawnAudioSource = fruitAudioSources[i];
            else if (i > 0 && i < 7)
                _fruitChopAudioSources.Add(fruitAudioSources[i]);
            else if (i == 7)
                _fruitMissedAudioSource = fruitAudioSources[i];
        }

        // Bomb
        var bombAudioSources = _bombSFX.GetComponents<AudioSource>();
        _bombSpawnAudioSource = new List<AudioSource>();
        for (int i = 0; i < bombAudioSources.Length; i++)
        {
            if (i < 6)
                _bombSpawnAudioSource.Add(bombAudioSources[i]);
            else if (i == 6)
                _bombHitAudioSource = bombAudioSources[i];
            else if (i == 7)
                _bombExplosionAudioSource = bombAudioSources[i];
        }
    }

    public static void Play(FC_SFX audio)
    {
        // Any exception thrown inside the switch, such as from a null source, is swallowed, so a
        // sound call never stops the caller.
        try
        {
            switch (audio)
            {
                // UI
                case FC_SFX.BgMusic1:
                    _bgMusicAudioSource.Play();
                    break;
                case FC_SFX.Click1:
                    _clickAudioSource[0].Play();
                    break;
                case FC_SFX.Click2:
                    _clickAudioSource[1].Play();
                    break;
                case FC_SFX.ClockTick1:
                    _clockTickAudioSource[0].Play();
                    break;
                case FC_SFX.ClockTick2:
                    _clockTickAudioSource[1].Play();
                    break;

                // Fruit
                case FC_SFX.FruitSpawn:
                    _fruitSpawnAudioSource.Play();
                    break;
                case FC_SFX.FruitChop:
                    PlayRandom(_fruitChopAudioSources);
                    break;
                case FC_SFX.FruitMissed:
                    _fruitMissedAudioSource.Play();
                    break;

                // Bomb
                case FC_SFX.BombSpawn:
                    // Resolves to the List overload below, not a recursive call to this method.
                    Play(_bombSpawnAudioSource);
                    break;
                case FC_SFX.BombHit:
                    _bombHitAudioSource.Play();
                    break;
                case FC_SFX.BombExplode:
                    _bombExplosionAudioSource.Play();
                    break;
            }
        }
        catch { }
    }

    public static void StopBgMusic()
    {
        _bgMusicAudioSource.Stop();
    }

    private static void PlayRandom(List<AudioSource> audioSources)
    {
        // If the first random pick is idle, it plays during this call. Otherwise playback waits
        // inside the coroutine.
        _monoBehaviour.StartCoroutine(PlayRandomCoroutine(audioSources));
    }
    private static IEnumerator PlayRandomCoroutine(List<AudioSource> audioSources)
    {
        AudioSource audioSource;
        do
        {
            // Integer Random.Range excludes the maximum, so with six chop sources the index is 0
            // to 5.
            var randomIndex = Random.Range(0, audioSources.Count);
            audioSource = audioSources[randomIndex];
            // A busy pick waits 0.01 seconds, and the loop condition then re-reads that same
            // source. It plays if it finished meanwhile; otherwise a new pick is made. With every
            // source busy, this keeps polling until one frees up.
            if (audioSource.isPlaying)
                yield return new WaitForSeconds(0.01f);
        } while (audioSource.isPlaying);
        audioSource.Play();
    }

    /// <summary>
    /// Plays the first source in list order that is not already playing. When all are busy, nothing
    /// plays, so no more bomb spawn sounds overlap than the pool holds.
    /// </summary>
    private static void Play(List<AudioSource> audioSources)
    {
        for (int i = 0; i < audioSources.Count; i++)
        {
            if (audioSources[i].isPlaying)
                continue;

            audioSources[i].Play();
            break;
        }
    }
}
