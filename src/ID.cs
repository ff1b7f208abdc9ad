using UnityEngine;

/// <summary>The number of a title letter.</summary>
public class ID : MonoBehaviour
{
	public int _ID;

	public int GetID()
	{
		return _ID;
	}
}
