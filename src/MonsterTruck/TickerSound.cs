/*
 * Plays a ticking clip repeatedly at a rate set by a number, capped at 60 ticks per second, until
 * StopSound cancels it; instance is set in Start.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class TickerSound : MonoBehaviour
    {
        public static TickerSound instance = null;
        SoundHandler shInstance;
        private void Start()
        {
            instance = this;
        }

        public void PlayTickerSound(int no, bool playSound = true)
        {
            shInstance = SoundHandler.Instance;
            if (no != 0)
            {
                if (no > 60)
                    no = 60;

                // e.g. no 20 gives a tick every 0.05 s; no 0 starts nothing.
                float time = 1f / no;

                if (playSound)
                {
                    // Invoked by method name, so renaming PlayTicker breaks it; StopSound's
                    // CancelInvoke stops every pending invoke on this component.
                    InvokeRepeating("PlayTicker", 0, time);
                }
            }
        }

        void PlayTicker()
        {
            shInstance.PlayAudio(shInstance.goNoIncrease, true);
        }

        public void StopSound()
        {
            CancelInvoke();
        }
    }
}
