/*
 * Offers to deliver a pending gift early for coins, priced from a countdown that LateUpdate polls
 * every frame. Ok either charges and calls DeliverGift on the countdown's WaitForBonus, or, when
 * coins are short, freezes the price and enables Next, which opens the store. The screen returns
 * to the main menu when the countdown runs out, on the item named "NoButton", or on back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUISpeedUpDelivery : GUIItemsManager
{
	public GUIItemButton    _OkButton;
	public GUIItemButton    _CancelButton;
	public GUIItemButton    _NextButton;
	public GUIItemText      _TextItem;

	/// <summary>
	/// Set when the player lacks coins; CheckCandyRequired then stops repricing and rewriting the
	/// text, so the shortfall message stays visible.
	/// </summary>
	private bool			mbAgreed = false;
	private WaitForBonus	mTimer;
	/// <summary>
	/// 1000 applies only until CheckCandyRequired runs, which needs the countdown object.
	/// </summary>
	private int				miCurrencyRequired = 1000;
	// Use this for initialization
	void Start()
	{
		_TextItem.GetComponent <GUIText>().text =  "Have the gift\ndelivered to you\nnow for 100 coins";

		_NextButton.setDisabled (true);
		_OkButton.setDisabled (false);
		_CancelButton.setDisabled (false);

		// Without the countdown object the price is never updated and Ok delivers nothing.
		GameObject lGObject = GameObject.Find ("TimeCountDown");

		if(lGObject != null)
		{
			mTimer = lGObject.GetComponent<WaitForBonus>();

			CheckCandyRequired();
		}


		Init();	
	}

	public override void OnSelectedEvent(GUIItem item)
	{ 
		if(meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
		{
			SoundManager.Instance.PlaySFX("Click");
			if (item.name == "OkButton") {
				// Next starts disabled and becomes enabled only here, so the store path opens only
				// after a failed purchase.
				if (CurrencyHandler.Instance.Currency < miCurrencyRequired) {
					mbAgreed = true;
					_TextItem.GetComponent <GUIText> ().text = "You don't have\nenough coins.\nBuy More ?";

					_NextButton.setDisabled (false);
					_OkButton.setDisabled (true);
					_CancelButton.setDisabled (false);
				} else if (mTimer != null) {

					CurrencyHandler.Instance.DeductCurrency (miCurrencyRequired);
					mTimer.DeliverGift ();
				}

			} else if (item.name == "NextButton") {
				// Records this screen's name on the manager and flags the menu as last closed
				// before loading the store.
				_screenManager.userdata = "GUIDeliverySpeedUp";
				MenuHandler._instance.SetisLastCosedPageIsMenu(true);
				_screenManager.LoadScreen("GuiStore");

			}
			else if (item.name == "NoButton")
			{
				_screenManager.LoadScreen ("GuiMainMenu");
			}
		}
	}

	void LateUpdate()
	{
		// Runs every frame, so the price follows the countdown until mbAgreed is set or the screen
		// exits.
		CheckCandyRequired ();
	}

	void CheckCandyRequired()
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting && mTimer != null && !mbAgreed) {
			int lICountdown = mTimer.TimeRemaining ();
			// Zero or less means the gift is due, so the menu loads; the text below is still
			// rewritten that frame.
			if (lICountdown <= 0) {
				_screenManager.LoadScreen ("GuiMainMenu");
			} else {
				// Integer division: 125 gives 2, so the price is 20 coins; anything below 60 gives
				// 0, which uses the 10-coin floor.
				int minute = lICountdown / 60;
				if (minute > 0) {
					miCurrencyRequired = minute * 10;	
				} else {
					miCurrencyRequired = 10;
				}
					
			}

			_TextItem.GetComponent <GUIText> ().text = "Have the gift\ndelivered to you\nnow for " + miCurrencyRequired + " coins";
		}

	}

	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			_screenManager.LoadScreen ("GuiMainMenu");
		}
	}
}
