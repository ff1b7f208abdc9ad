/*
 * Store screen that, on Start, shows the player's currency, hides the rate button once both the
 * removed-ads and rate-done keys are saved, always hides the remove-ads object and fills six fixed
 * price labels. It saves the screen it was opened from in
 * CommonClass._StoreGUIUserDataForFreeCoins. Home and Back return to that screen only while
 * _screenManager.userdata is non-empty, then clear userdata so a second press does nothing.
 */
using UnityEngine;

public class GuiStore : GUIItemsManager
{
	public GUIItemText[] _TextObjectArray;

	public GUIText _TotalCandies;

	public GameObject _RemoveAds;

	public GameObject _RateUs;

	public GUIText[] _MoneyValuse;

	private void Start()
	{
		base.Init();
		this._TotalCandies.text = string.Empty + CurrencyHandler.Instance.Currency;
		if (PlayerPrefs.HasKey("removedAds"))
		{
			if (PlayerPrefs.HasKey("IsRateAPPDone"))
			{
				this._RateUs.SetActive(false);
			}
		}
		// Only a caller other than this screen is remembered, so reopening the store from itself
		// keeps the earlier return target.
		if (this._screenManager.userdata != "GuiStore")
		{
			CommonClass._StoreGUIUserDataForFreeCoins = this._screenManager.userdata;
		}
		this._RemoveAds.SetActive(false);
		this.SetMoneyValue();
	}

	private void SetMoneyValue()
	{
		// _MoneyValuse must hold at least six labels; indices 0 to 5 get fixed strings.
		this._MoneyValuse[0].text = "$0.99";
		this._MoneyValuse[1].text = "$1.99";
		this._MoneyValuse[2].text = "$2.99";
		this._MoneyValuse[3].text = "$3.99";
		this._MoneyValuse[4].text = "$4.99";
		this._MoneyValuse[5].text = "$9.99";
	}

	public void OnSubScreenSelectedEvent(GUIItem item)
	{
		if (this.meState != eGUI_ITEMS_MANAGER_STATE.Settled)
		{
			return;
		}
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (this.meState == eGUI_ITEMS_MANAGER_STATE.Settled && this._screenManager != null)
		{
			SoundManager.Instance.PlaySFX("Click");
			if (item.name == "Home")
			{
				if (this._screenManager.userdata != string.Empty)
				{
					this._screenManager.LoadScreen(CommonClass._StoreGUIUserDataForFreeCoins);
					if (CommonClass._StoreGUIUserDataForFreeCoins != "GUIContinue" && this._screenManager.userdata != "GUIUnlockPerLevel")
					{
						MenuHandler._instance.SetPageFromStoreHome();
					}
					this._screenManager.userdata = string.Empty;
				}
			}
		}
	}

	public override void OnBackButton(string pString)
	{
		if (this.meState == eGUI_ITEMS_MANAGER_STATE.Settled && this._screenManager != null && this._screenManager.userdata != string.Empty)
		{
			this._screenManager.LoadScreen(CommonClass._StoreGUIUserDataForFreeCoins);
			if (CommonClass._StoreGUIUserDataForFreeCoins != "GUIContinue")
			{
				MenuHandler._instance.SetPageFromStoreHome();
			}
			this._screenManager.userdata = string.Empty;
		}
	}
}
