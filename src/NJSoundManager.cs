/*
 * Plays game sounds and keeps the sound and music button sprites in step with the flags held in
 * NJHelper. Other code reaches it through the static Instance set in Awake. PlaySFX chooses one of
 * four AudioSources by NJ_SFX value and plays nothing while sound effects are off.
 */
using UnityEngine;
using UnityEngine.UI;
using TORRORIX;

public class NJSoundManager : MonoBehaviour {
    public static NJSoundManager Instance;
    public Sprite sfx_on, sfx_off, music_on, music_off;
    public Button sfx_btn, music_btn;
    public AudioSource jump_source, celebration_source, death_source, coin_source, music_source;
    bool isMusicPaused;
    void Awake() {
        Instance = this;
    }
    /// <summary>
    /// Refreshes both sprites from the current flags and starts the music when it is on; it never
    /// stops the music.
    /// </summary>
    public void SetSoundState() {
        music_btn.image.sprite = NJHelper.musicOn ? music_on : music_off;
        sfx_btn.image.sprite = NJHelper.sfxOn ? sfx_on : sfx_off;
        if (NJHelper.musicOn) {
            music_source.Play();
        }
    }
    public void PlaySFX(NJ_SFX sfx) {
        if (NJHelper.sfxOn) {
            switch (sfx) {
                case NJ_SFX.JUMP:
                    jump_source.Play();
                    break;
                case NJ_SFX.COIN:
                    coin_source.Play();
                    break;
                case NJ_SFX.DEATH:
                    death_source.Play();
                    break;
                case NJ_SFX.CELEBRATION:
                    celebration_source.Play();
                    break;
            }
        }
    }
    public void ToggleSFX() {
        NJHelper.ToggleSFX();
        sfx_btn.image.sprite = NJHelper.sfxOn ? sfx_on : sfx_off;
    }
    /// <summary>
    /// Flips the flag, then uses isMusicPaused to choose between Play, which starts the track over,
    /// and UnPause. Nothing here sets isMusicPaused back to false, so once music has been turned
    /// off, every later turn-on resumes the track instead of restarting it.
    /// </summary>
    public void ToggleMusic() {
        NJHelper.ToggleMusic();
        music_btn.image.sprite = NJHelper.musicOn ? music_on : music_off;
        if (NJHelper.musicOn) {
            if (!isMusicPaused) {
                music_source.Play();
            } else {
                music_source.UnPause();
            }
        } else {
            isMusicPaused = true;
            music_source.Pause();
        }
    }
    /// <summary>
    /// The value is written straight to AudioSource.volume, whose range is 0 to 1.
    /// </summary>
    public void ChangeMusicVolume(float value) {
        music_source.volume = value;
    }
}
