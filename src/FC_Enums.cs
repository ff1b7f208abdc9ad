/// <summary>
/// Why a fruit chop round ended: a platform end (None), missed fruit, a bomb, or the pause
/// allowance used up.
/// </summary>
public enum GameOverCondition
{
    None,
    Fruit,
    Bomb,
    PauseTimer
}

/// <summary>
/// The sound effects AudioManager plays.
/// </summary>
public enum FC_SFX
{
    BgMusic1,
    Click1,
    Click2,
    ClockTick1,
    ClockTick2,
    FruitSpawn,
    FruitChop,
    FruitMissed,
    BombSpawn,
    BombHit,
    BombExplode
}
