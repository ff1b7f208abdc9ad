/*
 * Holds the game's sound-effect clips and plays them through a single AudioSource on this object;
 * other code reaches it through the static Instance, which Awake sets.
 */
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>The game's sound effects, played on this object's AudioSource.</summary>
    public class SoundHandler : MonoBehaviour
    {
        public AudioClip tranDoor, gpIntroSound, gpPowerUpActivation, gpCoinCollected;
        public AudioClip bcNormal, bcMoney, bcCarSwitching, bcSuccessfulPurchase, bcInsufficientCoins;
        public AudioClip dbCollide, dbDailyBonusWin, dbRoll;
        public AudioClip goHighScore, goMissionComplete, goMissionBonus, goRotateText, goNoIncrease;
        public AudioClip rsReviveGear;

        static SoundHandler mInstance;
        public static SoundHandler Instance { get { return mInstance; } }

        AudioSource mSource;

        void Awake()
        {
            // The most recent Awake wins if more than one SoundHandler exists, and Instance stays
            // null until an Awake has run.
            mInstance = this;
            mSource = GetComponent<AudioSource>();
            // Adds an AudioSource when the object has none, so mSource is never null after Awake.
            if (mSource == null) mSource = gameObject.AddComponent<AudioSource>();
        }

        public void PlayAudio(AudioClip pClip, bool pPlay = true)
        {
            // PlayOneShot lets clips overlap on the one source. Passing pPlay false or a null clip
            // plays nothing.
            if (pPlay && pClip != null) mSource.PlayOneShot(pClip);
        }
    }
}
