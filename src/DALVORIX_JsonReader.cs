/*
 * Defines the session data for this brick game and a component that uses it.
 * BrickBusterSessionInfo carries the level range, lives, duration and one BrickBusterLevelConfig
 * of power-up counts per level. JsonReader turns those counts into entries in PowerUpHandler's
 * per-level lists. At game end it builds a BrickBusterSessionResult from the MPScoreManagement
 * statistics and submits it; the result's constructor compares its configs with the session's own.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;

[Serializable]
public class BrickBusterLevelConfig
{
    /// <summary>
    /// Each field is how many power-ups of that kind a level gets. One list entry is added per
    /// unit, so 0 adds none.
    /// </summary>
    public int MultiBall;
    public int BigBall;
    public int SmashBall;
    public int IncreaseWedge;
    public int SlowBall;
    public int Freeze;
    public int FastBall;

    public override string ToString()
    {
        return string.Format(
            "Multi:{0} Big:{1} Smash:{2} Wedge+:{3} Slow:{4} Freeze:{5} Fast:{6}",
            MultiBall, BigBall, SmashBall, IncreaseWedge, SlowBall, Freeze, FastBall
            );
    }
}

[Serializable]
public class BrickBusterSessionInfo : SessionInfo
{
    public int EndLevel;
    public int StartLevel;
    public int MaxGameplayDuration;
    public int Lives;

    public BrickBusterLevelConfig[] LevelConfigs;

    /// <summary>
    /// Levels are 1-based: level 1 returns LevelConfigs[0], and 0 or anything above
    /// LevelConfigs.Length throws ArgumentOutOfRangeException.
    /// </summary>
    public BrickBusterLevelConfig GetLevelConfig(int level)
    {
        if (level < 1 || level > LevelConfigs.Length)
        {
            throw new ArgumentOutOfRangeException("level");
        }

        return LevelConfigs[level - 1];
    }
}

public class BrickBusterSessionResult : SessionResult
{
    public int BricksBusted;
    public int CoinsCollected;
    public int NumberOfPowerUpsProduced;
    public int NumberOfPowerUpsCollected;
    public int LevelsCompleted;
    public int LeftoverTime;
    public int MaxGameplayDuration;
    public BrickBusterLevelConfig[] LevelConfigs;

    public BrickBusterSessionResult(
        string sessionId,
        long startTime,
        long endTime,
        int score,
        Session.DALVORIXGameEndReason gameEndReason,
        int bricksBusted,
        int coinsCollected,
        int numberOfPowerUpsProduced,
        int numberOfPowerUpsCollected,
        int levelsCompleted,
        int leftoverTime,
        int gameplayDuration,
        BrickBusterLevelConfig[] levelConfigs,
        int maxGameplayDuration
        ) : base(sessionId, startTime, endTime, score, gameEndReason)
    {
        BricksBusted = bricksBusted;
        CoinsCollected = coinsCollected;
        NumberOfPowerUpsProduced = numberOfPowerUpsProduced;
        NumberOfPowerUpsCollected = numberOfPowerUpsCollected;
        LevelsCompleted = levelsCompleted;
        LeftoverTime = leftoverTime;
        MaxGameplayDuration = maxGameplayDuration;

        // Copies into a new array, so reassigning an element of the caller's array later does not
        // change this result.
        LevelConfigs = new BrickBusterLevelConfig[levelConfigs.Length];
        Array.Copy(levelConfigs, LevelConfigs, levelConfigs.Length);

        FraudCheck();
    }

    /// <summary>
    /// Checks the session's configs against this result's copy. A different count, or the first
    /// element whose JSON text differs, calls SetConfigsMismatch once, logs, and stops checking.
    /// </summary>
    private void FraudCheck()
    {
        var sessionInfo = Session.Instance.GetSessionInfo<BrickBusterSessionInfo>();

        var sessionLevelConfigs = sessionInfo.LevelConfigs;

        if (sessionLevelConfigs.Length != LevelConfigs.Length)
        {
            SetConfigsMismatch();
            Debug.Log("DALVORIX: LevelConfigs Length Mismatch");
            return;
        }

        for (int i = 0; i < sessionLevelConfigs.Length; i++)
        {
            // Compares the serialized field values, since the shallow copy keeps the references the same.
            if (JsonConvert.SerializeObject(sessionLevelConfigs[i]) != JsonConvert.SerializeObject(LevelConfigs[i]))
            {
                SetConfigsMismatch();

                Debug.Log("DALVORIX: LevelConfigs mismatch at " + i + ". Input = " + sessionLevelConfigs[i] + ", Output = " + LevelConfigs[i]);
                return;
            }
        }
    }
}

/// <summary>
/// Fills the power-up lists from the session configs, and submits the statistics gathered in
/// MPScoreManagement.
/// </summary>
public class JsonReader : MonoBehaviour
{
    private BrickBusterSessionInfo _sessionInfo;

    private int startTime;
    private int endTime;
    private int score;
    private int bricksBusted;
    private int coinsCollected;
    private int numberOfPowerUpsProduced;
    private int numberOfPowerUpsCollected;
    private int levelsCompleted;
    private int leftoverTime;
    private int gameplayDuration;

    public int MultiBall;
    public int BigBall;
    public int SmashBall;
    public int IncreaseWedge;
    public int SlowBall;
    public int FreezeWedge;
    public int FastBall;

    // Use this for initialization
    void Start()
    {
        // Cached once here; both LoadDataFromJson and SubmitData use this reference.
        _sessionInfo = Session.Instance.GetSessionInfo<BrickBusterSessionInfo>();

        // Printing Session Info in console
        Debug.Log("Session ID: " + _sessionInfo.SessionId);
        foreach (BrickBusterLevelConfig item in _sessionInfo.LevelConfigs)
        {
            Debug.Log(item);
        }
        // Deferred by 0.2 seconds instead of called directly, since it reads
        // PowerUpHandler.mInstance, which PowerUpHandler assigns in its own Start.
        Invoke("LoadDataFromJson", 0.2f);
    }

    public void LoadDataFromJson()
    {
        // Loops over PowerUpHandler's levels, not the configs, so LevelConfigs needs at least as
        // many entries as _PowerUP; level i takes LevelConfigs[i]. Entries are appended in a fixed
        // type order and the lists are never cleared, so a second run adds them again.
        for (int i = 0; i < PowerUpHandler.mInstance._PowerUP.Length; i++)
        {
            // MultiBall
            MultiBall = _sessionInfo.LevelConfigs[i].MultiBall;
            AddPowerUpInList(i, MultiBall, ePowerUpType.MultiBall);

            // BigBall
            BigBall = _sessionInfo.LevelConfigs[i].BigBall;
            AddPowerUpInList(i, BigBall, ePowerUpType.BigBall);

            // SmashBall
            SmashBall = _sessionInfo.LevelConfigs[i].SmashBall;
            AddPowerUpInList(i, SmashBall, ePowerUpType.SmashBall);

            // IncreaseWedge
            IncreaseWedge = _sessionInfo.LevelConfigs[i].IncreaseWedge;
            AddPowerUpInList(i, IncreaseWedge, ePowerUpType.IncreaseWedge);


            // SlowBall
            SlowBall = _sessionInfo.LevelConfigs[i].SlowBall;
            AddPowerUpInList(i, SlowBall, ePowerUpType.SlowBall);


            // FreezeWedge
            FreezeWedge = _sessionInfo.LevelConfigs[i].Freeze;
            AddPowerUpInList(i, FreezeWedge, ePowerUpType.FreezeWedge);


            // FastBall
            FastBall = _sessionInfo.LevelConfigs[i].FastBall;
            AddPowerUpInList(i, FastBall, ePowerUpType.FastBall);

            //Update PowerUp percentage in list
            UpdatePowerUpPoint(i);
        }

    }

    private void AddPowerUpInList(int pLevel, int pValue, ePowerUpType pPwerUpType)
    {
        // Adds one entry per unit, each with count 1, so pValue 3 adds three entries. Zero or a
        // negative value adds nothing.
        for (; pValue > 0; pValue--)
        {
            PowerUpDetails mPowerUpDetails = new PowerUpDetails();
            mPowerUpDetails._PowerUpName = string.Empty;
            mPowerUpDetails._PowerUpCount = 1;
            mPowerUpDetails._ePowerUpType = pPwerUpType;
            PowerUpHandler.mInstance._PowerUP[pLevel]._PowerUpDetails.Add(mPowerUpDetails);
        }
    }

    private void UpdatePowerUpPoint(int pValue)
    {
        // Builds a descending list with one more value than there are entries, ending in 0. With 3
        // entries, mSplitCount = 100 / 4 = 25, giving 75, 50, 25, 0. With 100 entries the integer
        // division gives 0, so every value is 100 before the final 0. A level with no entries gets
        // no percentages.
        int mCount = PowerUpHandler.mInstance._PowerUP[pValue]._PowerUpDetails.Count;
        if (mCount != 0)
        {
            int mSplitCount = 100 / (mCount + 1);
            for (int i = 0; i < mCount; i++)
                PowerUpHandler.mInstance._PowerUP[pValue]._PowerUpPercentage.Add(100 - ((i + 1) * mSplitCount));
            PowerUpHandler.mInstance._PowerUP[pValue]._PowerUpPercentage.Add(0);
        }
    }
    public void UpdateDataInJson()
    {

    }

    public void SubmitData(Session.DALVORIXGameEndReason gameEndReason)
    {
        SubmitScore(gameEndReason, _sessionInfo);
    }

    private void SubmitScore(Session.DALVORIXGameEndReason gameEndReason, BrickBusterSessionInfo si)
    {
        // Reports the paddle's life count as both the old and the new value before the result is
        // built.
        Session.Instance.UpdateField("Lives", Paddle.instance.miLife, Paddle.instance.miLife);
        // Levels completed is the selected level minus the starting level, such as 4 - 1 = 3.
        // Leftover time is allowed minus elapsed seconds, such as 180 - 150 = 30. Building the
        // result runs FraudCheck.
        var result = new BrickBusterSessionResult(
                si.SessionId,
                MPScoreManagement._ActualGameStartTime,
                MPScoreManagement._GameEndTime,
                MPScoreManagement._TotalScore,
                gameEndReason,
                MPScoreManagement._TotalBrickBusted,
                MPScoreManagement._TotalCoins,
                MPScoreManagement._TotalNoOfPowerUpProduced,
                MPScoreManagement._TotalNoOfPowerUpUsed,
                CommonClass._LevelSelectedButton - MPScoreManagement._StartingLevel,
                MPScoreManagement._TimeDurationForGame - MPScoreManagement._ToTalTimeDurationOfGame,
                MPScoreManagement._ToTalTimeDurationOfGame,
                si.LevelConfigs,
                si.MaxGameplayDuration
                );
        // A failed submission is only logged and is not retried.
        try
        {
            Session.Instance.SubmitResult(result);
        }
        catch (Exception ex)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(ex);
        }

    }
}
