/// <summary>
/// The fruit chop game's data. Its score data has the shape of Match3's, so it is that class.
/// </summary>
public class GameData
{
    public class ScoreData : Match3.GameData.ScoreData
    {
    }
}
