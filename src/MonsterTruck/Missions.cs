using System.Collections;
using UnityEngine;

namespace MonsterTruck
{
    /// <summary>A mission number, as the missions are counted (see Missions.MissionName).</summary>
    public enum MissionsText { }

    /// <summary>
    /// The three active missions (ranks 1-3) and each mission's status: 0 not reached, 1 active,
    /// 2 done or skipped. Both are kept in PlayerPrefs; a finished mission's rank takes the next
    /// mission after the highest one reached.
    /// </summary>
    public static class Missions
    {
        public static int ActiveMission1, ActiveMission2, ActiveMission3;
        public static int MissionComplete;
        /// <summary>Missions skipped for coins: they leave the ranks but are not completed missions.</summary>
        public static int SkipedMission
        {
            get { return PlayerPrefs.GetInt("SkipedMission"); }
            set { PlayerPrefs.SetInt("SkipedMission", value); }
        }

        /// <summary>The highest mission reached; the first three are active from the start.</summary>
        public static int CompleteMission { get { return MaxNumber(); } }

        public static int GetActiveMission(int rank)
        {
            return PlayerPrefs.GetInt("ActiveMission" + rank, rank);
        }

        public static void SetActiveMission(int rank, MissionsText pMission)
        {
            PlayerPrefs.SetInt("ActiveMission" + rank, (int)pMission);
        }

        public static int MissionStaus(int pMission)
        {
            return PlayerPrefs.GetInt("MissionStatus" + pMission);
        }

        public static void SetMissionStatus(int pMission, int pStatus)
        {
            PlayerPrefs.SetInt("MissionStatus" + pMission, pStatus);
        }

        public static int MaxNumber()
        {
            return Mathf.Max(GetActiveMission(1), Mathf.Max(GetActiveMission(2), GetActiveMission(3)));
        }

        /// <summary>Index = mission number (MissionData.MissionN holds N-1, the index its counter's setter checks); goals as in MissionData.MissionTotalValue.</summary>
        public static string[] MissionName = new string[]
        {
            "Start the engine", "Collect 30 coins in a run", "Do 2 front flips in a run", "Play 5 games", "Do 2 back flips in a run",
            "Use a head start", "Travel 1000 m in total", "Beat your best score 2 times", "Spend 5000 coins on upgrades", "Do 15 front flips in total",
            "Make 5 perfect landings", "Do 25 back flips in total", "Play 15 games", "Crash 6 times", "Use the magnet",
            "Do 50 front flips in total", "Get free coins", "Refuel for the first time", "Collect 3000 coins in total", "Die between 400 and 500 m",
            "Use the coin doubler", "Spend 25000 coins on upgrades", "Make 35 perfect landings", "Crash 25 times", "Play 4 games with Blue Pet",
            "Revive 3 times", "Spend 15000 coins on upgrades", "Travel 10000 m in total", "Play 7 games in a row", "Use the magnet 15 times",
            "Collect the daily bonus", "Use all power ups at once", "Die after fuel ends", "Do 10 front flips in a run", "Refuel 10 times",
            "Use the coin doubler 15 times", "Travel 100000 m in total", "Use head start 15 times", "Die before 2000 m 5 times", "Die between 200 and 300 m",
            "Crash 12 times", "Do 3 back flips in a run", "Play 5 games with Big Red Beast", "Play 15 games in a row", "Collect the daily bonus 5 days",
            "Use the magnet 30 times", "Collect 5000 coins in a run", "Crash 40 times", "Hit the truck 10 times", "Die between 700 and 800 m",
            "Collect 7000 coins in a run", "Crash upside down 20 times", "Play 8 games with Hammer Slam", "Play 10 games with White Rhino", "Die before 5000 m 2 times",
            "Use the coin doubler 25 times", "Play 15 games with Green Ninja", "Visit the credits", "Refuel 30 times", "Travel 10000 m in a run",
            "Revive 3 times in a run", "Beat your best score 3 times", "All missions done", "All missions done", "All missions done"
        };
    }

    /// <summary>
    /// At game over adds the run to the missions' counters (each setter keeps only what its active
    /// mission counts; back from the shop the run is counted already), then marks the active
    /// missions whose progress reached the goal, or whose one-off event (goal 0) happened, as done;
    /// the game-over screen's trophy chain then moves each such rank on to the next mission.
    /// </summary>
    public static class MissionHandler
    {
        public static void CheckForMissionComplete()
        {
            if (DataHadler.LastSelectedScreen != PrevScreen.ShopScreen) CountRun();
            for (int rank = 1; rank <= 3; rank++)
            {
                int mission = Missions.GetActiveMission(rank);
                int goal = MissionData.MissionTotalValue(mission);
                if (goal > 0 ? MissionData.MissionCompleteValue(mission) >= goal : OneOffDone(mission))
                    PlayerPrefs.SetString("Mission" + mission, "Done");
            }
        }

