/*
 * Runs the revive offer shown after a run ends: a nine-step countdown around three rings, after
 * which the game-over screen loads unless the player pays coins to continue. Start fills in the
 * labels and places the first countdown digit. Update then drives one ring rotation per tick. Each
 * tick is gated by isAnimate: StartAnimatiom sets it after one second, RingAnimation clears it,
 * and the right ring's completion callback sets it again. The static Count and the shared
 * DataHadler fields (ReviveCount, LastSelectedScreen, TotalCoinCollected) carry state into the
 * shop screen and back. Each exit path stops the rings before it loads the next screen.
 */
using System.Collections;
using UnityEngine;

namespace MonsterTruck
{
    public class ReviveScreenHandler : GUIItemsHandler
    {
        public GameObject _coinBtn;
        public TextMesh _coinCollected;
        public TextMesh _countDownText;
        public TextMesh _bestText;
        public TextMesh _coinRevive;
        public TextMesh _Msg;

        public Transform _topRing;
        public Transform _leftRing;
        public Transform _rightRing;
        void Awake()
        {
            DataHadler.SendToGAScreen("Revive");
        }
        /// <summary>
        /// Counts the ticks already elapsed. Because it is static, it outlives this screen. It is
        /// reset on game over, on a tap, on Escape and on a paid revive, but not when leaving for
        /// the shop, so the countdown resumes where it stopped.
        /// </summary>
        private static int Count = 0;

        private static Vector3 mVec3StartPoint = Vector3.zero;
        private Vector3 mVec3EndPoint;
        /// <summary>
        /// Holds one countdown position per ring, at z -0.8, indexed by Count % 3 in the order top,
        /// right, left.
        /// </summary>
        private Vector3[] mVec3TextPosition = new Vector3[3];

        private bool isAnimate = false;
        private bool loadGameOverScreen = false;
        /// <summary>
        /// Once set by a button or by Escape, any gear sound still pending in PlaySound is not
        /// played.
        /// </summary>
        private bool btnClecked = false;

        private SoundHandler shInstance;

        private void Start()
        {
            GameManager.Instance.SoundControle(0.5f);
            shInstance = SoundHandler.Instance;

            _bestText.text="BEST: "+(int)DataHadler.BestDistance+"m";

            // The message is shown only when this run fell short of the best. Both values are
            // truncated separately, so a best of 350.7 and a distance of 120.2 give "YOU ARE 230m
            // AWAY FROM YOUR BEST".
            if (ScoreHandler.Instance.DistanceTravel<DataHadler.BestDistance)
            {
                _Msg.text = "YOU ARE " + ((int)DataHadler.BestDistance - (int)ScoreHandler.Instance.DistanceTravel) + "m AWAY FROM YOUR BEST";
            }
            else
            {
                _Msg.text = string.Empty;
            }

            // Coming back from the shop leaves ReviveCount unchanged, because ShopHandler sets
            // LastSelectedScreen to ShopScreen on that path. The cost therefore does not rise just
            // from visiting the shop.
            if (DataHadler.LastSelectedScreen != PrevScreen.ShopScreen)
                DataHadler.ReviveCount++;

            Init();

            mVec3EndPoint.y = -1.3f * (Screen.height / 768.0f);

            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;

            // The cost grows linearly: ReviveCount 1 costs 500 and 3 costs 1500. BtnCoin checks
            // and deducts the same expression.
            _coinRevive.text = string.Empty + 500 * DataHadler.ReviveCount;

            mVec3TextPosition[0] = new Vector3(_topRing.transform.position.x, _topRing.transform.position.y, -0.8f);

            mVec3TextPosition[1] = new Vector3(_rightRing.transform.position.x, _rightRing.transform.position.y, -0.8f);

            mVec3TextPosition[2] = new Vector3(_leftRing.transform.position.x, _leftRing.transform.position.y, -0.8f);

            // A fresh screen has Count 0 and shows "9" at the top ring. Returning with Count 4
            // shows "5" at index 1, the right ring.
            _countDownText.transform.position = mVec3TextPosition[Count % 3];
            _countDownText.text = "" + (9 - Count);
            StartCoroutine(StartAnimatiom());

            Animations.Scale(_coinBtn, _coinBtn.transform.localScale, _coinBtn.transform.localScale - new Vector3(0.05f, 0.05f, 0), 0.4f, 1.3f, EaseEffect.easeInOutQuad, -1);

        }

        public override void OnSelectedEvent(GameObject item)
        {
            // Clicks are ignored until the screen's own entry animation has settled.
            if (meState == ObjectAnimationState.Settled)
            {
                switch (item.name)
                {
                    case "BtnTap":
                        btnClecked = true;
                        shInstance.PlayAudio(shInstance.bcNormal);
                        isAnimate = false;
                        StopAniamtion();
                        Count = 0;
                        DataHadler.LastSelectedScreen = PrevScreen.Revive;
                        BlinkAnimation.Instance.BlinkText("GameOver");
                        BlinkAnimation.Instance.PlayAnimation(0.3f);
                        _ScreenHandler.LoadScreen("GameOver");
                        break;

                    // Count is kept here, so after the shop the countdown continues from the same
                    // digit.
                    case "BtnAdd":
                        btnClecked = true;
                        shInstance.PlayAudio(shInstance.bcNormal);
                        isAnimate = false;
                        StopAniamtion();

                        DataHadler.LastSelectedScreen = PrevScreen.Revive;
                        _ScreenHandler.LoadScreen("ShopScreen");
                        break;

                    case "BtnCoin":
                        btnClecked = true;
                        isAnimate = false;
                        StopAniamtion();
                        // The coins must cover 500 × ReviveCount. Otherwise the player is sent to
                        // the shop with Count untouched.
                        if (DataHadler.TotalCoinCollected >= 500 * DataHadler.ReviveCount)
                        {
                            DataHadler.SendToGA("Fuel Recharge", DataHadler.ReviveCount + "", "", "" + 500 * DataHadler.ReviveCount);
                            shInstance.PlayAudio(shInstance.bcSuccessfulPurchase);
                            Count = 0;
                            MissionData.ReviveCountValue += 1;
                            MissionData.ReviveCountValue3Total += 1;
                            DataHadler.TotalCoinCollected -= 500 * DataHadler.ReviveCount;
                            _coinCollected.text = string.Empty + DataHadler.TotalCoinCollected;
                            BlinkAnimation.Instance.PlayAnimation(0.3f);
                            // Count was reset above, so a later revive screen restarts from 9.
                            // Revive then rebuilds the run.
                            StartCoroutine(Revive());
                        }
                        else
                        {
                            shInstance.PlayAudio(shInstance.bcInsufficientCoins);
                            DataHadler.LastSelectedScreen = PrevScreen.Revive;
                            BlinkAnimation.Instance.BlinkText("Shop");
                            BlinkAnimation.Instance.PlayAnimation(0.3f);
                            _ScreenHandler.LoadScreen("ShopScreen");
                        }
                        break;
                }
            }
        }

