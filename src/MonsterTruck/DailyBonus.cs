/*
 * Drives the daily bonus screen and its five-step reward ladder. On Awake a flag stored as the
 * string "true" or "false" (empty is treated as "false") picks one of two layouts: a countdown
 * message with a timer, or the prompt to pull the truck back. When the countdown ends,
 * OnTimeComplete sets the flag to "true" and switches to the prompt. The static ReturnBonusAmount
 * pays 150, 300, 600, 1500 and then 3000 coins according to a counter kept in PlayerPrefs, records
 * the claim time, and restarts the ladder after a long gap. Escape or the tap button goes back to
 * the main menu.
 */
using System;
using UnityEngine;

namespace MonsterTruck
{
    public class DailyBonus : GUIItemsHandler
    {
        public TextMesh _displayTopMsg;
        public TextMesh _diplayDownMsg;
        public GameObject _timeText;
        public GameObject _randomCreate;
        public GameObject _disableCrate;

        private SoundHandler shInstance;

        private void Awake()
        {
            DataHadler.SendToGAScreen("DailyBonus");
            
            // The flag is kept as a string, so an unset value is turned into "false", and the
            // check below then takes the countdown branch.
            if (DataHadler.EnableDailyBonus == string.Empty)
            {
                DataHadler.EnableDailyBonus = "false";
            }

            shInstance = SoundHandler.Instance;
            
            if (DataHadler.EnableDailyBonus == "false")
            {
                _displayTopMsg.text =  "NO CRATES TO BREAK";
                _diplayDownMsg.text = "COME BACK IN ";

                // OnTimeComplete is passed as the callback, so the layout changes to the pull
                // prompt when the timer on _timeText runs out.
                Animations.CountDownTimer(_timeText,DataHadler.Delay, false,OnTimeComplete);
            }
            else
            {
                _displayTopMsg.text = "PULL THE TRUCK BACK AND LEAVE";
                // Only y is changed, to -2.5, so the one-line prompt sits lower; x and z keep
                // their values.
                _displayTopMsg.transform.localPosition = new Vector3(_displayTopMsg.transform.localPosition.x, -2.5f, _displayTopMsg.transform.localPosition.z);
                _diplayDownMsg.text = string.Empty;

                _timeText.GetComponent<TextMesh>().text = string.Empty;
            }
        }

        void Start()
        {
            Init ();
            
            transform.position = CirclePoint.DefaultPosition(14.5f,0);
            transform.eulerAngles = new Vector3(0,CirclePoint.DefaultRotation(0),0);
        }

        void Update()
        {
            // The global flag is cleared as soon as the key is handled, so Escape presses in later
            // frames are ignored while the transition runs.
            if (Input.GetKeyDown(KeyCode.Escape) && DataHadler.AnimationSettled)
            {
                DataHadler.AnimationSettled = false;
                shInstance.PlayAudio (shInstance.bcNormal, true);
                BlinkAnimation.Instance.BlinkText("Main Menu");
                BlinkAnimation.Instance.SetPosition (0);
                BlinkAnimation.Instance.PlayAnimation (0.3f);
                _ScreenHandler.LoadScreen("MainMenu", false,0);
            }
        }

        /// <summary>
        /// Called when is selected event.
        /// </summary>
        /// <param name="item">Item.</param>
        public override void OnSelectedEvent(GameObject item)  
        {
            // Taps are ignored until this item's own state is Settled. Unlike the Escape path,
            // this does not check or clear DataHadler.AnimationSettled.
            if (meState == ObjectAnimationState.Settled)
            {
                switch(item.name)
                {
                    case "BtnTap":
                        shInstance.PlayAudio (shInstance.bcNormal, true);
                        BlinkAnimation.Instance.BlinkText("Main Menu");
                        BlinkAnimation.Instance.SetPosition (0);
                        BlinkAnimation.Instance.PlayAnimation (0.3f);
                        _ScreenHandler.LoadScreen("MainMenu", false,0);
                        break;
                }
            }
        }

