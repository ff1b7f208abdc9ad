/*
 * Chooses which pattern spawns next and which position type it asks for, using a difficulty table
 * loaded from JSON. Each tier lasts until the score passes its EndScore and sets how often a
 * Perfect position comes up; count tracks the pieces placed within the tier.
 */
using System;
using UnityEngine;

[Serializable]
public class SpawnData
{
	public int StartScore;

	public int EndScore;

	public int PerfectInterval;
}

[Serializable]
public class SpawnArray
{
	public SpawnData[] Data;
}

public class TSSpawnManager : MonoBehaviour
{
	public static TSSpawnManager Instance;

	public GameObject[] patterns;

	public Vector3[] spawnPos;

	public Vector3[] noSpawnPos;

	public TextAsset difficultySheet;

	public SpawnArray data;

	private int dataIndex;

	private int count;

	private void Awake()
	{
		Instance = this;
	}

	private void Start()
	{
		// The sheet holds a bare JSON array, which JsonUtility cannot read at top level, so it is
		// wrapped in an object with a Data field.
		data = JsonUtility.FromJson<SpawnArray>("{ \"Data\" : " + difficultySheet.text + "}");
	}

	public void UpdateSpawnData()
	{
		// Advances at most one tier per placed piece and resets count, so the Perfect rhythm
		// restarts.
		if (TSHelper.score > data.Data[dataIndex].EndScore)
		{
			dataIndex++;
			count = 0;
		}
	}

	public PositionType GetPosType()
	{
		PositionType result = PosType();
		count++;
		return result;
	}

	public void DiscardPattern(GameObject pattern)
	{
		count--;
		UnityEngine.Object.Destroy(pattern);
	}

	private PositionType PosType()
	{
		// With PerfectInterval 4, counts 3, 7 and 11 give Perfect, so every fourth piece in a tier
		// is Perfect and the rest are Best.
		if ((count + 1) % data.Data[dataIndex].PerfectInterval == 0)
		{
			return PositionType.Perfect;
		}
		return PositionType.Best;
	}

	public GameObject GetPattern()
	{
		int patternIndex = 0;
		// Calls PosType directly, so choosing a pattern does not advance count; only GetPosType
		// does.
		switch (PosType())
		{
		case PositionType.Random:
			patternIndex = getRandomIndex();
			break;
		case PositionType.Best:
			patternIndex = getBestIndex();
			break;
		case PositionType.Perfect:
			patternIndex = getPerfectIndex();
			break;
		}
		return patterns[patternIndex];
	}

	private int getPerfectIndex()
	{
		// Patterns 0 to 6 get weights of 25, 25, 15, 15, 10, 5 and 5 percent; a roll of 57 picks
		// pattern 2.
		int roll = UnityEngine.Random.Range(0, 100);
		int result = 0;
		if (roll >= 0 && roll < 25)
		{
			result = 0;
		}
		else if (roll >= 25 && roll < 50)
		{
			result = 1;
		}
		else if (roll >= 50 && roll < 65)
		{
			result = 2;
		}
		else if (roll >= 65 && roll < 80)
		{
			result = 3;
		}
		else if (roll >= 80 && roll < 90)
		{
			result = 4;
		}
		else if (roll >= 90 && roll < 95)
		{
			result = 5;
		}
		else if (roll >= 95 && roll < 100)
		{
			result = 6;
		}
		return result;
	}

	private int getBestIndex()
	{
		int roll = UnityEngine.Random.Range(0, 100);
		int result = 0;
		if (roll >= 0 && roll < 25)
		{
			result = 0;
		}
		else if (roll >= 25 && roll < 50)
		{
			result = 1;
		}
		else if (roll >= 50 && roll < 65)
		{
			result = 2;
		}
		else if (roll >= 65 && roll < 80)
		{
			result = 3;
		}
		else if (roll >= 80 && roll < 90)
		{
			result = 4;
		}
		else if (roll >= 90 && roll < 95)
		{
			result = 5;
		}
		else if (roll >= 95 && roll < 100)
		{
			result = 6;
		}
		return result;
	}

	/// <summary>
	/// Uses the same table except that pattern 4 is never picked and pattern 6 takes 10 percent.
	/// </summary>
	private int getRandomIndex()
	{
		int roll = UnityEngine.Random.Range(0, 100);
		int result = 0;
		if (roll >= 0 && roll < 25)
		{
			result = 0;
		}
		else if (roll >= 25 && roll < 50)
		{
			result = 1;
		}
		else if (roll >= 50 && roll < 65)
		{
			result = 2;
		}
		else if (roll >= 65 && roll < 80)
		{
			result = 3;
		}
		else if (roll >= 80 && roll < 90)
		{
			result = 5;
		}
		else if (roll >= 90 && roll < 100)
		{
			result = 6;
		}
		return result;
	}

	public void ResetValues()
	{
		dataIndex = 0;
		count = 0;
	}
}
