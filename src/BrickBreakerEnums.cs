/// <summary>Statistics DALVORIXLevelHandler.UpdateData records into MPScoreManagement.</summary>
public enum eDataSaveType
{
	mStart,
	mTimeLoadGameTime,
	mActualGameStartTime,
	mTotalCoins,
	mTotalBrickBusted,
	mNoOgPowerUpProduced,
	mNoOfPowerUpUsed,
	mGameEndTime,
	mTotalGameDurationOfGame
}

/// <summary>Power-ups a level's session config grants at the block-count thresholds.</summary>
public enum ePowerUpType
{
	MultiBall,
	BigBall,
	SmashBall,
	IncreaseWedge,
	SlowBall,
	FreezeWedge,
	FastBall
}

/// <summary>Things GameplayHandler counts for the achievements.</summary>
public enum eCollectableType
{
	Collectable_Candy,
	Collectable_Coin,
	Collectable_SantaCap,
	Collectable_Socks,
	Hit_bulb
}

public enum eGameEventType
{
	GameEvent_Started,
	GameEvent_Continue,
	GameEvent_GameOver,
	GameEvent_OnlyPlayerLeft,
	GameEvent_TutorialPause,
	GameEvent_TutorialResume,
	GameEvent_GamePaused,
	GameEvent_GameResumed,
	GameEvent_GameRestart,
	GameEvent_NextLevel,
	GameEvent_GotoMenu
}

/// <summary>Requests to the online (sign-in and leaderboard) service.</summary>
public enum eONLINE_REQ_TYPE
{
	LOGIN,
	LOGOUT,
	INVITE_FRIENDS,
	SHARE_ON_WALL,
	SHARE_SCREEN_SHOT_ON_WALL,
	UPDATE_VALUE_TO_SERVER,
	GET_VALUE_FOR_KEY_FROM_SERVER,
	GET_TOP_RANKING_LIST,
	GET_TOP_N_RANKING_LIST,
	CANCEL_REQUEST,
	NO_INTERNET_CONNECTION
}

/// <summary>The game timer text's effect: none, grown (below 60 s) or pulsing (below 20 s).</summary>
public enum eTimeStates
{
	Normal,
	SizeIncrese,
	SizeAnimation
}

public enum ScalingStates
{
	Incresing,
	Decresing
}
