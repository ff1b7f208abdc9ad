/*
 * Runs the daily-bonus reveal. Each frame the object casts a short ray to its right. When the ray
 * hits something on _layer, it hides that object, plays effects, adds the bonus to the coin total
 * and disables itself. A chain then follows: EnableScript moves the UI, CircleMove animates the
 * circle, and the circle's completion callback starts TextAnimation. That counts the coin text up,
 * then GotoNextScene and LoadMainMenu return to the main menu.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

namespace MonsterTruck
{
    public class DummyCarCollision : MonoBehaviour
    {
        public LayerMask _layer;
        public TextMesh _timeText;
        public TextMesh _bonusText;
        public GameObject _plateform;
        public GameObject _text;
        public GameObject _tap;
        public GameObject _circle;
        private RaycastHit mRayHit;
        private Transform mTPlayer;
        private SoundHandler shInstance;
        private float mfSHRatio;
        private FakeCarMovement instance;
        private int CurValue;
        // Use this for initialization

        void Start()
        {
            // Scale factor against a 768-pixel reference height. A 1536-pixel screen gives 2,
            // which doubles the UI movement offsets.
            mfSHRatio = Screen.height / 768.0f;
            shInstance = SoundHandler.Instance;
            mTPlayer = transform;
            instance = transform.parent.GetComponent<FakeCarMovement>();
        }

        // Update is called once per frame
        void Update()
        {
            // The ray is 1 unit long along +x.
            if (Physics.Raycast(mTPlayer.position, Vector3.right, out mRayHit, 1.0f, _layer))
            {
                shInstance.PlayAudio(shInstance.dbCollide, true);
                mRayHit.collider.gameObject.GetComponent<Renderer>().enabled = false;
                ParticleManager._Instance.DailyBonus(mRayHit.transform.position);
                int bonusAmount = DailyBonus.ReturnBonusAmount();
                // The old total is saved before the bonus is added, so the counter animates from
                // the old value to the new one.
                CurValue = DataHadler.TotalCoinCollected;
                _bonusText.text = "" + CurValue;
                DataHadler.TotalCoinCollected += bonusAmount;
                StartCoroutine(EnableScript());
                // Disabling the component stops Update, so the bonus is granted only once.
                // Coroutines started from it keep running while the GameObject stays active.
                enabled = false;
            }

        }
        IEnumerator EnableScript()
        {

            // The zero-second wait pushes the rest of the coroutine to a later frame.
            yield return new WaitForSeconds(0f);
            Animations.Move(_text, _text.transform.position, _text.transform.position + (new Vector3(0, 3 * mfSHRatio, 0)), 0.5f, 1, false, EaseEffect.linear);
            Animations.Move(_plateform, _plateform.transform.position, _plateform.transform.position + (new Vector3(0, -3 * mfSHRatio, 0)), 0.5f, 1, false, EaseEffect.linear);
            Animations.Move(_tap, _tap.transform.position, _tap.transform.position + (new Vector3(0, -3 * mfSHRatio, 0)), 0.5f, 1, false, EaseEffect.linear);
            CircleMove();


        }
        void CircleMove()
        {
            StartCoroutine(SoundPlay(1));
            // The win sound plays after 1 s. The completion callback TextAnimation continues the
            // chain.
            Animations.Move(_circle, _circle.transform.localPosition, new Vector3(0, 0, -0.1f), 0.5f, 1, true, EaseEffect.spring, 0, false, false, TextAnimation);
        }

        IEnumerator SoundPlay(float time)
        {
            yield return new WaitForSeconds(time);
            shInstance.PlayAudio(shInstance.dbDailyBonusWin, true);
        }
        void TextAnimation()
        {
            TickerSound.instance.PlayTickerSound(60, true);
            // Counts the text from CurValue up to the new total. GotoNextScene runs when the count
            // finishes.
            Animations.IntValueUpdater(_bonusText.gameObject, CurValue, DataHadler.TotalCoinCollected, 1, 0.5f, EaseEffect.linear, false, GotoNextScene);


        }
        void GotoNextScene()
        {
            TickerSound.instance.StopSound();
            shInstance.PlayAudio(shInstance.bcMoney, true);
            StartCoroutine(LoadMainMenu());
        }

        IEnumerator LoadMainMenu()
        {
            // The mission flag is set only when the status returns 1.
            if (Missions.MissionStaus(MissionData.Mission31) == 1)
            {
                MissionData.CollectDailyBonus = true;
            }
            yield return new WaitForSeconds(1f);
            BlinkAnimation.Instance.BlinkText("Main Menu");
            BlinkAnimation.Instance.SetPosition(0);
            BlinkAnimation.Instance.PlayAnimation(0.3f);
            Animations.CountDownTimer(_timeText.gameObject, DataHadler.Delay, true);
            DataHadler.EnableDailyBonus = "false";
            // The grandparent object must carry a DailyBonus component.
            transform.parent.parent.GetComponent<DailyBonus>()._ScreenHandler.LoadScreen("MainMenu", false, 0.0f);
        }

    }
}
