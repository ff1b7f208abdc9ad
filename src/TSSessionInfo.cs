/// <summary>
/// Session info that carries the starting and final piece drop speeds.
/// </summary>
[System.Serializable]
public class TSSessionInfo:SessionInfo {
    
    public long InitDropSpeed;
    public long FinalDropSpeed;
    public override string ToString() {
        return string.Format("");
    }
}
