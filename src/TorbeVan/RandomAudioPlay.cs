/*
 * Plays one randomly chosen clip on this GameObject's AudioSource. It picks from the fire-mode
 * list when asked and that list has clips, otherwise from the normal list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TorbeVan
{
    public class RandomAudioPlay : MonoBehaviour
    {
        AudioSource audioSource;

        [SerializeField]
        List<AudioClip> audioClips;

        [SerializeField]
        List<AudioClip> audioClips_fireMode;

        public void Play(bool shouldPlayFireModeClip)
        {
            if (!audioSource)
            {
                audioSource = GetComponent<AudioSource>();
            }

            // Integer Random.Range excludes its upper bound, so every clip can be picked;
            // audioClips must not be empty.
            AudioClip clipToPlay = audioClips[Random.Range(0, audioClips.Count)];


            if ((shouldPlayFireModeClip == true) && audioClips_fireMode.Count > 0)
            {
                clipToPlay = audioClips_fireMode[Random.Range(0, audioClips_fireMode.Count)];
            }
          

            audioSource.clip = clipToPlay;
            audioSource.Play();
        }
    }
}
