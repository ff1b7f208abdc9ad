/*
 * Connects the platform session to the game. It copies the session's start and end level, lives
 * and duration into DALVORIXLevelHandler, and fills PowerUpHandler's per-level power-up lists from
 * the level configs. It also submits a BrickBusterSessionResult built from MPScoreManagement. A
 * GameEnd notification only sets the static EndSessionActive flag and stores the reason;
 * GameHandler.Update polls that flag and fails the level.
 */
using UnityEngine;
using DALVORIXNotification;
using System;

public class DalvorixHandler : MonoBehaviour
{
	public static DalvorixHandler mInstance;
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
	/// <summary>
	/// Static, so GameHandler can poll it without a reference; GameHandler clears it after
	/// handling.
	/// </summary>
	public static bool EndSessionActive;
	public Session.DALVORIXGameEndReason dalvorixGameEndReason;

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
		mInstance = this;

		_sessionInfo = Session.Instance.GetSessionInfo<BrickBusterSessionInfo> ();

		// Deferred rather than called directly, because LoadDataFromJson reads
		// PowerUpHandler.mInstance and DALVORIXLevelHandler.mInstance, which other components
		// assign.
		base.Invoke ("LoadDataFromJson", 0.0001f);
        // Stays subscribed until DeInitSession removes the handler.
        Session.Instance.GameEnd += SessionEnd;
    }
    private void SessionEnd(DALVORIXNotificationEventArgs args)
    {
        EndSessionActive = true;
        dalvorixGameEndReason = args.notification;
    }

	public void DeInitSession()
	{
		Session.Instance.GameEnd -= SessionEnd;
	}

	public void SubmitData(Session.DALVORIXGameEndReason gameEndReason)
	{
        SubmitScore(gameEndReason, _sessionInfo);
    }

    private void SubmitScore(Session.DALVORIXGameEndReason gameEndReason, BrickBusterSessionInfo si)
    {
        // Reports the paddle's life count as both the old and the new value. Constructing the
        // result then runs its FraudCheck against the session's configs.
        Session.Instance.UpdateField("Lives", Paddle.instance.miLife, Paddle.instance.miLife);
		// Levels completed is the selected level minus the starting level, such as 4 - 1 = 3.
		// Leftover time is allowed minus elapsed seconds, such as 180 - 150 = 30. A failed
		// SubmitResult is only logged.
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
				CommonClass._LevelSelectedButton-MPScoreManagement._StartingLevel,
				MPScoreManagement._TimeDurationForGame - MPScoreManagement._ToTalTimeDurationOfGame,
				MPScoreManagement._ToTalTimeDurationOfGame,
				si.LevelConfigs, 
                si.MaxGameplayDuration
            );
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

	public void LoadDataFromJson()
	{
		// These must be set before GameTimerHandler.Start reads _TotalGamePlayTime; otherwise the
		// countdown starts from the earlier value.
		DALVORIXLevelHandler.mInstance._StartLevel = _sessionInfo.StartLevel;
		DALVORIXLevelHandler.mInstance._Endlevel = _sessionInfo.EndLevel;
		DALVORIXLevelHandler.mInstance._TotalLife = _sessionInfo.Lives;
		DALVORIXLevelHandler.mInstance._TotalGamePlayTime = _sessionInfo.MaxGameplayDuration;

        // Level i takes LevelConfigs[i], so there must be at least as many configs as _PowerUP
        // entries. The lists are appended to, not cleared.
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
			AddPowerUpInList(i,SmashBall,ePowerUpType.SmashBall);

			// IncreaseWedge
			IncreaseWedge = _sessionInfo.LevelConfigs[i].IncreaseWedge;
			AddPowerUpInList(i,IncreaseWedge,ePowerUpType.IncreaseWedge);


			// SlowBall
			SlowBall = _sessionInfo.LevelConfigs [i].SlowBall;
			AddPowerUpInList (i, SlowBall ,ePowerUpType.SlowBall);


			// FreezeWedge
			FreezeWedge = _sessionInfo.LevelConfigs [i].Freeze;
			AddPowerUpInList (i, FreezeWedge,ePowerUpType.FreezeWedge);


			// FastBall
			FastBall = _sessionInfo.LevelConfigs [i].FastBall;
			AddPowerUpInList (i, FastBall ,ePowerUpType.FastBall);
			UpdatePowerUpPoint (i);
		}
		// Cleared only after every level's lists are filled.
		MPScoreManagement.ValueReset = false;

	}

	private void AddPowerUpInList(int pLevel,int pValue,ePowerUpType pPwerUpType)
	{
		for (; pValue > 0; pValue--)
		{
			PowerUpDetails mPowerUpDetails = new PowerUpDetails ();
            mPowerUpDetails._PowerUpName = string.Empty;
			mPowerUpDetails._PowerUpCount = 1;
			mPowerUpDetails._ePowerUpType = pPwerUpType;
			PowerUpHandler.mInstance._PowerUP [pLevel]._PowerUpDetails.Add (mPowerUpDetails); 
		}
	}

	private void UpdatePowerUpPoint(int pValue)
	{
		// Uses the same scheme as JsonReader: 2 entries give mSplitCount 33 and the percentages
		// 67, 34, 0.
		int mCount = PowerUpHandler.mInstance._PowerUP [pValue]._PowerUpDetails.Count;
		if (mCount != 0)
		{
			int mSplitCount = 100 / (mCount + 1);
			for (int i = 0; i < mCount; i++)
				PowerUpHandler.mInstance._PowerUP [pValue]._PowerUpPercentage.Add(100 - ((i + 1) * mSplitCount));
			PowerUpHandler.mInstance._PowerUP [pValue]._PowerUpPercentage.Add(0);
		}
	}
	public void UpdateDataInJson()
	{
		
	}
}
