/// <summary>
/// What the runner sends the platform at the end of a run: times, score and reason, the run's
/// figures and the power-ups that were spawned.
/// </summary>
public class RunnerSessionResult : SessionResult
{
    public long GameStartTime;
    public int GameplayDuration;
    public int Distance;
    public int CoinsCollected;
    public int NumPowerUpProduced;
    public int NumPowerUpCollected;
    public RunnerPowerUpTableEntry[] RunnerPowerUpTableEntries;

    public RunnerSessionResult(string sessionId, long sessionStartTime, long gameStartTime, long endTime, int score,
        Session.DALVORIXGameEndReason gameEndReason, int gameplayDuration, int distance, int coinsCollected,
        int numPowerUpProduced, int numPowerUpCollected, RunnerPowerUpTableEntry[] powerUpTableEntries)
        : base(sessionId, sessionStartTime, endTime, score, gameEndReason)
    {
        GameStartTime = gameStartTime;
        GameplayDuration = gameplayDuration;
        Distance = distance;
        CoinsCollected = coinsCollected;
        NumPowerUpProduced = numPowerUpProduced;
        NumPowerUpCollected = numPowerUpCollected;
        RunnerPowerUpTableEntries = powerUpTableEntries;
    }
}
