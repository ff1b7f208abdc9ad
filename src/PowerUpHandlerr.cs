/*
 * Holds, for each level, the power-up entries and the descending percentage list that
 * DalvorixHandler and JsonReader fill from the session configs. Other scripts reach it through
 * mInstance, assigned in Start.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class PowerUpDetails
{
	public string _PowerUpName;
	//************
	//This is count of that particular power Up
	public int _PowerUpCount;

	public ePowerUpType _ePowerUpType;
}

[System.Serializable]
public class PowerUP
{
	[SerializeField]
	public List<PowerUpDetails> _PowerUpDetails;
	public List<int> _PowerUpPercentage;
	public int _LevelCount;
	public int _TotalObsticles;
}

public class PowerUpHandler:MonoBehaviour
{
	public static PowerUpHandler mInstance;
	public PowerUP[] _PowerUP;
	public List<int> _PowerUpPoint;
	private string realPath;

	void Start()
	{
		mInstance = this;
	}
	// Update is called once per frame
	void Update ()
	{
	}

	public void CreatePowerUpPoint()
	{
		
	}

	public void RemovePowerUpPoint()
	{

	}

	/// <summary>
	/// Returns the number of active objects tagged block anywhere in the scene, as found by
	/// FindGameObjectsWithTag.
	/// </summary>
	public int CountChildren(GameObject go)
	{
		int children = 0;
		GameObject[] gos = GameObject.FindGameObjectsWithTag("block");
		children = gos.Length;
		return children;
	}
}
