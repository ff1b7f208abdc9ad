/*
 * Serializable game result that adds four gameplay counters to SessionResult; the constructor
 * forwards the id, game start and end times, score and end reason to the base and stores the
 * counters.
 */
using System;

[Serializable]
public class FlipsterSessionResult : SessionResult
{
    public int GameplayDuration;

    public int ShieldsUsed;

    public int SpeedUpsUsed;
    
    public int StarsCollected;

    public FlipsterSessionResult(string sessionId, long sessionStartTime, long gameStartTime, long gameEndTime, int score,
        Session.DALVORIXGameEndReason gameEndReason,
        int gameplayDuration, int shieldsUsed, int speedUpsUsed, int starsCollected)
        : base(sessionId, gameStartTime, gameEndTime, score, gameEndReason)
    {
        GameplayDuration = gameplayDuration;
        ShieldsUsed = shieldsUsed;
        SpeedUpsUsed = speedUpsUsed;
        StarsCollected = starsCollected;
    }
}
