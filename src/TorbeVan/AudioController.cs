/*
 * Plays the game's sounds through serialized AudioSources and RandomAudioPlay components, and
 * passes commentary requests on to a CommentaryController. Each method is a thin call onto one
 * source. The fire-mode source has its clip swapped before each play, and the crowd source gets a
 * random cheer clip each time.
 */
using UnityEngine;

namespace TorbeVan
{
    public class AudioController : MonoBehaviour
    {
        [SerializeField]
        private AudioSource canvasController, crowd, textPop, shopPurchase;
        [SerializeField]
        private RandomAudioPlay stumps;
        [SerializeField]
        private RandomAudioPlay ball;
        [SerializeField]
        private CommentaryController commController;
        public AudioClip[] crowdCheers;
        public AudioClip audioclip_fireModeActivated;
        public AudioClip audioclip_superFireModeActivated;
        public AudioSource audioSource_FireMode;
        public AudioClip audioclip_objectiveCompleted;

        public void PlayButtonClick()
        {
            // The AudioSource field named canvasController plays its assigned clip for button
            // clicks. PlayFx reuses the same source with PlayOneShot, so one-shot clips can
            // overlap.
            canvasController.Play();
        }

        public void PlayFx(AudioClip clip)
        {
            canvasController.PlayOneShot(clip);
        }
        public void PlayFireModeOnAudioFx(AudioClip clip)
        {
            audioSource_FireMode.clip = clip;
            audioSource_FireMode.Play();
        }

        public void PlayBallThrow(bool shouldPlayFireModeClip)
        {
            ball.Play(shouldPlayFireModeClip);
        }

        public void PlayStumpsHit()
        {
            // A stumps hit always adds a crowd cheer after the stump sound. It passes false for
            // the flag that PlayBallThrow forwards as shouldPlayFireModeClip.
            stumps.Play(false);
            PlayCrowdCheer();
        }

        public void PlayCrowdCheer()
        {
            // The int overload of Random.Range excludes the upper bound, so any index from 0 to
            // Length-1 can be picked. An empty crowdCheers array throws here.
            crowd.clip = crowdCheers[Random.Range(0, crowdCheers.Length)];
            crowd.Play();
        }

        public void PlayTextPop()
        {
            textPop.Play();
        }

        public void PlayStartComm()
        {
            commController.PlayStartCommentary();
        }

        public void PlayMissComm()
        {
            commController.PlayMissCommentary();
        }

        public void PlayOutComm()
        {
            commController.PlayOutCommentary();
        }

        public void PlayCreaseComm()
        {
            commController.PlayCreaseReachCommentary();
        }

        public void PlayShopPurchase()
        {
            shopPurchase.Play();
        }

        public void PlayGameOverComm()
        {
            commController.PlayGameOverCommentary();
        }
    }
}
