// Stands in for the tournament platform SDK's session result base: what a game sends the platform
// at the end; each game's subclass adds its own figures. ToString gives it as JSON.
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

public class SessionResult
{
    public string SessionId;
    public long StartTime;
    public long EndTime;
    public int Score;
    public Session.DALVORIXGameEndReason GameEndReasonType { get; private set; }
    // Set when the configs the game used differ from those the session gave it.
    public bool ConfigsMismatch { get; private set; }

    public SessionResult(string sessionId, long startTime, long endTime, int score, Session.DALVORIXGameEndReason gameEndReason)
    {
        SessionId = sessionId;
        StartTime = startTime;
        EndTime = endTime;
        Score = score;
        GameEndReasonType = gameEndReason;
    }

    public void SetGameEndReason(Session.DALVORIXGameEndReason gameEndReason) { GameEndReasonType = gameEndReason; }

    protected void SetConfigsMismatch() { ConfigsMismatch = true; }

    public override string ToString() { return JsonConvert.SerializeObject(this, new StringEnumConverter()); }
}
