/*
 * Holds one play session's score summary: session id, score, start and end times and the object
 * generation data used. It derives the session length from the two timestamps and renders
 * everything as multi-line text.
 */
using System;
using System.Text;

namespace FruitSalad.GameData
{
    public class FS_GameData
    {
        /// <summary>
        /// Summary of one play session; PlayDuration is the time between its two timestamps.
        /// </summary>
        public class ScoreData
        {
            public string SessionID;
            public int GameScore;
            public DateTime StartTime;
            public DateTime EndTime;
            public string ObjectGenerationData;

            public TimeSpan PlayDuration
            {
                // This is a plain subtraction, so an EndTime earlier than StartTime gives a
                // negative span.
                get { return EndTime - StartTime; }
            }

            public override string ToString()
            {
                return new StringBuilder()
                    .AppendFormat("Session ID: {0}", SessionID)
                    .AppendFormat("\nPlayer Score: {0}", GameScore)
                    .AppendFormat("\nGamePlay Start at: {0:G}\nGameplay Ends at: {1:G}", StartTime, EndTime)
                    .AppendFormat("\nPlay Duration: {0}", PlayDuration)
                    .AppendFormat("\n\nData Used for gameplay: {0}", ObjectGenerationData)
                    .ToString();
            }
        }
    }
}