        /// <summary>The run's coins, flips (front: turned nose down), distance, perfect landings, refuels, hits and truck; every run is one game more and one death more.</summary>
        static void CountRun()
        {
            int coins = DataHadler.OneGameCoinCollected, front = MissionData.RightRotationCount, back = MissionData.LeftRotationCount;
            float distance = ScoreHandler.Instance.DistanceTravel;
            CarType truck = InitialCarProperties.CarOnScreen;
            MissionData.Collect30Coins += coins;
            MissionData.Collect3000Coins += coins;
            MissionData.Collect5000Coins += coins;
            MissionData.Collect7000Coins += coins;
            MissionData.FrontFlip2Count += front;
            MissionData.FrontFlip10Count += front;
            MissionData.FrontFlipCount15Total += front;
            MissionData.FrontFlipCount50Total += front;
            MissionData.BackFlip2Count += back;
            MissionData.BackFlipCount25Total += back;
            if (back >= 3) MissionData.BackFlip3Count = "true";
            MissionData.DistanceTravel10000 += distance;
            MissionData.DistanceTravel1000Total += distance;
            MissionData.DistanceTravel10000Total += distance;
            MissionData.DistanceTravel100000Total += distance;
            MissionData.Die45 += distance >= 400f && distance <= 500f ? 1 : 0;
            MissionData.Die32 += distance >= 200f && distance <= 300f ? 1 : 0;
            MissionData.Die72 += distance >= 700f && distance <= 800f ? 1 : 0;
            MissionData.DieBeforCount2000 += distance < 2000f ? 1 : 0;
            MissionData.DieBeforCount5000 += distance < 5000f ? 1 : 0;
            MissionData.PerfectLandingCount5Total += MissionData.PerfectLandingCount;
            MissionData.PerfectLandingCount35Total += MissionData.PerfectLandingCount;
            MissionData.RefuelCountTotal10 += DataHadler.FuelRefillCount;
            MissionData.RefuelCountTotal30 += DataHadler.FuelRefillCount;
            MissionData.TruckHit10Count += MissionData.TruckDamageCount;
            MissionData.PlayerDieCount6 += 1;
            MissionData.PlayerDieCount25 += 1;
            MissionData.PlayerDieCount12 += 1;
            MissionData.PlayerDieCount40 += 1;
            MissionData.GamePlayCount5 += 1;
            MissionData.GamePlayCount15 += 1;
            MissionData.Continuos7Gameplay += 1;
            MissionData.Continuos15Gameplay += 1;
            MissionData.GamePlayBluePet += truck == CarType.BluePet ? 1 : 0;
            MissionData.GamePlayBigRedBeast += truck == CarType.BigRedBeast ? 1 : 0;
            MissionData.GamePlayCountHammer += truck == CarType.HammerSlam ? 1 : 0;
            MissionData.GamePlayCountNinja += truck == CarType.GreenNinja ? 1 : 0;
            MissionData.GamePlayCountRihno += truck == CarType.WhiteRhino ? 1 : 0;
        }

        /// <summary>Whether the event of a one-off mission (goal 0) happened: the flag its MissionN gates.</summary>
        static bool OneOffDone(int pMission)
        {
            switch (pMission)
            {
                case 5: return MissionData.HeadStartUsed;
                case 14: return MissionData.MagnetUsed;
                case 16: return MissionData.FreeCoinCollected == "true";
                case 17: return MissionData.RefuelFirstTime;
                case 19: return MissionData.Die45 > 0;
                case 20: return MissionData.CoinDoublerUsed;
                case 30: return MissionData.CollectDailyBonus;
                case 31: return MissionData.AllPowerUpAtOnce == "true";
                case 32: return MissionData.FuelEndDie;
                case 39: return MissionData.Die32 > 0;
                case 41: return MissionData.BackFlip3Count == "true";
                case 49: return MissionData.Die72 > 0;
                case 57: return MissionData.CreditVisit == "true";
            }
            return false;
        }

        public static void CheckForCurMission(int pMission)
        {
            if (PlayerPrefs.GetString("Mission" + pMission) != "Done" || Missions.MissionStaus(pMission) != 1) return;
            Missions.SetMissionStatus(pMission, 2);
        }
    }

    /// <summary>Scrolls a mission text that is too long for its box, with a copy following at a gap.</summary>
    public static class MarqueeHandler
    {
        public static void SetDummuyMissionPosition(Transform pDummy, Transform pText, float pGap)
        {
            pDummy.localPosition = pText.localPosition + new Vector3(pGap, 0f, 0f);
            TextMesh dummy = pDummy.GetComponent<TextMesh>(), text = pText.GetComponent<TextMesh>();
            if (dummy != null && text != null) dummy.text = text.text;
        }

        /// <summary>Texts up to pMaxLength characters stay; longer ones move left by pOffset a second, each wrapping behind the other.</summary>
        public static IEnumerator TextMovement(GameObject pText, GameObject pDummy, Vector3 pDummyStart, string pString, int pMaxLength, float pOffset)
        {
            if (pString == null || pString.Length <= pMaxLength) { pDummy.SetActive(false); yield break; }
            pDummy.SetActive(true);
            Vector3 textStart = pText.transform.localPosition;
            float gap = pDummyStart.x - textStart.x;
            while (pText != null && pDummy != null)
            {
                pText.transform.localPosition -= new Vector3(pOffset * Time.deltaTime, 0f, 0f);
                pDummy.transform.localPosition -= new Vector3(pOffset * Time.deltaTime, 0f, 0f);
                if (pText.transform.localPosition.x <= textStart.x - gap) pText.transform.localPosition += new Vector3(2f * gap, 0f, 0f);
                if (pDummy.transform.localPosition.x <= textStart.x - gap) pDummy.transform.localPosition += new Vector3(2f * gap, 0f, 0f);
                yield return null;
            }
        }
    }
}