        void Update()
        {
            // Escape only works after OnEntryAnimationComplete has set the flag. The flag is
            // cleared first, so a second press cannot run this path again.
            if (Input.GetKeyDown(KeyCode.Escape) && DataHadler.AnimationSettled)
            {
                DataHadler.AnimationSettled = false;
                btnClecked = true;
                shInstance.PlayAudio(shInstance.bcNormal);
                isAnimate = false;
                StopAniamtion();
                Count = 0;
                DataHadler.LastSelectedScreen = PrevScreen.Revive;
                BlinkAnimation.Instance.BlinkText("GameOver");
                BlinkAnimation.Instance.PlayAnimation(0.3f);
                _ScreenHandler.LoadScreen("GameOver");
            }


            // RingAnimation clears isAnimate at once, so Update starts at most one rotation until
            // DisplayCountDOwn re-arms it.
            if (isAnimate)
            {
                // After nine rotations Count is 9 and the digit shown is "0". The next armed frame
                // ends the offer.
                if (Count < 9)
                    RingAnimation();
                else
                {
                    DataHadler.LastSelectedScreen = PrevScreen.Revive;
                    DisableAllBtn();
                    LoadGameOverScreen();
                    isAnimate = false;
                    Count = 0;
                }
            }
        }

        void LoadGameOverScreen()
        {
            BlinkAnimation.Instance.BlinkText("GameOver");
            BlinkAnimation.Instance.PlayAnimation(0.3f);
            _ScreenHandler.LoadScreen("GameOver");
        }

        /// <summary>
        /// Waits 0.25 s after the purchase feedback, then restores path, health, fuel and car in
        /// order. It sets LastSelectedScreen to GamePlay before loading the gameplay GUI.
        /// </summary>
        IEnumerator Revive()
        {
            yield return new WaitForSeconds(0.25f);

            PathHandlerNew.Instance.RevivePath();

            CarDamageHandler.Instance.ResetCarHealth();

            FuelHandler.Instance.ResetFuel();

            CarController.Inctance.ReviveCar();

            DataHadler.LastSelectedScreen = PrevScreen.GamePlay;

            _ScreenHandler.LoadScreen("GamePlayGUIScreen", true, 0f);
        }

        IEnumerator StartAnimatiom()
        {
            yield return new WaitForSeconds(1.0f);
            isAnimate = true;
        }

        /// <summary>
        /// Count is incremented before the rotations start, so the callback already sees the new
        /// value. The gear sound is delayed 0.5 s and skipped if a button is pressed first.
        /// </summary>
        void RingAnimation()
        {
            StartCoroutine(PlaySound(0.5f));

            isAnimate = false;
            Count++;

            Animations.Rotate(_topRing.gameObject, _topRing.eulerAngles, _topRing.eulerAngles + new Vector3(0.0f, 0.0f, -45.0f), 0.4f, 0.5f, EaseEffect.easeOutBack);
            Animations.Rotate(_leftRing.gameObject, _leftRing.eulerAngles, _leftRing.eulerAngles + new Vector3(0.0f, 0.0f, 45.0f), 0.4f, 0.5f, EaseEffect.easeOutBack);
            // Only the right ring carries the DisplayCountDOwn callback, so its completion alone
            // advances the display and re-arms the next tick.
            Animations.Rotate(_rightRing.gameObject, _rightRing.eulerAngles, _rightRing.eulerAngles + new Vector3(0.0f, 0.0f, 45.0f), 0.4f, 0.5f, EaseEffect.easeOutBack, 0, false, false, DisplayCountDOwn);
        }

        void DisplayCountDOwn()
        {
            // Count was already raised in RingAnimation, so the digit moves to the next ring in
            // the top, right, left cycle.
            _countDownText.transform.position = mVec3TextPosition[Count % 3];

            _countDownText.text = "" + (9 - Count);

            isAnimate = true;
        }

        void StopAniamtion()
        {
            Animations.StopAnimation(_topRing.gameObject);

            Animations.StopAnimation(_leftRing.gameObject);

            Animations.StopAnimation(_rightRing.gameObject);
        }

        IEnumerator PlaySound(float time = 0.5f)
        {
            yield return new WaitForSeconds(time);

            if (!btnClecked)
                shInstance.PlayAudio(shInstance.rsReviveGear);
        }

        /// <summary>
        /// Raising the shared flag here is what enables Escape in Update.
        /// </summary>
        public override void OnEntryAnimationComplete()
        {
            DataHadler.AnimationSettled = true;
        }
    }
}
