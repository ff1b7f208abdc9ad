/*
 * Defines serializable configurations and results for a bubble game and a match-three game, plus a
 * component that times a session and submits its result. SessionStart reads the
 * MatchThreeSessionInfo from Session, then a coroutine waits the given seconds, records start and
 * end times in whole unscaled seconds and submits a MatchThreeSessionResult marked OUT_OF_TIME.
 * Submission errors are logged and not rethrown. BBSessionResult copies its power-up table and
 * compares each entry, by its JSON form, with the table held by the current session info, flagging
 * a mismatch.
 */
using System;
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// One row of the power-up table; ToString shows the bounds in seconds, such as "10S - 20S
/// Fireball: 1 Bomb: 0 Wildcard: 2 PowerUpTimeout: 5".
/// </summary>
[Serializable]
public class BBPowerUpTableEntry
{
    public int StartTime;
    public int EndTime;

    public int FireballCount;
    public int BombCount;
    public int WildcardCount;

    public int PowerUpTimeout;

    public override string ToString()
    {
        return string.Format("{0}S - {1}S Fireball: {2} Bomb: {3} Wildcard: {4} PowerUpTimeout: {5}", StartTime, EndTime, FireballCount, BombCount, WildcardCount, PowerUpTimeout);
    }
}

[Serializable]
public class BBSessionInfo : SessionInfo
{
    public int MaxGameplayDuration;
    public BBPowerUpTableEntry[] PowerUpTableEntries;
}



[Serializable]
public class BBSessionResult : SessionResult
{
    public int TotalBubblesBusted;
    public int NumberOfPowerupsProduced;
    public int NumberOfPowerupsCollected;

    public int MaxGameplayDuration;

    public BBPowerUpTableEntry[] PowerUpTableEntries;

    /// <summary>
    /// Construction needs a non-null table and Session.Instance already holding a
    /// MatchThreeSessionInfo, because FraudCheck runs before the constructor returns.
    /// </summary>
    public BBSessionResult(string sessionId, long sessionStartTime, long gameEndTime, int score, Session.DALVORIXGameEndReason gameEndReason, int totalBubblesBusted, int numberOfPowerupsProduced, int numberOfPowerupsCollected, long gameplayDuration, BBPowerUpTableEntry[] powerUpTableEntries, int maxGameplayDuration) : base(sessionId, sessionStartTime, gameEndTime, score, gameEndReason)
    {
        TotalBubblesBusted = totalBubblesBusted;
        NumberOfPowerupsProduced = numberOfPowerupsProduced;
        NumberOfPowerupsCollected = numberOfPowerupsCollected;
        MaxGameplayDuration = maxGameplayDuration;
        PowerUpTableEntries = powerUpTableEntries;
        // A new array of equal length, so later changes to the slots of the caller's array do not
        // reach this result.
        PowerUpTableEntries = new BBPowerUpTableEntry[powerUpTableEntries.Length];
        Array.Copy(powerUpTableEntries, PowerUpTableEntries, powerUpTableEntries.Length);

        FraudCheck();
    }

    /// <summary>
    /// A length difference flags the mismatch and stops; otherwise entries are compared in order
    /// and the first differing index is flagged and logged.
    /// </summary>
    private void FraudCheck()
    {
        BBPowerUpTableEntry[] inputPowerUpTableEntries = Session.Instance.GetSessionInfo<MatchThreeSessionInfo>().PowerUpTableEntries;
        if (inputPowerUpTableEntries.Length != PowerUpTableEntries.Length)
        {
            SetConfigsMismatch();
            Debug.Log("MPL: PowerUpTableEntries Length Mismatch");
            return;
        }

        for (int i = 0; i < inputPowerUpTableEntries.Length; i++)
        {
            // Compares the serialized field values, since the copied array keeps the entries the same.
            if (JsonConvert.SerializeObject(inputPowerUpTableEntries[i]) != JsonConvert.SerializeObject(PowerUpTableEntries[i]))
            {
                SetConfigsMismatch();
                Debug.Log("MPL: PowerUpTableEntries mismatch at " + i + ". Input = " + inputPowerUpTableEntries[i] + ", Output = " + PowerUpTableEntries[i]);
                // Stops at the first difference, so only one mismatch is logged.
                break;
            }
        }
    }
}

[Serializable]
public class MatchThreeLevelConfig
{
    public int V;
    public int H;

    public override string ToString()
    {
        return string.Format("V:{0} H:{1}", V, H);
    }
}

