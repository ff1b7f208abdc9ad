/*
 * Plain serializable rows for the session tables, each with a ToString that prints its fields
 * under short labels.
 */
using System;

[Serializable]
public class FSBombDropTableEntry
{
    public int BombCount;
    public int EndTime;
    public int MaxBombs;
    public int MinBombs;
    public int StartTime;

    /// <summary>
    /// StartTime 0, EndTime 30, BombCount 2, MinBombs 1 and MaxBombs 3 print as "ST:0 ET:30 BC:2
    /// MinB:1 MaxB:3".
    /// </summary>
    public override string ToString()
    {
        return string.Format("ST:{0} ET:{1} BC:{2} MinB:{3} MaxB:{4}", StartTime, EndTime, BombCount, MinBombs, MaxBombs);
    }
}

[Serializable]
public class FSElementsCombinationTableEntry
{
    public string[] Combinations;

    public override string ToString()
    {
        return string.Format("EC:{0}", Combinations);
    }
}

[Serializable]
public class FSElementsTableEntry
{
    public int[] NumElements;

    public override string ToString()
    {
        return string.Format("NE:{0}", (object) NumElements);
    }
}

[Serializable]
public class FSPowerUpDropTableEntry
{
    public int EndTime;
    public int PowerUpCount;
    public string PowerUpType;
    public int StartTime;

    public override string ToString()
    {
        // Prints start, end, count and type, separated by commas, unlike the bomb entry.
        return string.Format("ST:{0}, ET:{1}, PUC:{2}, PUT:{3}", StartTime, EndTime, PowerUpCount, PowerUpType);
    }
}
