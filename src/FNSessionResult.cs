using System;

/// <summary>
/// What fruit chop sends the platform at the end: the base result plus the play time without
/// pauses and the tables the game used.
/// </summary>
[Serializable]
public class FNSessionResult : SessionResult
{
    public long GameplayDuration;
    public FSBombDropTableEntry[] BombDropTableEntries;
    public FSElementsTableEntry[] ElementsTableEntries;
    public FSElementsCombinationTableEntry[] ElementsCombinationsTableEntries;

    public FNSessionResult(string sessionId, long startTime, long endTime, int score,
        Session.DALVORIXGameEndReason gameEndReason, long gameplayDuration,
        FSBombDropTableEntry[] bombDropTableEntries, FSElementsTableEntry[] elementsTableEntries,
        FSElementsCombinationTableEntry[] elementsCombinationsTableEntries)
        : base(sessionId, startTime, endTime, score, gameEndReason)
    {
        GameplayDuration = gameplayDuration;
        BombDropTableEntries = bombDropTableEntries;
        ElementsTableEntries = elementsTableEntries;
        ElementsCombinationsTableEntries = elementsCombinationsTableEntries;
    }
}
