namespace TorbeVan
{
    /// <summary>
    /// The play modes; the value is the GameModeId kept in PlayerPrefs.
    /// </summary>
    public enum GameMode { Arcade = 0, TimeTrial = 1, Target = 2, Practice = 3 }

    /// <summary>
    /// How the camera follows a thrown ball.
    /// </summary>
    public enum CameraStyle { FOLLOW, PAN_UPWARDS }
}

namespace CricketBall
{
    /// <summary>
    /// Imported by GameController; it takes no member from it.
    /// </summary>
    public static class Utils { }
}
