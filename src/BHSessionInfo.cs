using System;

/// <summary>
/// The session settings of the tower jumper: the four level tables the spawners read. Levels are
/// counted from 1 and each row covers StartLevel to EndLevel.
/// </summary>
[Serializable]
public class BHSessionInfo : SessionInfo
{
    public PowerUpTableEntry[] PowerUpTableEntries;
    public ObstacleTableEntry[] ObstacleTableEntries;
    public RotatingLevelsTableEntry[] RotatingLevelsTableEntries;
    public TileLimitTableEntry[] TileLimitTableEntries;
}

/// <summary>
/// Shield and Boost are only tested for above zero: each row places at most one of each.
/// </summary>
[Serializable]
public class PowerUpTableEntry
{
    public int StartLevel;
    public int EndLevel;
    public int Shield;
    public int Boost;
}

[Serializable]
public class ObstacleTableEntry
{
    public int StartLevel;
    public int EndLevel;
    public int TotalSpikes;
    public int MaxSpikesPerLevel;
    public int TotalLasers;
    public int MaxLasersPerLevel;
}

/// <summary>
/// Difficulties are 1-based here; the rotating-platform data is indexed from 0.
/// </summary>
[Serializable]
public class RotatingLevelsTableEntry
{
    public int StartLevel;
    public int EndLevel;
    public int NumRotatingLevels;
    public int DifficultyRangeStart;
    public int DifficultyRangeEnd;
}

/// <summary>
/// Read with the same index as ObstacleTableEntries: one row per obstacle row.
/// </summary>
[Serializable]
public class TileLimitTableEntry
{
    public int MinTiles;
}
