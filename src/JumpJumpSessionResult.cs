/*
 * Adds gameplay duration and jump counts to the base session result. The constructor sends the
 * session id, game start and end times, score and end reason to the base class and keeps the jump
 * counts here.
 */
using Newtonsoft.Json;
using UnityEngine;

[System.Serializable]
public class JumpJumpSessionResult : SessionResult
{
    public int GameplayDuration;
    public int TotalJumps;
    public int TotalPerfectJumps;

    public JumpJumpSessionResult(string sessionId, long sessionStartTime, long gameStartTime, long gameEndTime, int score, Session.DALVORIXGameEndReason gameEndReason,
     int totalJumps, int totalPerfectJumps) : base(sessionId, gameStartTime, gameEndTime, score, gameEndReason)
    {
        this.TotalJumps = totalJumps;
        this.TotalPerfectJumps = totalPerfectJumps;
    }
}
