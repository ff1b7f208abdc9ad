using UnityEngine;

/// <summary>The total score each level can give (the scene's table, level 1 first).</summary>
public class LevelScoreData : MonoBehaviour
{
	public static LevelScoreData _instance;
	public int[] _LevelTotalScore = new int[0];

	private void Awake()
	{
		_instance = this;
	}

	public int GetlevelTotalScore(int level)
	{
		if (level < 1 || level > _LevelTotalScore.Length)
		{
			return 0;
		}
		return _LevelTotalScore[level - 1];
	}
}
