/*
 * Records hacks reported by integer code and exposes them as a flag string; only SpeedHack (0)
 * exists, and once set it stays set.
 */
using System;
using UnityEngine;

public class DALVORIXHackController : MonoBehaviour
{
    public enum DALVORIXHackType
    {
        SpeedHack = 0
    }

    private bool speedHacked;

	// Use this for initialization
	void Start () {
        speedHacked = false;
	}

    public void HackDetected(int hackTypeInt)
    {
        DALVORIXHackType hackType = (DALVORIXHackType)hackTypeInt;
        Debug.Log("DALVORIX: Hack detected: " + hackType);

        if(hackType == DALVORIXHackType.SpeedHack)
        {
            speedHacked = true;
        }
    }

    /// <summary>
    /// Returns "1" once a speed hack was reported, otherwise "0".
    /// </summary>
    public string GetFlags()
    {
        string flags = string.Empty + Convert.ToInt32(speedHacked);

        return flags;
    }
}
