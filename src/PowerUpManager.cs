/*
 * Drives power-up activation during a session. When SessionManager raises its start event, the
 * manager asks PowerUpJsonParse for the spawn-sorted schedule and runs a coroutine. Once per
 * second the coroutine compares the head entry's spawn time with the elapsed session time. A due
 * entry raises PowerActiveEvent, clears any current power on the playing-object manager, and then
 * asks the striker manager to make the next striker that power for the entry's duration. The
 * session end event stops the coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerUpManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so that other scripts' Start methods, such as SessionDemo subscribing to
    /// the power events, can already reach this instance.
    /// </summary>
    public static PowerUpManager Manager;

    public delegate void PowerFunction(PowerupTypes powerType);
    public event PowerFunction PowerActiveEvent;
    public event PowerFunction PowerDeactiveEvent;
    Coroutine coroutine;
    private void Awake()
    {
        Manager = this;
    }

    void Start()
    {
        Debug.Log("PowerUp Manager Start");
        SessionManager.Get.SessionStartedEvent += StartPowerManager;
        SessionManager.Get.SessionEndedEvent += EndPowerManager;

        Screen.orientation = ScreenOrientation.Portrait;
   
    }

    public void StartPowerManager()
    {
        print("StartPowerManager");
        // The schedule is fetched here rather than in Start because it depends on session info
        // that exists only once the session has started.
        coroutine = StartCoroutine(PowerManager(PowerUpJsonParse.Get.GetListOfPowerUpDataFromServer()));
    }

    public void EndPowerManager()
    {
        // Stops the coroutine stored by StartPowerManager, so any entries not yet due never fire.
        StopCoroutine(coroutine);
    }

    IEnumerator PowerManager(List<PowerUpData> listOfPowerUpData)
    {
        if (listOfPowerUpData == null || listOfPowerUpData.Count == 0)
        {
            yield break;
        }

        //copy list
        List<PowerUpDataForManager> powerUpDataForManagerList = new List<PowerUpDataForManager>();
        for (int i = 0; i < listOfPowerUpData.Count; i += 1)
        {
            PowerUpDataForManager pd = new PowerUpDataForManager();
            pd.powerUpData = listOfPowerUpData[i];
            pd.powerTimerStarted = false;
            powerUpDataForManagerList.Add(pd);
        }

        // At most one entry fires per pass and every pass waits one second, so two entries both
        // due at second 30 fire at about 30 and 31.
        while (powerUpDataForManagerList.Count > 0)
        {
            // GetSessionTimer returns elapsed seconds, so an entry with spawnTime 45 fires on the
            // first check made at or after 45 seconds into the session.
            if (!powerUpDataForManagerList[0].powerTimerStarted && SessionManager.Get.GetSessionTimer() >= powerUpDataForManagerList[0].powerUpData.spawnTime)
            {
                if (PowerActiveEvent != null)
                {
                    PowerActiveEvent(powerUpDataForManagerList[0].powerUpData.powerType);

                }

                powerUpDataForManagerList[0].powerTimerStarted = true;

                // Deactivating before activating clears whatever power is currently applied, so
                // the new striker power replaces it.
                DeActivatePowerUp(powerUpDataForManagerList[0].powerUpData.powerType);
                ActivatePowerUp(powerUpDataForManagerList[0].powerUpData.powerType, powerUpDataForManagerList[0].powerUpData.timeDuration);
                powerUpDataForManagerList.RemoveAt(0);

            }
            yield return new WaitForSeconds(1f);
        }
    }



    public void ActivatePowerUp(PowerupTypes powerup, int timeDuration)
    {
        switch (powerup)
        {
            case PowerupTypes.COLOR:
                SetRainBowPowerUp(timeDuration);
                break;
            case PowerupTypes.FIRE:
                SetFireBallPowerup(timeDuration);
                break;
            case PowerupTypes.BOMB:
                SetBombBallPowerUp(timeDuration);
                break;
        }
    }

    /// <summary>
    /// Each of the three handled types calls the same DeactivatePowerUp; any other type does
    /// nothing.
    /// </summary>
    public void DeActivatePowerUp(PowerupTypes powerup)
    {
        switch (powerup)
        {
            case PowerupTypes.COLOR:
                InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
                break;
            case PowerupTypes.FIRE:
                InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
                break;
            case PowerupTypes.BOMB:
                InGameScriptRefrences.playingObjectManager.DeactivatePowerUp();
                break;
        }
    }

    public void SetRainBowPowerUp(int timeDuration)
    {
        InGameScriptRefrences.strikerManager.GenerateNextStrikerAsPowerUp(PowerupTypes.COLOR, timeDuration);
    }

    

    public void SetFireBallPowerup(int timeDuration)
    {
        InGameScriptRefrences.strikerManager.GenerateNextStrikerAsPowerUp(PowerupTypes.FIRE, timeDuration);
    }

    public void SetBombBallPowerUp(int timeDuration)
    {
        InGameScriptRefrences.strikerManager.GenerateNextStrikerAsPowerUp(PowerupTypes.BOMB, timeDuration);
    }


    /// <summary>
    /// Wraps a schedule entry with a started flag; the coroutine removes these copies instead of
    /// changing the list it was given.
    /// </summary>
    class PowerUpDataForManager
    {
        public PowerUpData powerUpData;
        public bool powerTimerStarted;
    }
}
