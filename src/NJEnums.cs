/// <summary>
/// Why the runner's game ended: the platform ended the session, an obstacle was hit, or the game
/// was ended from the pause.
/// </summary>
public enum DeathType
{
    SessionEnd,
    ObstacleHit,
    Pause
}

/// <summary>
/// The tower jumper's scenes; the value is the build index.
/// </summary>
public enum Scenes
{
    Game = 0
}

/// <summary>
/// The screen a HUD action came from.
/// </summary>
public enum UI
{
    GameOver
}

public enum NJ_SFX
{
    JUMP,
    COIN,
    DEATH,
    CELEBRATION
}
