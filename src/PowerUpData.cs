/*
 * Serializable power-up record of a type and integer timings, plus an array wrapper.
 */
using UnityEngine;

[System.Serializable]
public class PowerUpData {

    public PowerupTypes powerType;
    
    public int startTime;
    public int endTime;

    public int spawnTime;

    public int timeDuration;




}

public class PowerUpDataObj
{

    public PowerUpData[] array;

}
