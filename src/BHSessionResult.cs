/*
 * Packages the tower jumper's end-of-session report. The constructor hands the session id, start
 * and end times, score and end reason to the SessionResult base, then copies every other argument
 * into its matching public field. The four table arrays are stored by reference, so the result and
 * the caller share the same arrays.
 */
using System;

/// <summary>
/// What the tower jumper reports at the end of a session: the tables it played with, the floor
/// reached and the power-up counts.
/// </summary>
[Serializable]
public class BHSessionResult : SessionResult
{
    public long GameplayDuration;
    public PowerUpTableEntry[] PowerUpTableEntries;
    public ObstacleTableEntry[] ObstacleTableEntries;
    public RotatingLevelsTableEntry[] RotatingLevelsTableEntries;
    public TileLimitTableEntry[] TileLimitTableEntries;
    public int Floor;
    public int BoostSpawned;
    public int ShieldSpawned;
    public int BoostCollected;
    public int ShieldCollected;

    /// <summary>
    /// The five ints after the tables are floor, boosts spawned, shields spawned, boosts collected
    /// and shields collected, in that order. Swapping any two of these same-typed arguments still
    /// compiles.
    /// </summary>
    public BHSessionResult(string sessionId, long startTime, long endTime, int score, Session.DALVORIXGameEndReason gameEndReason,
        long gameplayDuration, PowerUpTableEntry[] powerUpTableEntries, ObstacleTableEntry[] obstacleTableEntries,
        RotatingLevelsTableEntry[] rotatingLevelsTableEntries, TileLimitTableEntry[] tileLimitTableEntries,
        int floor, int boostSpawned, int shieldSpawned, int boostCollected, int shieldCollected)
        : base(sessionId, startTime, endTime, score, gameEndReason)
    {
        GameplayDuration = gameplayDuration;
        PowerUpTableEntries = powerUpTableEntries;
        ObstacleTableEntries = obstacleTableEntries;
        RotatingLevelsTableEntries = rotatingLevelsTableEntries;
        TileLimitTableEntries = tileLimitTableEntries;
        Floor = floor;
        BoostSpawned = boostSpawned;
        ShieldSpawned = shieldSpawned;
        BoostCollected = boostCollected;
        ShieldCollected = shieldCollected;
    }
}
