using System.Collections.Generic;
using UnityEngine;

namespace TorbeVan
{
    public class CommentaryController : MonoBehaviour
    {
        [SerializeField] private AudioSource audioSource;

        //list of clips for start of game/new round (that sort of section)
        [SerializeField] private List<AudioClip> startCommentary;
        //list of clips for when a player misses a hit
        [SerializeField] private List<AudioClip> missCommentary;
        //list of clips for when a player scores a blob out
        [SerializeField] private List<AudioClip> outCommentary;
        //list of clips for when the player reaches the crease line.
        [SerializeField] private List<AudioClip> creaseReachCommentary;
        //list of clips for when the game ends
        [SerializeField] private List<AudioClip> gameOverCommentary;

        #region play methods
        public void PlayStartCommentary()
        {
            //if something is playing, stop it and play our new commentary. this should avoid overlapping clips.
            if (audioSource.isPlaying)
            {
                // Stop only halts clips started through this audioSource, so a new line never
                // talks over the previous one.
                audioSource.Stop();
            }
            // Each play method picks uniformly from its own list, so a list with one clip always
            // repeats that clip.
            audioSource.PlayOneShot(startCommentary[GetRandomIndex(startCommentary.Count)]);
        }
        public void PlayMissCommentary()
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            audioSource.PlayOneShot(missCommentary[GetRandomIndex(missCommentary.Count)]);
        }
        public void PlayOutCommentary()
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            audioSource.PlayOneShot(outCommentary[GetRandomIndex(outCommentary.Count)]);
        }
        public void PlayCreaseReachCommentary()
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            audioSource.PlayOneShot(creaseReachCommentary[GetRandomIndex(creaseReachCommentary.Count)]);
        }
        public void PlayGameOverCommentary()
        {
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }
            audioSource.PlayOneShot(gameOverCommentary[GetRandomIndex(gameOverCommentary.Count)]);
        }
        //use this to keep things more organised
        private int GetRandomIndex(int maxIndex)
        {
            // The int overload of Random.Range excludes the maximum, so a count of 3 gives 0, 1 or
            // 2; an empty list gives 0 and indexing it throws.
            return Random.Range(0, maxIndex);
        }
        #endregion
    }
}
