/// <summary>
/// Session result that adds play duration, blast count, highest multiplier and pieces spawned to
/// the base result fields. The constructor passes those base fields to the base class.
/// </summary>
public class TSSessionResult:SessionResult {
    public long GameplayDuration;
    public int BlastCount;
    public int MaxMultiplier;
    public int PiecesSpawned;

    public TSSessionResult(string sessionId,long startTime, long endTime,int score, Session.DALVORIXGameEndReason gameEndReason, long gameplayDuration, int piecesSpawned, int blastCount, int maxMultiplier) : base(sessionId,startTime,endTime,score,gameEndReason) {
        GameplayDuration = gameplayDuration;
        PiecesSpawned = piecesSpawned;
        BlastCount = blastCount;
        MaxMultiplier = maxMultiplier;
    }
}
