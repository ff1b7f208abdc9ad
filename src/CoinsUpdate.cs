/*
 * Keeps a Text showing the coin count: Awake reads the saved value, then while the component is
 * enabled it listens to CoinsManager.OnCoinsChanged and copies the live count.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoinsUpdate : MonoBehaviour
{
	Text text;

	private void Awake()
	{
		text = GetComponent<Text> ();
		text.text = PlayerPrefs.GetInt ("Coins").ToString ();
	}

	private void OnEnable()
	{
		CoinsManager.OnCoinsChanged += SetCoins;
	}
	private void OnDisable()
	{
		// The event is static, so without this removal it would keep calling SetCoins on a
		// disabled or destroyed component.
		CoinsManager.OnCoinsChanged -= SetCoins;
	}


	void SetCoins()
	{
		// Reads CoinsManager.instance rather than PlayerPrefs; both hold the same value after
		// SetCoins.
		text.text = CoinsManager.instance.coins.ToString ();
	}
}
