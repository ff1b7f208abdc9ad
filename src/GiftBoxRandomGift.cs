using UnityEngine;

/// <summary>The opened gift box: holds a candy amount drawn when it appears, paid on Play.</summary>
public class GiftBoxRandomGift : MonoBehaviour
{
	public int[] _CandyValues = new int[] { 50, 100, 150, 200 };
	public int miCandyValue;

	private void OnEnable()
	{
		miCandyValue = _CandyValues[Random.Range(0, _CandyValues.Length)];
		GUIText text = GetComponentInChildren<GUIText>();
		if (text != null)
		{
			text.text = "+" + miCandyValue;
		}
	}

	public void SetCanyValueAfterPlay()
	{
		CurrencyHandler.Instance.AddCurrency(miCandyValue);
	}
}
