/// <summary>A leaderboard player.</summary>
public class UserData
{
	public string _UserId = string.Empty;
	public string _UserName = string.Empty;
	public string _UserImageURL = string.Empty;
	public double _UserScore;
	public int _UserRank;
}

/// <summary>A score the online service keeps for a user.</summary>
public class ScoreData
{
	public string _ScoreUserId = string.Empty;
	public double _Score;
}
