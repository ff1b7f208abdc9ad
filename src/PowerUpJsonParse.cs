/*
 * Builds the schedule of power-ups for a session. GetListOfPowerUpDataFromServer reads the
 * power-up table held in SessionManager's session data and turns each table row into up to three
 * PowerUpData entries, each with a random spawn second inside the row's window. It returns them
 * sorted by spawn time, and PowerUpManager consumes them in that order. One shared instance is
 * reached through Get.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PowerUpJsonParse
{
    //The input file path for now
    static readonly string INPUT_FILE_PATH = "Configurations/PowerUp_config";
    private static PowerUpJsonParse _powerUpJsonParse;
    /// <summary>
    /// Creates the shared instance on first access and returns that same object on every later
    /// access.
    /// </summary>
    public static PowerUpJsonParse Get
    {
        get
        {
            if (_powerUpJsonParse == null)
            {
                _powerUpJsonParse = new PowerUpJsonParse();
            }
            return _powerUpJsonParse;
        }
    }



    private string _rawInput;
    public List<PowerUpData> GetListOfPowerUpDataFromServerOld()
    {
        Debug.Log(_rawInput);
        // JsonUtility cannot read a top-level array, so the JSON is read as a PowerUpDataObj
        // wrapper and its array field becomes the list.
        PowerUpData[] powerUpDataLists = JsonUtility.FromJson<PowerUpDataObj>(_rawInput).array;

        Debug.Log("Array Length :" + powerUpDataLists.Length);
        for (int i = 0; i < powerUpDataLists.Length; i += 1)
        {
            Debug.Log(powerUpDataLists[i].powerType.ToString());
        }

        return new List<PowerUpData>(powerUpDataLists);
    }

    public List<PowerUpData> GetListOfPowerUpDataFromServer()
    {
        // Requires SessionManager to have finished initializing, because the table comes from its
        // session info; an empty table yields an empty list.
        BBPowerUpTableEntry[] powerupConfigs = SessionManager.Get.GetSessionData()._sessionInfo.PowerUpTableEntries;
        List<PowerUpData> listOfPowerUps = new List<PowerUpData>();

        for(int i = 0; i < powerupConfigs.Length; i++){
            //add bomb
            if (powerupConfigs[i].BombCount == 1){
                PowerUpData pd = new PowerUpData();
                pd.startTime = powerupConfigs[i].StartTime;
                pd.endTime = powerupConfigs[i].EndTime;
                // The duration later handed to the striker is the table timeout plus two.
                pd.timeDuration = powerupConfigs[i].PowerUpTimeout + 2;
                // With integer bounds Random.Range excludes its maximum, so the +1 makes endTime
                // reachable: start 10 and end 20 give a spawn second from 10 to 20 inclusive.
                pd.spawnTime = UnityEngine.Random.Range(pd.startTime, pd.endTime+1);
                pd.powerType = PowerupTypes.BOMB;
                listOfPowerUps.Add(pd);
            }

            //add fireball
            if (powerupConfigs[i].FireballCount == 1){
                PowerUpData pd = new PowerUpData();
                pd.startTime = powerupConfigs[i].StartTime;
                pd.endTime = powerupConfigs[i].EndTime;
                pd.timeDuration = powerupConfigs[i].PowerUpTimeout + 2;
                pd.spawnTime = UnityEngine.Random.Range(pd.startTime, pd.endTime+1);
                pd.powerType = PowerupTypes.FIRE;
                listOfPowerUps.Add(pd);
            }

            if (powerupConfigs[i].WildcardCount == 1){
                PowerUpData pd = new PowerUpData();
                pd.startTime = powerupConfigs[i].StartTime;
                pd.endTime = powerupConfigs[i].EndTime;
                pd.timeDuration = powerupConfigs[i].PowerUpTimeout + 2;
                pd.spawnTime = UnityEngine.Random.Range(pd.startTime, pd.endTime+1);
                pd.powerType =  PowerupTypes.COLOR;
                listOfPowerUps.Add(pd);
            }
        }

        //sort time: ascending order
        listOfPowerUps.Sort(delegate (PowerUpData a, PowerUpData b)
        {
            return a.spawnTime.CompareTo(b.spawnTime);
        });

        for(int i = 0; i < listOfPowerUps.Count; i++){
            Debug.Log(listOfPowerUps[i].powerType + " : " + listOfPowerUps[i].spawnTime);
        }
        return listOfPowerUps;
    }

}
