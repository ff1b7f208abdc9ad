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

        /// <summary>Index = mission number (MissionData.MissionN holds N-1); goals as in MissionData.MissionTotalValue.</summary>
        public static string[] MissionName = new string[]
        {
            "Start the engine", "Collect 30 coins in a run", "Do 2 front flips in a run", "Play 5 games", "Do 2 back flips in a run",
            "Drive without fuel refill", "Travel 1000 m in total", "Beat your best score 2 times", "Spend 5000 coins on upgrades", "Do 15 front flips in total",
            "Make 5 perfect landings", "Do 25 back flips in total", "Play 15 games", "Crash 6 times", "Land on two wheels",
            "Do 50 front flips in total", "Use a power up", "Refuel for the first time", "Collect 3000 coins in total", "Die between 400 and 500 m",
            "Use the coin doubler", "Spend 25000 coins on upgrades", "Make 35 perfect landings", "Crash 25 times", "Play 4 games with Blue Pet",
            "Revive 3 times", "Spend 15000 coins on upgrades", "Travel 10000 m in total", "Play 7 games in a row", "Use the magnet 15 times",
            "Collect the daily bonus", "Die after fuel ends", "Do 3 back flips in a run", "Do 10 front flips in a run", "Refuel 10 times",
            "Use the coin doubler 15 times", "Travel 100000 m in total", "Use head start 15 times", "Die before 2000 m 5 times", "Use all power ups at once",
            "Crash 12 times", "Get free coins", "Play 5 games with Big Red Beast", "Play 15 games in a row", "Collect the daily bonus 5 days",
            "Use the magnet 30 times", "Collect 5000 coins in total", "Crash 40 times", "Hit the truck 10 times", "Visit the credits",
            "Collect 7000 coins in total", "Crash upside down 20 times", "Play 8 games with Hammer Slam", "Play 10 games with White Rhino", "Die before 5000 m 2 times",
            "Use the coin doubler 25 times", "Play 15 games with Green Ninja", "Die between 700 and 800 m", "Refuel 30 times", "Travel 10000 m in a run",
            "Revive 3 times in a run", "Beat your best score 3 times", "All missions done", "All missions done", "All missions done"
        };
    }

    /// <summary>Marks the active missions whose progress reached the goal as done; the game-over screen's trophy chain then moves each such rank on to the next mission.</summary>
    public static class MissionHandler
    {
        public static void CheckForMissionComplete()
        {
            for (int rank = 1; rank <= 3; rank++)
            {
                int mission = Missions.GetActiveMission(rank);
                int goal = MissionData.MissionTotalValue(mission);
                if (goal > 0 && MissionData.MissionCompleteValue(mission) >= goal)
                    PlayerPrefs.SetString("Mission" + mission, "Done");
            }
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
