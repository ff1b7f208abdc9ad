/*
 * Holds the game's run flags, counters and settings in static members that last as long as the
 * process. The properties read and write PlayerPrefs on every access, so their values last across
 * launches. OnGameRestart resets the run's counters to their starting values and also resets
 * power-up and mission state elsewhere. Analytics and notification calls only log or record their
 * arguments.
 */
using System;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>
    /// The game's state. Coins, best score and distance and the player's settings are kept in
    /// PlayerPrefs; the rest lasts for the run and OnGameRestart sets it back.
    /// </summary>
    public static class DataHadler
    {
        public static bool AnimationSettled = true;
        public static bool GameOver;
        public static bool GamePause;
        public static bool isCashplay;
        public static bool TruckDamaged;
        public static bool StartBoost;
        public static bool FuelOver;
        public static bool FuelOverPopUp;
        public static bool StartFuelDraining;

        public static int OneGameCoinCollected;
        public static int MisssionBonusCount = 1;
        /// <summary>
        /// Read once, when the class is first used.
        /// </summary>
        public static int MachineProcessorCount = SystemInfo.processorCount;
        public static int ReviveCount;
        /// <summary>
        /// These counts are not reset by OnGameRestart, so they carry over between runs of the same
        /// session.
        /// </summary>
        public static int MagnetCOunt;
        public static int CoinDoubler;
        public static int BoostCount;
        /// <summary>
        /// Multipliers start at 1, so multiplying by them changes nothing until something raises
        /// them; OnGameRestart puts them back to 1.
        /// </summary>
        public static int CoinDoublerMul = 1;
        public static int _TotalFuelSet = 3;
        public static int _PerfectLadingCount0, _PerfectLadingCount20, _PerfectLadingCount50, _PerfectLadingCount80, _PerfectLadingCount100;
        /// <summary>
        /// Not reset by OnGameRestart; it keeps counting across runs in the process.
        /// </summary>
        public static int GameOverCount;
        public static int FuelRefillAmount = 500;
        public static int FuelRefillCount;
        public static int StuntBonusDoubler = 1;
        public static int landingBonusAmount;
        public static int TotalRotaion;
        public static int TotalActualFlip;
        public static int OneGameFlipCount;
        public static int BonusAmount;

        /// <summary>
        /// Fuel and health start at 1 and OnGameRestart sets them back to 1.
        /// </summary>
        public static float RemainingFuel = 1f;
        public static float TruckHealth = 1f;
        public static float RemainingBoost;

        public static string strMission1, strMission2, strMission3;

        /// <summary>The wait between two daily bonuses.</summary>
        public static TimeSpan Delay = new TimeSpan(24, 0, 0);
        /// <summary>
        /// OnGameRestart leaves the screen and environment fields alone; the two environment fields
        /// start with different defaults.
        /// </summary>
        public static PrevScreen LastSelectedScreen = PrevScreen.None;
        public static Environment Environment = Environment.Type_0;
        public static Environment selectedEnvironment = Environment.City;

        /// <summary>
        /// A missing key reads as 0, so a first launch starts with 0 coins and a best score of 0.
        /// </summary>
        public static int TotalCoinCollected
        {
            get { return PlayerPrefs.GetInt("TotalCoinCollected"); }
            set { PlayerPrefs.SetInt("TotalCoinCollected", value); }
        }

        public static int BestScore
        {
            get { return PlayerPrefs.GetInt("BestScore"); }
            set { PlayerPrefs.SetInt("BestScore", value); }
        }

        public static float BestDistance
        {
            get { return PlayerPrefs.GetFloat("BestDistance"); }
            set { PlayerPrefs.SetFloat("BestDistance", value); }
        }

        public static int Inverted
        {
            get { return PlayerPrefs.GetInt("Inverted"); }
            // Only the setter tells InputHandler about the change, so input updates as soon as the
            // value is written.
            set { PlayerPrefs.SetInt("Inverted", value); InputHandler.Inverted(); }
        }

        public static int MuteSound
        {
            get { return PlayerPrefs.GetInt("MuteSound"); }
            set { PlayerPrefs.SetInt("MuteSound", value); }
        }

        /// <summary>"true" when a crate waits, "false" while the countdown runs, empty before the first visit.</summary>
        public static string EnableDailyBonus
        {
            get { return PlayerPrefs.GetString("EnableDailyBonus"); }
            set { PlayerPrefs.SetString("EnableDailyBonus", value); }
        }

        /// <summary>Analytics event (category, action, label, value): logged only, nothing is sent.</summary>
        public static void SendToGA(string pCategory, string pAction, string pLabel, string pValue)
        {
            Debug.Log("GA event: " + pCategory + " / " + pAction + " / " + pLabel + " / " + pValue);
        }

        public static void SendToGAScreen(string pScreen)
        {
            Debug.Log("GA screen: " + pScreen);
        }

        /// <summary>Sets the run's state back for a new run.</summary>
        public static void OnGameRestart()
        {
            // Power-up status is reset first and mission values last; both are held outside this
            // class.
            GameSceneGUIHandler.ResetPowerUpStatus();
            GameOver = false;
            GamePause = false;
            TruckDamaged = false;
            StartBoost = false;
            FuelOver = false;
            FuelOverPopUp = false;
            StartFuelDraining = false;
            OneGameCoinCollected = 0;
            ReviveCount = 0;
            CoinDoublerMul = 1;
            StuntBonusDoubler = 1;
            _TotalFuelSet = 3;
            // The chained assignment sets all five landing counters to 0.
            _PerfectLadingCount0 = _PerfectLadingCount20 = _PerfectLadingCount50 = _PerfectLadingCount80 = _PerfectLadingCount100 = 0;
            // These values match the fields' initialisers, so a restarted run starts like the
            // first one.
            FuelRefillAmount = 500;
            FuelRefillCount = 0;
            landingBonusAmount = 0;
            TotalRotaion = 0;
            TotalActualFlip = 0;
            OneGameFlipCount = 0;
            BonusAmount = 0;
            RemainingFuel = 1f;
            TruckHealth = 1f;
            RemainingBoost = 0f;
            MissionData.ResetMissionValues();
        }
    }

    public static class GarbageCollectManager
    {
        public static void Collector()
        {
            // Forces a full, blocking garbage collection, which can cause a visible frame stall.
            GC.Collect();
        }
    }

    /// <summary>
    /// The device's local notifications: a stand-in that records what would be scheduled.
    /// Status 0 is on, 1 is off (kept in PlayerPrefs).
    /// </summary>
    public static class NotificationHandler
    {
        public static System.Collections.Generic.List<string> Scheduled = new System.Collections.Generic.List<string>();
        /// <summary>
        /// Held only in memory and starts true on each launch; it is separate from
        /// NotificationStaus.
        /// </summary>
        public static bool Enabled = true;

        public static int NotificationStaus
        {
            // A missing key reads as 0, which means on by the convention above.
            get { return PlayerPrefs.GetInt("NotificationStatus"); }
            set { PlayerPrefs.SetInt("NotificationStatus", value); }
        }

        public static void EnableNotification() { Enabled = true; }

        /// <summary>
        /// Disabling discards the recorded entries, and enabling again does not bring them back.
        /// </summary>
        public static void DisableNotification() { Enabled = false; Scheduled.Clear(); }

        /// <summary>Schedules pMessage after the given hours, minutes and seconds.</summary>
        public static void Notification(string pMessage, int pHours, int pMinutes, int pSeconds)
        {
            // Calls made while disabled are dropped, not queued.
            if (!Enabled) return;
            // TimeSpan normalises its parts, so 0 hours and 90 minutes become 01:30:00.
            Scheduled.Add(pMessage + " @" + new TimeSpan(pHours, pMinutes, pSeconds));
            Debug.Log("Notification scheduled: " + pMessage);
        }
    }
}
