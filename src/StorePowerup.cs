/*
 * Holds a serialized powerup type and exposes fixed numbers for invisibility, boost and magnet
 * through static getters that always return constants.
 */
using UnityEngine;
using DG.Tweening;

public class StorePowerup : MonoBehaviour
{

    public PowerupsController.PowerupType powerupType;

    public static int GetInvisibilityDistance()
    {
        return 200;
    }

    public static int GetBoostDistance()
    {
        return 200;
    }

    public static int GetBoostDistanceFor2X()
    {
        return 300;
    }

    public static int GetMagnetDuration()
    {
        return 120;
    }

}
