using System;

namespace Match3
{
    /// <summary>
    /// What Match3 sends the platform at the end: the base result plus the play time without
    /// pauses, the levels completed and the settings the game used.
    /// </summary>
    [Serializable]
    public class Match3SessionResult : SessionResult
    {
        public long GameplayDuration;
        public int LevelsCompleted;
        public int MaxGameplayDuration;
        public Match3LevelCollectionEntry[] LevelCollection;

        public Match3SessionResult(string sessionId, long startTime, long endTime, int score,
            Session.DALVORIXGameEndReason gameEndReason, long gameplayDuration, int levelsCompleted,
            int maxGameplayDuration, Match3LevelCollectionEntry[] levelCollection)
            : base(sessionId, startTime, endTime, score, gameEndReason)
        {
            GameplayDuration = gameplayDuration;
            LevelsCompleted = levelsCompleted;
            MaxGameplayDuration = maxGameplayDuration;
            LevelCollection = levelCollection;
        }
    }
}
