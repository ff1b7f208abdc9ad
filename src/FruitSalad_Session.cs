/*
 * Serializable session data. FSSessionInfo adds a gameplay time cap and four configuration tables
 * to the base session info. FSSessionResult pairs the base result fields with the played duration
 * and the same four table types.
 */
using System;

[Serializable]
public class FSSessionInfo : SessionInfo
{
    public int MaxGameplayTime;

    public FSBombDropTableEntry[] BombDropTableEntries;
    public FSElementsCombinationTableEntry[] ElementsCombinationsTableEntries;
    public FSElementsTableEntry[] ElementsTableEntries;
    public FSPowerUpDropTableEntry[] PowerUpDropTableEntries;

    /// <summary>
    /// Reports each table's length and the time cap instead of the entries, so all four arrays must
    /// be set or reading Length fails.
    /// </summary>
    public override string ToString()
    {
        return string.Format("BombDropTableSize: {0}, ElementsTableEntries: {1}, " +
                             "ElementsCombinationsTableEntries: {2}, PowerUpDropTableEntries: {3}, " +
                             "MaximumGameplayTime: {4}",
            BombDropTableEntries.Length, ElementsTableEntries.Length, ElementsCombinationsTableEntries.Length, 
            PowerUpDropTableEntries.Length, MaxGameplayTime);
    }
}

public class FSSessionResult : SessionResult
{
    public long GameplayDuration;
    public FSBombDropTableEntry[] BombDropTableEntries;
    public FSElementsCombinationTableEntry[] ElementsCombinationsTableEntries;
    public FSElementsTableEntry[] ElementsTableEntries;
    public FSPowerUpDropTableEntry[] PowerUpDropTableEntries;

    /// <summary>
    /// Session id, times, score and end reason go to the base class; the rest is stored as passed,
    /// with the arrays kept by reference.
    /// </summary>
    public FSSessionResult(string sessionId, long startTime, long endTime, int score, long gameplayDuration,
        FSBombDropTableEntry[] bombDropTableEntries, FSElementsTableEntry[] elementsTableEntries,
        FSElementsCombinationTableEntry[] elementsCombinationTableEntries, 
        FSPowerUpDropTableEntry[] powerUpDropTableEntries, Session.DALVORIXGameEndReason gameEndReason)
        : base(sessionId, startTime, endTime, score, gameEndReason)
    {
        GameplayDuration = gameplayDuration;
        BombDropTableEntries = bombDropTableEntries;
        ElementsTableEntries = elementsTableEntries;
        ElementsCombinationsTableEntries = elementsCombinationTableEntries;
        PowerUpDropTableEntries = powerUpDropTableEntries;
    }
}
