/*
 * Serializable SessionResult subtype that adds per-session shot counters: perfect shots, total
 * shots, 2x and 3x streaks, and infield and outfield hits.
 */
using UnityEngine;

#region CLASS_DEFINITION

[System.Serializable]
public class RunOutSessionResult : SessionResult
{
	#region  PUBLIC_VARIABLES
	public int PerfectShots;
	public int TotalShots;
	public int Total2xStreaks;
	public int Total3xStreaks;
	public int TotalInfieldHits;
	public int TotalOutfieldHits;
	#endregion
    /// <summary>
    /// sessionId, the game start and end times, score and gameEndReason are handed to the base
    /// SessionResult constructor, and the six counters are copied into the fields below.
    /// </summary>
    public RunOutSessionResult (string sessionId, long sessionStartTime, long gameStartTime, long gameEndTime, int score, Session.DALVORIXGameEndReason gameEndReason,
    int gameplayDuration, int perfectShots, int totalShots, int total2xStreaks, int total3xStreaks,
    int totalInfieldHits, int totalOutfieldHits): base (sessionId, gameStartTime, gameEndTime, score, gameEndReason)
    {
       	PerfectShots = perfectShots;
		TotalShots = totalShots;
		Total2xStreaks = total2xStreaks;
		Total3xStreaks = total3xStreaks;
		TotalInfieldHits = totalInfieldHits;
		TotalOutfieldHits = totalOutfieldHits;
    }
}

#endregion
