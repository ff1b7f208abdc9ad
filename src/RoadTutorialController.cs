/*
 * Tracks the highest road tutorial shown as one static index. The index is loaded from PlayerData
 * on first use of the class and written back only by SaveTutorialsDone. Tutorials fire only in
 * increasing index order, and each one that fires raises OnRoadTutorialTriggered for listeners.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoadTutorialController
{
    public static int LatestTutorialTriggered = 0;
    public static int LastTutorialIndex = 3;

    /// <summary>
    /// Runs on first access to the class, so the OnGameInit handler only sees game inits after that
    /// point. Once it sets LastTutorialIndex to 4, nothing here sets it back.
    /// </summary>
    static RoadTutorialController()
    {
        LatestTutorialTriggered = PlayerData.currentRoadTutorialProgress;

        GameController.OnGameInit += () =>
        {
            if (GameController.GetInstance().checkStamina)
            {
                LastTutorialIndex = 4;
            }
        };
    }

    public static event System.Action<int, RoadCell.cellDirection> OnRoadTutorialTriggered;

    /// <summary>
    /// With 1 already shown, index 3 fires and records 3; index 2 is then ignored for good. The
    /// index advances even with no subscribers, so that tutorial still counts as shown.
    /// </summary>
    public static bool TriggerTutorialIfNotShownYet(int tutorialIndex, RoadCell.cellDirection direction)
    {
        if (tutorialIndex > LatestTutorialTriggered)
        {
            LatestTutorialTriggered = tutorialIndex;
            if (OnRoadTutorialTriggered != null)
            {
                OnRoadTutorialTriggered(tutorialIndex, direction);
                Debug.Log("TriggerTutorialIfNotShownYet: " + tutorialIndex);

            }
            return true;
        }
        return false;

    }

    /// <summary>
    /// Must be run as a coroutine. The check happens after the wait, so an equal or higher tutorial
    /// triggered meanwhile cancels this one. Unlike the immediate version, it reports no result.
    /// </summary>
    public static IEnumerator TriggerTutorialIfNotShowYetDelayed(int tutorialIndex, RoadCell.cellDirection direction, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (tutorialIndex > LatestTutorialTriggered)
        {
            LatestTutorialTriggered = tutorialIndex;
            if (OnRoadTutorialTriggered != null)
            {
                OnRoadTutorialTriggered(tutorialIndex, direction);
                Debug.Log("TriggerTutorialIfNotShownYet: " + tutorialIndex);
            }
        }
    }

    /// <summary>
    /// Until this runs, progress reached since startup is not copied into PlayerData.
    /// </summary>
    public static void SaveTutorialsDone()
    {
        PlayerData.currentRoadTutorialProgress = LatestTutorialTriggered;
    }
}
