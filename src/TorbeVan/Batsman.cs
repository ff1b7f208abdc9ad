using System;
using UnityEngine;

namespace TorbeVan
{
    public class Batsman : MonoBehaviour
    {
        public AudioClip[] shoutClip;
        public GameObject particleEffect_fireInTheHole, curseWords;

        private AudioSource audioSource;

        /// <summary>
        /// Needs an AudioSource on the same GameObject for playShoutAudio.
        /// </summary>
        private void Awake()
        {
            audioSource = GetComponent<AudioSource>();
        }

        /// <summary>
        /// Clears words and particles each time the batsman is enabled, so none linger from an
        /// earlier hit.
        /// </summary>
        private void OnEnable()
        {
            disableCurseWords();
            setParticleEffectState(false);
        }

        /// <summary>Function call to play shout audio.</summary>
        private void playShoutAudio()
        {
            // The int Range excludes its upper bound, so the index stays inside the array;
            // shoutClip must hold at least one clip.
            audioSource.clip = shoutClip[UnityEngine.Random.Range(0, shoutClip.Length)];
            audioSource.Play();
        }

        /// <summary>Function to spit curses on the screen by a gameobject.</summary>
        private void spitCurseWords()
        {
            curseWords.SetActive(true);
        }

        /// <summary>Function to remove the words on the screen.</summary>
        private void disableCurseWords()
        {
            curseWords.SetActive(false);
        }

        /// <summary>Function to set particle effects state.</summary>
        /// <param name="state">State of the particle effect.</param>
        private void setParticleEffectState(bool state)
        {
            particleEffect_fireInTheHole.SetActive(state);
        }

        /// <summary>Trigger event when a collider enters the trigger collider of this object.</summary>
        /// <param name = "other" > The other collider involved in the trigger collision.</param>
        private void OnTriggerEnter(Collider other)
        {
            // A hit before the throw, or after the ball reaches the stumps, brings no reaction.
            if (other.tag == "Ball" && GameController.Instance.isBallInAirAfterThrowButDidNotHitStumpsYet)
            {
                playShoutAudio();
                spitCurseWords();
                setParticleEffectState(true);
            }
        }

        /// <summary>All clean-up logic when game is restarted.</summary>
        public void Reset()
        {
            disableCurseWords();
            setParticleEffectState(false);
        }
    }
}
