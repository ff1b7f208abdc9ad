/*
 * Groups plain data containers: a placeholder config type, a score record that can describe itself
 * as text, and level settings that hold per-level board layouts and spawn counts, editable in the
 * inspector.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

namespace Match3
{
    public class GameData
    {
        #region Nested class  ======================================================
        [System.Serializable]
        public class AppConfigData
        {

        }

        public class ScoreData
        {
            public string SessionID;
            public int GameScore;
            public DateTime StartTime;
            public DateTime EndTime;
            public int LevelCompleted;
            public string ObjectGenerationData;


            #region Public Properties  --------------------------------------------
            /// <summary>
            /// The duration is derived on each read; a start of 10:00:00 and an end of 10:05:30
            /// gives 00:05:30, and an EndTime left earlier than StartTime gives a negative span.
            /// </summary>
            public TimeSpan PlayDuration
            {
                get { return EndTime - StartTime; }
            }
            #endregion

            #region Access Methods  -----------------------------------------------
            /// <summary>
            /// The "G" format prints each time as a general short date plus long time, using the
            /// current culture, so the text varies between locales.
            /// </summary>
            public override string ToString()
            {
                StringBuilder strBuilder = new StringBuilder();
                // Each AppendFormat returns the same builder, so reassigning strBuilder keeps the
                // same instance.
                strBuilder
                    = strBuilder.AppendFormat("Session ID: {0}", SessionID)
                                .AppendFormat("\nPlayer Score: {0}", GameScore)
                                .AppendFormat("\nGamePlay Start at: {0:G}\nGameplay Ends at: {1:G}", StartTime, EndTime)
                                .AppendFormat("\nPlay Duration: {0}", PlayDuration)
                                .AppendFormat("\nLevel Completed: {0}", LevelCompleted)
                                .AppendFormat("\n\nData Used for gameplay: {0}", ObjectGenerationData);

                return strBuilder.ToString();
            }
            #endregion
        }

        [System.Serializable]
        public class LevelData
        {
            //Required to store controller for each level individually inside inspector
            [SerializeField]
            public List<Data> LevelCollection;//Contains different setting applicable arround the game. Both game and Board

            /// <summary>
            /// StartLevel is stored next to the collection, but no code here checks it against the
            /// collection's size.
            /// </summary>
            public int StartLevel;
        
            //Nested
            [System.Serializable]
            public struct Data
            {
                /// <summary>
                /// Each level pairs a two-dimensional integer layout with integer counts for item
                /// kinds, single and double obstacles, and vertical and horizontal bonuses.
                /// </summary>
                public int[,] BoardLayout;
                public int ItemKindsToSpawn;
                public int ObstacleSingle;
                public int ObstacleDouble;
                public int VerticalBonus;
                public int HorizontalBonus;
            }
        }
        #endregion

    }
}
