namespace FruitSalad.Gameplay
{
    /// <summary>
    /// None (the normal knives) is the default; the other names match their SpawnableTags.
    /// </summary>
    public enum PowerUpType
    {
        None,
        LongKnife,
        SmallKnife,
        MultiKnife,
        DoubleSpeed,
        Shield
    }
}
