/*
 * Writes LevelManager.levelNo once, at Awake, into the Text on the same GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelNumber : MonoBehaviour
{
	void Awake()
	{
		GetComponent <Text> ().text = LevelManager.levelNo.ToString ();
	}
}
