/// <summary>State handed between the screens and scenes of the brick breaker.</summary>
public static class CommonClass
{
	public static int _LevelSelectedButton;
	public static int _OpenGUIScreenMagInt;
	public static int _CountForRateGame;
	public static int _CurrentLevelScore;
	public static int _StarsInlevel;
	public static string _StoreGUIUserDataForFreeCoins = string.Empty;
	public static bool _AppQuit;
	public static bool _backFromPause;
	public static bool dontChangeCamPos;
	public static bool twentyLevelUnlock;
}
