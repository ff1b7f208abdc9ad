using UnityEngine;

/// <summary>
/// The candy (coin) balance, kept in PlayerPrefs "Currency"; listeners of _UpdateCallBack hear
/// each change.
/// </summary>
public class CurrencyHandlerImplementation : MonoBehaviour
{
	public delegate void DestroyCallBack();
	public delegate void UpdateCallBack();

	public DestroyCallBack _DestroyCallBack;
	public UpdateCallBack _UpdateCallBack;

	public int Currency
	{
		get { return PlayerPrefs.GetInt("Currency", 0); }
	}

	public void AddCurrency(int pValue)
	{
		PlayerPrefs.SetInt("Currency", Currency + pValue);
		if (_UpdateCallBack != null)
		{
			_UpdateCallBack();
		}
	}

	public void DeductCurrency(int pValue)
	{
		AddCurrency(-pValue);
	}

	private void OnDestroy()
	{
		if (_DestroyCallBack != null)
		{
			_DestroyCallBack();
		}
	}
}
