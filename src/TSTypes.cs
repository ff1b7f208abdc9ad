using UnityEngine;

/// <summary>
/// Sound effects; the value is the index into TSSoundManager.sfx, so the clips follow this order.
/// </summary>
public enum SFX
{
    button,
    drop,
    blast,
    gameover
}

/// <summary>
/// How a spawned pattern is fitted onto the stack.
/// </summary>
public enum PositionType
{
    Random,
    Best,
    Perfect
}

/// <summary>
/// The axis along which two cubes are joined; NULL when they are not neighbours.
/// </summary>
public enum Axis
{
    X,
    Y,
    Z,
    NULL
}

/// <summary>
/// A fitting drop for one rotation of a pattern.
/// </summary>
public class PosData
{
    public FallData fallData;
    public Vector3 eulerAngles;
}