        /// <summary>
        /// Raises the time complete event.
        /// </summary>
        void OnTimeComplete()
        {
            // FakeCarMovement.Update compares this flag with "true" on every frame, so the pull
            // gesture becomes active as soon as the timer ends.
            DataHadler.EnableDailyBonus = "true";
            _displayTopMsg.text = "PULL THE TRUCK BACK AND LEAVE";
            _displayTopMsg.transform.localPosition = new Vector3(_displayTopMsg.transform.localPosition.x, -2.5f, _displayTopMsg.transform.localPosition.z);
            _diplayDownMsg.text = string.Empty;

            _timeText.GetComponent<TextMesh>().text = string.Empty;
        }

        public static DateTime LastBonusCollectedTime
        {
            // This getter is only read when the count is above zero, and each case that raises the
            // count also stores this time. The setter writes DateTime's default string form, which
            // Parse reads back under the same culture.
            get { return DateTime.Parse(PlayerPrefs.GetString("LastBonusCollectedTime")); }
            set { PlayerPrefs.SetString("LastBonusCollectedTime",string.Empty + value); }
        }

        /// <summary>
        /// Bonus collection count to track the day no. of bonus claim by player.
        /// </summary>
        public static int BonusCollectedCount
        {
            get { return PlayerPrefs.GetInt("BonusCollectedCount"); }
            set { PlayerPrefs.SetInt("BonusCollectedCount",value); }
        }

        /// <summary>
        /// Checks for last bonu collected delay.
        /// </summary>
        private static void CheckForLastBonuCollectedDelay()
        {
            // A count of zero already means Day 1, so there is no streak to expire.
            if (BonusCollectedCount > 0)
            {
                double diffInSeconds = (DateTime.Now - LastBonusCollectedTime).TotalSeconds;

                // Example: if Delay were 24 hours, a claim made 48 hours or more after the last
                // one resets the count, while a claim made after 30 hours keeps the streak.
                if (diffInSeconds >= (DataHadler.Delay.TotalSeconds * 2) )
                {
                    BonusCollectedCount = 0;
                }
            }
        }

        /// <summary>
        /// Returns the bonus amount.
        /// </summary>
        /// <returns>The bonus amount.</returns>
        public static int ReturnBonusAmount()
        {
            // The reset check runs before the switch, so a lapsed streak pays the Day 1 amount of
            // 150.
            CheckForLastBonuCollectedDelay();
            int bonusValue = 0;

            NotificationHandler.Notification("Hey there, Your daily Bonus is ready to claim. Break the crate!!!!", 0, 0, 28);

            // A count outside 0 to 4 matches no case, so the method returns 0 and stores nothing.
            switch (BonusCollectedCount)
            {
                case 0:
                    bonusValue = 150;
                    DataHadler.SendToGA("DailyBonus", "Day 1", string.Empty,"150");
                    BonusCollectedCount++;
                    LastBonusCollectedTime = DateTime.Now;
                    break;

                case 1:
                    bonusValue = 300;
                    DataHadler.SendToGA("DailyBonus", "Day 2", string.Empty,"300");
                    BonusCollectedCount++;
                    LastBonusCollectedTime = DateTime.Now;
                    break;

                case 2:
                    bonusValue = 600;
                    DataHadler.SendToGA("DailyBonus", "Day 3", string.Empty,"600");
                    BonusCollectedCount++;
                    LastBonusCollectedTime = DateTime.Now;
                    break;

                case 3:
                    bonusValue = 1500;
                    DataHadler.SendToGA("DailyBonus", "Day 4", string.Empty,"1500");
                    BonusCollectedCount++;
                    LastBonusCollectedTime = DateTime.Now;
                    break;

                case 4:
                    bonusValue = 3000;
                    DataHadler.SendToGA("DailyBonus", "Day 5", string.Empty,"3000");
                    // Day 5 does not update LastBonusCollectedTime. This has no effect, because a
                    // count of zero skips the delay check.
                    BonusCollectedCount = 0;    // Setting it to 0 to start again with Day 1 bonus
                    MissionData.DailyBonus5day = 5;
                    break;
            }

            return bonusValue;
        }

        public override void OnEntryAnimationComplete()
        {
            // This sets the global flag that the Escape handling in Update needs.
            DataHadler.AnimationSettled = true;
        }
    }
}
