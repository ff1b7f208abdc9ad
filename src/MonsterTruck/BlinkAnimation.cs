/*
 * Drives a two-panel transition overlay: a top and a bottom object slide in from above and below
 * to meet at the centre, both showing the same text, with a door sound. PlayAnimation closes the
 * panels and reopens them after a delay, and the bottom panel's reopening ends in Reset, which
 * hides the overlay. ExitAnimation closes the panels showing "Loading...", leaves them shut and
 * hands control to the caller's callback. The static Instance and the cached SoundHandler are both
 * set in Start, so they are unset until that has run.
 */
using UnityEngine;

namespace MonsterTruck
{
    public class BlinkAnimation : MonoBehaviour
    {

        public GameObject _top;
        public GameObject _bottom;
        public TextMesh _toptext;
        public TextMesh _bottomText;

        /// <summary>
        /// Cached from SoundHandler.Instance in Start; both animation methods play the door clip
        /// through it.
        /// </summary>
        SoundHandler shInstance;

        void Start()
        {
            shInstance = SoundHandler.Instance;
            mScrInstance = this;
        }

        public void BlinkText(string pText)
        {
            _toptext.text = pText;
            _bottomText.text = pText;
        }

        public void PlayAnimation(float delay = 0.3f)
        {
            gameObject.SetActive(true);

            // 3.84 * Screen.height / 768 reduces to Screen.height / 200, the orthographic size
            // ResizeCamera sets, e.g. 5.4 on a 1080-pixel screen; the panel eases down to y 0 in
            // 0.3 s and its callback starts the 0.2 s return after delay.
            Animations.Move(_top, new Vector3(0.0f, 3.84f * Screen.height / 768, _top.transform.localPosition.z), new Vector3(0.0f, 0.0f, _top.transform.localPosition.z), 0.3f, 0f, true, EaseEffect.easeInQuad, 0, false, false,
                () =>
                {
                    Animations.Move(_top, new Vector3(0.0f, 0.0f, _top.transform.localPosition.z), new Vector3(0.0f, 3.84f * Screen.height / 768, _top.transform.localPosition.z), 0.2f, delay, true, EaseEffect.linear, 0, false, false, null);
                });

            Animations.Move(_bottom, new Vector3(0.0f, -3.84f * Screen.height / 768, _bottom.transform.localPosition.z), new Vector3(0.0f, 0.0f, _bottom.transform.localPosition.z), 0.3f, 0f, true, EaseEffect.easeInQuad, 0, false, false,
                () =>
                {
                    // Only the bottom panel's return chains Reset, so the overlay is hidden once
                    // that move ends.
                    Animations.Move(_bottom, new Vector3(0.0f, 0.0f, _bottom.transform.localPosition.z), new Vector3(0.0f, -3.84f * Screen.height / 768, _bottom.transform.localPosition.z), 0.2f, delay, true, EaseEffect.linear, 0, false, false,Reset);
                });

            shInstance.PlayAudio(shInstance.tranDoor, true);
        }

        public void ExitAnimation(RTS.CallBack fun)
        {
            _toptext.text = "Loading...";
            _bottomText.text = "Loading...";
            gameObject.SetActive(true);

            Animations.Move(_top, new Vector3(0.0f, 3.84f * Screen.height / 768, _top.transform.localPosition.z), new Vector3(0.0f, 0.0f, _top.transform.localPosition.z), 0.3f, 0f, true, EaseEffect.easeInQuad, 0, false, false,
                null);

            Animations.Move(_bottom, new Vector3(0.0f, -3.84f * Screen.height / 768, _bottom.transform.localPosition.z), new Vector3(0.0f, 0.0f, _bottom.transform.localPosition.z), 0.3f, 0f, true, EaseEffect.easeInQuad, 0, false, false,
                fun);
            shInstance.PlayAudio(shInstance.tranDoor, true);
        }

        static BlinkAnimation mScrInstance = null;
        public static BlinkAnimation Instance
        {
            get
            {
                return mScrInstance;
            }
        }


        public void SetPosition(int val = 0)
        {
            transform.position = CirclePoint.DefaultPosition(14.5f, val);
            transform.eulerAngles = new Vector3(0f, CirclePoint.DefaultRotation(val), 0f);
        }

        void Reset()
        {
            // Undoes any placement made by SetPosition, then deactivates the overlay until
            // PlayAnimation or ExitAnimation activates it again.
            transform.eulerAngles = Vector3.zero;
            transform.position = new Vector3(0, 0, -9);
            gameObject.SetActive(false);
        }
    }
}
