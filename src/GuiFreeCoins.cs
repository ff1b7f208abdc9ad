/*
 * Free-currency screen. Start shows the candy total and toggles the login and like elements by
 * whether the "firstlogin" and "firstlike" keys exist. Pressing WatchVideo1 marks the screen busy,
 * disables buttons and shows the loading screen. OfferAvailable, VideoDisplayed (except on
 * "CLOSE_FINISHED") and ClaimCallBack undo those three steps, and credit callbacks add positive
 * amounts to the currency. Back returns to the screen named in `_screenManager.userdata`.
 */
using UnityEngine;

public class GuiFreeCoins : GUIItemsManager
{
	public GameObject _loadigScreen;

	public GUIText _TotalCandies;

	public GameObject _login;

	public GameObject _loginDone;

	public GameObject _like;

	public GameObject _likeDone;

	public GUIItemButton _WatchVideo1;

	public GUIItemButton _WatchVideo2;

	public GUIText _WatchVideo1Text;

	public GUIText _WatchVideo2Text;

	/// <summary>
	/// Set true in Start and by WatchVideo1. Only OfferAvailable, VideoDisplayed and ClaimCallBack
	/// clear it. It blocks OnBackButton but not OnSelectedEvent.
	/// </summary>
	private bool mbIsBusy;

	private bool IsSponsorPayOfferOnEnable;

	private void Start()
	{
		_TotalCandies.text = string.Empty + CurrencyHandler.Instance.Currency;
		Init();
		mbIsBusy = true;
		if (!PlayerPrefs.HasKey("firstlogin"))
		{
			_login.SetActive(true);
			_loginDone.SetActive(false);
		}
		else
		{
			_login.SetActive(false);
			_loginDone.SetActive(true);
		}
		if (!PlayerPrefs.HasKey("firstlike"))
		{
			_like.SetActive(true);
			_likeDone.SetActive(false);
		}
		else
		{
			_like.SetActive(false);
			_likeDone.SetActive(true);
		}
		// Disabling then enabling leaves the button enabled; the last call wins.
		_WatchVideo1.setDisabled(true);
		_WatchVideo1.setDisabled(false);
		IsSponsorPayOfferOnEnable = true;
	}

	private void OnApplicationPause(bool tPause)
	{
		if (!tPause)
		{
			IsSponsorPayOfferOnEnable = true;
		}
	}

	private void OnReceivedCreditsVideo2(int pNumCoins, string pStatus)
	{
		// Only positive amounts are added, so zero or negative credits leave both the total and
		// the label unchanged.
		if (pNumCoins > 0)
		{
			CurrencyHandler.Instance.AddCurrency(pNumCoins);
			_TotalCandies.text = CurrencyHandler.Instance.Currency.ToString();
		}
	}

	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}

	private void VideoOffer2available(bool pAvailable)
	{
		_WatchVideo2.setDisabled(!pAvailable);
	}

	private void OfferAvailable(bool mbAvailable)
	{
		mbIsBusy = false;
		EnableAllButtons();
		_loadigScreen.SetActive(false);
		if (mbAvailable)
		{
			_WatchVideo1.setDisabled(true);
			_WatchVideo1.setDisabled(false);
			IsSponsorPayOfferOnEnable = false;
			return;
		}
		// Here the order is reversed, so the button ends disabled when no offer is available.
		_WatchVideo1.setDisabled(false);
		_WatchVideo1.setDisabled(true);
		if (!IsSponsorPayOfferOnEnable)
		{
			IsSponsorPayOfferOnEnable = false;
		}
	}

	private void VideoDisplayed(string pStatus)
	{
		// "CLOSE_FINISHED" leaves the busy flag, buttons and loading screen unchanged; every other
		// status, "CLOSE_ABORTED" or not, resets all three.
		if (pStatus != "CLOSE_FINISHED")
		{
			if (pStatus == "CLOSE_ABORTED")
			{
				mbIsBusy = false;
				EnableAllButtons();
				_loadigScreen.SetActive(false);
			}
			else
			{
				mbIsBusy = false;
				EnableAllButtons();
				_loadigScreen.SetActive(false);
			}
		}
	}

	private void ClaimCallBack(int pCurrencyValue, string pStatus)
	{
		mbIsBusy = false;
		EnableAllButtons();
		_loadigScreen.SetActive(false);
		if (pCurrencyValue > 0)
		{
			CurrencyHandler.Instance.AddCurrency(pCurrencyValue);
			_TotalCandies.text = CurrencyHandler.Instance.Currency.ToString();
		}
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		// Unlike the other screens, input is accepted in every state except Exiting.
		if (meState == eGUI_ITEMS_MANAGER_STATE.Exiting || !(_screenManager != null))
		{
			return;
		}
		SoundManager.Instance.PlaySFX("Click");
		if (item.name == "WatchVideo1")
		{
			mbIsBusy = true;
			DisableAllButtons();
			_loadigScreen.SetActive(true);
			IsSponsorPayOfferOnEnable = false;
		}
		else if (item.name != "WatchVideo2")
		{
			if (item.name == "Back")
			{
				// An empty `userdata` keeps this screen open. Returning to any of the five listed
				// screens skips SetPageFromStoreHome; for example, "GuiMainMenu" is loaded and
				// then SetPageFromStoreHome is called.
				if (_screenManager.userdata != string.Empty)
				{
					_screenManager.LoadScreen(_screenManager.userdata);
					if (_screenManager.userdata != "GUIContinue" && _screenManager.userdata != "GuiStore" && _screenManager.userdata != "GUILevelFailed" && _screenManager.userdata != "GUILevelCompletes" && _screenManager.userdata != "GUIGameGompletes")
					{
						MenuHandler._instance.SetPageFromStoreHome();
					}
				}
				return;
			}
			if (item.name == "Login")
			{
				MenuHandler._instance.FB_LogIn(EnableAll1Buttons, false);
				return;
			}
			if (item.name == "like")
			{
				// There is no key check here. The reward stays single-use because the like button
				// is hidden after a press, and Start hides it once "firstlike" exists.
				CurrencyHandler.Instance.AddCurrency(500);
				_like.SetActive(false);
				_likeDone.SetActive(true);
				_TotalCandies.text = string.Empty + CurrencyHandler.Instance.Currency;
				PlayerPrefs.SetInt("firstlike", 1);
			}
		}
	}

	private void EnableAll1Buttons(bool state)
	{
	}

	public override void OnBackButton(string pString)
	{
		// Adds a not-busy condition that the on-screen Back item does not have.
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null && !mbIsBusy && _screenManager.userdata != string.Empty)
		{
			_screenManager.LoadScreen(_screenManager.userdata);
			if (_screenManager.userdata != "GUIContinue" && _screenManager.userdata != "GuiStore" && _screenManager.userdata != "GUILevelFailed" && _screenManager.userdata != "GUILevelCompletes" && _screenManager.userdata != "GUIGameGompletes")
			{
				MenuHandler._instance.SetPageFromStoreHome();
			}
		}
	}
}
