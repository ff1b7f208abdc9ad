using System;
using System.Collections.Generic;

namespace Match3
{
    /// <summary>
    /// The session's settings for Match3: scores, the time limit and the levels to play, from
    /// StartLevel up to EndLevel (indices into LevelCollection).
    /// </summary>
    [Serializable]
    public class Match3SessionInfo : SessionInfo
    {
        public int BaseMatchScore;
        public int LevelCompletionScore;
        public int MaxGameplayDuration;
        public int StartLevel;
        public int EndLevel;
        public List<Match3LevelCollectionEntry> LevelCollection;
    }

    /// <summary>
    /// One level: how many kinds of piece, how much glass (single and double), how many row and
    /// column swipes may spawn, and the 9 by 7 board layout, where 0 is a locked cell.
    /// </summary>
    [Serializable]
    public class Match3LevelCollectionEntry
    {
        public int ItemKindsToSpawn;
        public int ObstacleSingle;
        public int ObstacleDouble;
        public int VerticalBonus;
        public int HorizontalBonus;
        public int[,] BoardLayout;
    }
}
