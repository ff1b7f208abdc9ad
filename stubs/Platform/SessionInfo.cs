// Stands in for the tournament platform SDK's session info base: what the platform tells a game
// about the session; each game's subclass adds its own settings, read from the session JSON.
public class SessionInfo
{
    public string SessionId;
    // Stamped by the platform when it starts the session: UTC milliseconds since 1970.
    public long StartTime;
}
