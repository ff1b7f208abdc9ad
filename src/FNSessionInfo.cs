using System;

/// <summary>
/// The session's settings for fruit chop: the bomb drop, element and element combination tables
/// (the rows FruitSalad's session uses).
/// </summary>
[Serializable]
public class FNSessionInfo : SessionInfo
{
    public FSBombDropTableEntry[] BombDropTableEntries;
    public FSElementsTableEntry[] ElementsTableEntries;
    public FSElementsCombinationTableEntry[] ElementsCombinationsTableEntries;
}
