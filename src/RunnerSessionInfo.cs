/// <summary>
/// The runner's session settings: the power-up table, one entry per time window of the run
/// (seconds from the start) with how many of each power-up appear in it.
/// </summary>
public class RunnerSessionInfo : SessionInfo
{
    public RunnerPowerUpTableEntry[] RunnerPowerUpTableEntries;
}

[System.Serializable]
public class RunnerPowerUpTableEntry
{
    public int StartTime;
    public int EndTime;
    public int HeartCount;
    public int RocketCount;
    public int MagnetCount;
    public int X2BoosterCount;

    public override string ToString()
    {
        return "[" + StartTime + "-" + EndTime + "] heart " + HeartCount + ", rocket " + RocketCount + ", magnet " + MagnetCount + ", 2x " + X2BoosterCount;
    }
}
