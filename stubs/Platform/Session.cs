// Stands in for the tournament platform SDK's session (the games' server): a plain stand-in.
// The games call the instance members; the host (the Player, the tests) drives the static ones.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class Session
{
    public enum DALVORIXGameEndReason
    {
        NONE,
        OUT_OF_TIME,
        OUT_OF_LIVES,
        PAUSE_TIME_LIMIT_EXCEEDED,
        ALL_LEVELS_COMPLETED,
        USER_QUIT,
        TOURNAMENT_ENDED
    }

    const int DefaultPauseAllowance = 60;

    public static Session Instance { get; private set; } = new Session();
    public static SessionRecord Record { get; private set; } = new SessionRecord();
    public static Action<string> Log = Console.WriteLine;

    static string sessionJson;
    static long startTime;
    static readonly Dictionary<Type, SessionInfo> infos = new Dictionary<Type, SessionInfo>();

    double pauseLeft = DefaultPauseAllowance;
    bool paused;

    Session() { }

    public event Action<DALVORIXNotificationEventArgs> GameEnd;

    public bool IsPaused { get { return paused; } }

    // Whole seconds of pause allowance left; above zero until it is all used.
    public int remainingPauseTime { get { return (int)Math.Ceiling(pauseLeft); } }

    // One object per type for the whole session, so that what a game keeps from it and what it
    // reads again later are the same objects.
    public T GetSessionInfo<T>() where T : SessionInfo
    {
        Note("GetSessionInfo " + typeof(T).Name);
        if (sessionJson == null) throw new InvalidOperationException("No session: the host has not given the session JSON.");
        SessionInfo info;
        if (!infos.TryGetValue(typeof(T), out info))
        {
            info = JsonConvert.DeserializeObject<T>(sessionJson);
            info.StartTime = startTime;
            infos[typeof(T)] = info;
        }
        return (T)info;
    }

    public void UpdateScore(int oldScore, int newScore)
    {
        Record.LastScore = newScore;
        Note("UpdateScore " + oldScore + " -> " + newScore);
    }

    public void UpdateField(string name, int oldValue, int newValue)
    {
        Record.Fields[name] = newValue;
        Note("UpdateField " + name + " " + oldValue + " -> " + newValue);
    }

    public void SubmitResult(SessionResult result)
    {
        string json = result.ToString();
        Record.SubmittedResults.Add(result);
        Record.SubmittedJson.Add(json);
        Note("SubmitResult " + json);
    }

    public void PauseSession()
    {
        paused = true;
        Record.PauseCount++;
        Note("PauseSession (pause time left " + remainingPauseTime + ")");
    }

    public void ResumeSession()
    {
        paused = false;
        Record.ResumeCount++;
        Note("ResumeSession (pause time left " + remainingPauseTime + ")");
    }

    public void Quit()
    {
        Record.QuitCount++;
        Note("Quit");
    }

    static void Note(string call)
    {
        Record.Calls.Add(call);
        if (Log != null) Log("[platform] " + call);
    }

    // ---- Host API ----

    // Starts a session from its JSON: the fields of the game's SessionInfo subclass, plus an
    // optional MaxPauseDuration (seconds) for the pause allowance, 60 when absent. The start is
    // stamped now, in UTC milliseconds since 1970, as SessionInfo.StartTime.
    // Subscribers and the record are kept.
    public static void SetSessionJson(string json)
    {
        JObject obj = JObject.Parse(json);
        JToken max = obj["MaxPauseDuration"];
        sessionJson = json;
        startTime = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        infos.Clear();
        Instance.paused = false;
        Instance.pauseLeft = max != null && max.Type == JTokenType.Integer ? (int)max : DefaultPauseAllowance;
    }

    // Forgets the session, its subscribers and the record (between tests).
    public static void Reset()
    {
        sessionJson = null;
        infos.Clear();
        Instance = new Session();
        Record = new SessionRecord();
    }

    // Advances the platform's clock: the pause allowance counts down while paused.
    public static void HostAdvance(float seconds)
    {
        if (Instance.paused && seconds > 0) Instance.pauseLeft = Math.Max(0, Instance.pauseLeft - seconds);
    }

    // The platform ends the session: GameEnd is raised with the reason and message.
    public static void EndSession(DALVORIXGameEndReason reason, string message)
    {
        Note("GameEnd " + reason + " " + message);
        Action<DALVORIXNotificationEventArgs> handlers = Instance.GameEnd;
        if (handlers != null) handlers(new DALVORIXNotificationEventArgs(reason, message));
    }
}
