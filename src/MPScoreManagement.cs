/// <summary>Session statistics gathered for the platform result.</summary>
public static class MPScoreManagement
{
	public static int _TotalScore;
	public static int _TotalCoins;
	public static int _TotalBrickBusted;
	public static int _TotalNoOfPowerUpProduced;
	public static int _TotalNoOfPowerUpUsed;
	public static int _StartingLevel;
	public static int _EndLevel;
	public static int _TimeDurationForGame;
	public static int _NoOfLives;
	public static int _ToTalTimeDurationOfGame;
	public static long _GameStartTime;
	public static long _ActualGameStartTime;
	public static long _GameEndTime;
	public static string UID;
	public static string TournamentID;
	/// <summary>Set once the power-up percentages have been turned into obstacle counts.</summary>
	public static bool ValueReset;
}
