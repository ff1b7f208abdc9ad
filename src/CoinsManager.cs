/*
 * Holds the coin count, writes it to PlayerPrefs under "Coins" and raises a static event so that
 * listeners such as CoinsUpdate can refresh their display.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake, so whichever instance wakes last is the one reachable here.
	/// </summary>
	public static CoinsManager instance;
	public int coins;
	public delegate void CoinsChanged();
	public static event CoinsChanged OnCoinsChanged;

	private void Awake()
	{
		instance = this;
	}

	public void SetCoins(int newCoins){
		coins = newCoins;
		PlayerPrefs.SetInt ("Coins", newCoins);
		if (OnCoinsChanged != null)
			OnCoinsChanged ();
	}
}
