using UnityEngine;

/// <summary>
/// Enums shared by the shooter's scripts. LevelManager inherits it, so LevelManager.GameTypes and
/// AppEnums.GameTypes are one type.
/// </summary>
public class AppEnums : MonoBehaviour
{
    public enum GameTypes { NORMAL, CLASSIC, Moves_Limit }
}

public enum GameState { Start, Pause, GameFinish, GameOver }

/// <summary>
/// The bubble level: its game type, level number, balls left and play state (a level starts in
/// play). The board goes up a row a frame; totalNumberOfRowsLeft is 0 once it stands.
/// </summary>
public class LevelManager : AppEnums
{
    public static LevelManager instance;
    public static GameTypes GameType = GameTypes.NORMAL;
    public static int currentBalls = 25;
    public static int levelNo = 1;
    public static GameState gameState;

    public int totalNumberOfRowsLeft;

    void Awake()
    {
        instance = this;
        gameState = GameState.Start;
    }

    void Update()
    {
        if (totalNumberOfRowsLeft > 0) totalNumberOfRowsLeft--;
    }

    public bool running()
    {
        return gameState == GameState.Start;
    }
}
