/*
 * Static game-wide state shared across scripts: the score, the pause, blast and game-over flags,
 * the fall velocity, the sound preference, and the counters sent with the session result.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public static class TSHelper
{
    public static int score;
    public static bool isPaused = false;
    public static bool isBlasting = false;
    public static bool isGameOver = false;
    public static float fallVelocity= -6f;
    public static bool isSoundEnabled = true;

    public static int piecesSpawned;
    public static int maxMultiplier;
    public static int blastCount;

    public static void Init() {
        // A stored 0, or no stored value, means sound is on. SaveSoundState writes the same
        // mapping back.
        isSoundEnabled = PlayerPrefs.GetInt("Sound", 0) == 0;
        piecesSpawned = 0;
        maxMultiplier = 0;
        blastCount = 0;
    }

    public static void SaveSoundState() {
        PlayerPrefs.SetInt("Sound", isSoundEnabled ? 0 : 1);
        PlayerPrefs.Save();
    }

    public static long GetEpoch() {
        DateTime epochStart = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
        // Milliseconds since the Unix epoch, in UTC.
        return (long)(System.DateTime.UtcNow - epochStart).TotalMilliseconds;
    }
}
