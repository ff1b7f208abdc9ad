/*
 * Keeps one audio manager alive across scenes: the first instance survives scene loads and any
 * later duplicate destroys itself in Awake. Music plays on one AudioSource and effects on another;
 * the music on/off choice is stored in PlayerPrefs under "saved_Music". Pausing mutes both
 * sources, playing unmutes both, and every effect call is skipped while the effects source is
 * muted. playNextMusic steps through the clip list and wraps around.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DradaRen
{
    public class AudioGlobal : MonoBehaviour
    {
        public static AudioGlobal Instance;

        public List<AudioClip> arr_bgAudioClip;

        public AudioClip buttonAudioClip;
        public AudioClip jumpAudioClip;
        public AudioClip flipAudioClip;
        public AudioClip deathAudioClip;
        public AudioClip starCollectionAudioClip;
        public AudioClip speedBoostOnAudioClip;
        public AudioClip shieldCollectionAudioClip;
        public AudioClip shieldBreakAudioClip;


        int currentMusicNumber;
        public AudioSource audioComponent_Bg;
        public AudioSource audioComponent_Fx;

        private void Awake()
        {
            if (Instance != null)
            {
                // DestroyImmediate removes the duplicate from a reloaded scene at once, so the
                // original keeps its sources and playback.
                DestroyImmediate(this.gameObject);
            }
            else
            {
                DontDestroyOnLoad(this.gameObject);
                Instance = this;
            }
        }

        // Use this for initialization
        void Start()
        {
            currentMusicNumber = 0;
            // Default 1 means music is on for a new player; any other stored value pauses the
            // music at start, while the mute flags are left as they are.
            int saveMusicPref = PlayerPrefs.GetInt("saved_Music", 1);
            if (saveMusicPref != 1)
            {
                audioComponent_Bg.Pause();
            }
        }


        public void playMusic()
        {
            // When music is already playing nothing changes, including the stored preference.
            if (audioComponent_Bg.isPlaying)
            {
                return;
            }
            PlayerPrefs.SetInt("saved_Music", 1);
            audioComponent_Bg.Play();
            audioComponent_Bg.mute = false;
            audioComponent_Fx.mute = false;
        }
        public void pauseMusic()
        {
            PlayerPrefs.SetInt("saved_Music", 0);
            audioComponent_Bg.Pause();
            audioComponent_Bg.mute = true;
            audioComponent_Fx.mute = true;
        }
        /// <summary>
        /// Wraps to the first clip: with 3 clips, index 2 goes to 3, which is reset to 0.
        /// </summary>
        public void playNextMusic()
        {
            currentMusicNumber++;

            if (currentMusicNumber >= arr_bgAudioClip.Count)
            {
                currentMusicNumber = 0;
            }

            audioComponent_Bg.clip = arr_bgAudioClip[currentMusicNumber];
            audioComponent_Bg.Play();
        }


        /// <summary>
        /// The effects mute flag serves as the sound on/off switch; PlayOneShot lets effects
        /// overlap on one source.
        /// </summary>
        void playFx(AudioClip audioClip)
        {
            if (audioComponent_Fx.mute == true)
            {
                return;
            }
            audioComponent_Fx.PlayOneShot(audioClip);
        }

        public void playBtnSound()
        {
            playFx(buttonAudioClip);
        }

        public void playPlayerJumpSound()
        {
            playFx(jumpAudioClip);
        }

        public void playFlipSound()
        {
            playFx(flipAudioClip);
        }

        public void playPlayerDeathSound()
        {
            playFx(deathAudioClip);
        }

        public void playStarCollectionSound()
        {
            playFx(starCollectionAudioClip);
        }

        public void playShieldCollectionSound()
        {
            playFx(shieldCollectionAudioClip);
        }

        public void playShieldBreakSound()
        {
            playFx(shieldBreakAudioClip);
        }
    }//class
}//namespace
