namespace FruitSalad.Gameplay.Spawnables
{
    /// <summary>
    /// What a spawnable is; the power-up names are the PowerUpType names.
    /// </summary>
    public enum SpawnableTags
    {
        Apple,
        Banana,
        Orange,
        Watermelon,
        Bomb,
        LongKnife,
        SmallKnife,
        MultiKnife,
        DoubleSpeed,
        Shield
    }

    public enum ObjectState
    {
        IsFree,
        IsUsed
    }
}
