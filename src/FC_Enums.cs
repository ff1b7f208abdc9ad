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

namespace FruitChop
{
    /// <summary>
    /// What a spawned object is: a fruit or a bomb. In a namespace of its own, so that it does not
    /// hide FruitSalad's SpawnableTags from the FruitSalad files that import theirs.
    /// </summary>
    public enum SpawnableTags
    {
        Apple,
        Banana,
        Orange,
        Watermelon,
        Bomb
    }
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