[Serializable]
public class MatchThreeSessionInfo : SessionInfo
{
    public int StartLevel;

    public int EndLevel;

    public int MaxGameplayDuration;

    public int MaxPauseDuration;

    public BBPowerUpTableEntry[] PowerUpTableEntries;
}

/// <summary>
/// Unlike BBSessionResult, the power-up array is stored as given and no comparison is run.
/// </summary>
public class MatchThreeSessionResult : SessionResult
{
    public int LevelsCompleted;

    public int LeftoverTime;

    public int MaxGameplayDuration;

    public BBPowerUpTableEntry[] BbPowerUpTableEntry;

    public MatchThreeSessionResult(string sessionId, long startTime, long endTime, int score, Session.DALVORIXGameEndReason gameEndReason, int levelsCompleted, int leftoverTime, int gameplayDuration, BBPowerUpTableEntry[] bbPowerUpTableEntry, int maxGameplayDuration) : base(sessionId, startTime, endTime, score, gameEndReason)
    {
        LevelsCompleted = levelsCompleted;
        LeftoverTime = leftoverTime;
        MaxGameplayDuration = maxGameplayDuration;
        BbPowerUpTableEntry = bbPowerUpTableEntry;
    }
}

public class MPLServerScript : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so it refers to the last instance to wake.
    /// </summary>
    public static MPLServerScript serverManger;

    MatchThreeSessionInfo _sessionInfo;

    [HideInInspector]
    public long actualStartTime;
    
    [HideInInspector]
    public long actualEndTime;

    /// <summary>
    /// Counters copied into the result when a score is submitted.
    /// </summary>
    private int score;
    private int levelsCompleted;

    private int leftoverTime;

    private int gameplayDuration;

    private int totalBubblesBusted;
    private int numberOfPowerupsProduced;
    private int numberOfPowerupsCollected;

    private BBPowerUpTableEntry[] PowerUpTableEntry;

    private void Awake()
    {
        serverManger = this;
    }

    /// <summary>
    /// Must be called after Session holds its info; each call starts another timer that submits its
    /// own result.
    /// </summary>
    public void SessionStart(int timeInSec)
    {
        _sessionInfo = Session.Instance.GetSessionInfo<MatchThreeSessionInfo>();
        StartCoroutine(StartTimmer(timeInSec));
    }

    IEnumerator StartTimmer(float sec)
    {
        Debug.Log("Session Started");
        // The cast truncates toward zero, so 12.9 s is stored as 12.
        actualStartTime = (long)Time.unscaledTime;

        // WaitForSeconds uses scaled time: while Time.timeScale is 0 the wait does not advance,
        // though the recorded times are unscaled.
        yield return new WaitForSeconds(sec);

        SessionEnded();
    }

    void SessionEnded()
    {
        Debug.Log("Session Ended");
        actualEndTime = (long)Time.unscaledTime;
        SubmitScore(Session.DALVORIXGameEndReason.OUT_OF_TIME, _sessionInfo);
    }

    private void SubmitScore(Session.DALVORIXGameEndReason gameEndReason, MatchThreeSessionInfo si)
    {
        MatchThreeSessionResult matchThreeSessionResult = new MatchThreeSessionResult(si.SessionId, actualStartTime, actualEndTime,
            score, gameEndReason, levelsCompleted, leftoverTime, gameplayDuration, si.PowerUpTableEntries, si.MaxGameplayDuration);
        // Catching here keeps a failed submission from ending the coroutine with an exception; it
        // is only logged.
        try
        {
            Session.Instance.SubmitResult(matchThreeSessionResult);
        }
        catch (Exception exception)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(exception);
        }
    }
    /// <summary>
    /// Builds a bubble-game result from an earlier result's id, table and maximum duration;
    /// constructing it runs FraudCheck, and the int gameplayDuration widens to the long parameter.
    /// </summary>
    private void SubmitScore2(Session.DALVORIXGameEndReason gameEndReason, BBSessionResult si)
    {
        BBSessionResult matchThreeSessionResult = new BBSessionResult(si.SessionId, actualStartTime, actualEndTime,
            score, gameEndReason, totalBubblesBusted,
            numberOfPowerupsProduced, numberOfPowerupsCollected, gameplayDuration, si.PowerUpTableEntries, si.MaxGameplayDuration);
        try
        {
            Session.Instance.SubmitResult(matchThreeSessionResult);
        }
        catch (Exception exception)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(exception);
        }
    }
}
