/*
 * A screen that offers to unlock the level chosen on level selection in exchange for coins. Start
 * clears the prompt, finds the LevelButtonHandler object and fills in the price, and LateUpdate
 * recomputes that text every frame until the player has been told they lack coins. OnSelectedEvent
 * either pays and unlocks, or swaps the OK, Cancel and Next buttons for Skip, Buy and free-coin
 * buttons. Exits go to the screen name held in _screenManager.userdata, which Start sets to
 * "GuiLevelSelection" and most exits clear after loading.
 */
using UnityEngine;

public class GUIUnlockPerticularLevel : GUIItemsManager
{
	public GUIItemButton _Skip;
	public GUIItemButton _Buy;
	public GUIItemButton _FreeCoins;

   	public GUIItemButton _OkButton;
    public GUIItemButton _CancelButton ;
	public GUIItemButton _NextButton;
	public GUIItemText _TextItem;
	void Start()
    {
        // Stores the return target that the OK, NoButton, Skip and back paths later load.
        _screenManager.userdata = "GuiLevelSelection";
        _TextItem.GetComponent<GUIText>().text = string.Empty;
		// Next stays disabled and is enabled only in the not-enough-coins branch, which also hides
		// it.
		this._NextButton.setDisabled(true);

        this._OkButton.setDisabled(false);
        this._CancelButton.setDisabled(false);
		
		GameObject objLevelButtonHdlr =  GameObject.Find("LevelButtonHandler");
		
		if(objLevelButtonHdlr != null)
		{
            mButtonHandler = objLevelButtonHdlr.GetComponent<ButtonHandler>();
			// Without a LevelButtonHandler in the scene, mButtonHandler stays null, the prompt
			// stays empty and miCurrencyRequired keeps its default of 1000.
			CheckCandyRequired();
		} 	
		
		Init();
		// The purchase-help buttons stay hidden until OK is pressed with too few coins.
		this._Buy.gameObject.SetActive(false);
		this._FreeCoins.gameObject.SetActive(false);
		this._Skip.gameObject.SetActive(false);
		
		
    }
	
	public override void OnSelectedEvent(GUIItem item)
	{
        // While the manager is exiting, clicks are ignored, including the click sound.
        if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
        {
            SoundManager.Instance.PlaySFX("Click");

            if (item.name == "OkButton")
            {
                // The comparison is strict, so an exact balance is enough. For example, 650 coins
                // against a 650 price deducts down to 0.
                if (CurrencyHandler.Instance.Currency < miCurrencyRequired)
                {
                    // Setting mbAgreed stops CheckCandyRequired, so the shortage message is not
                    // overwritten by the next LateUpdate.
                    mbAgreed = true;
                    _TextItem.GetComponent<GUIText>().text = "You don't have\nenough Coins.\n";

                    this._NextButton.setDisabled(false);

                    this._OkButton.setDisabled(true);
                    this._CancelButton.setDisabled(false);

                    this._NextButton.gameObject.SetActive(false);
                    this._OkButton.gameObject.SetActive(false);
                    this._CancelButton.gameObject.SetActive(false);
					this._Skip.gameObject.SetActive(true);
					this._Buy.gameObject.SetActive(true);
						this._FreeCoins.gameObject.SetActive(true);
                }
                else
                {
                    // Coins are deducted before the unlock, and the stored screen is loaded before
                    // userdata is cleared, because the clear would otherwise lose the target.
                    CurrencyHandler.Instance.DeductCurrency(miCurrencyRequired);
                    mButtonHandler.UnlockSelectedLevel();
                    _screenManager.LoadScreen(_screenManager.userdata);
                    _screenManager.userdata = string.Empty;
                }
            }
            else if (item.name == "NextButton")
            {
                // Replaces the return target before the store screen is opened.
                _screenManager.userdata = "GUIUnlockPerLevel";
                _screenManager.LoadScreen("GuiStore");
            }
            else if (item.name == "NoButton")
            {
                _screenManager.LoadScreen(_screenManager.userdata);
                _screenManager.userdata = string.Empty;
            }
            else if(item.name == "BuyButton")
			{
				 _screenManager.userdata = "GUIUnlockPerLevel";
                _screenManager.LoadScreen("GuiStore");
			}
			else if(item.name == "FreeCoinButton")
			{
			}
			else if(item.name == "SkipButton")
			{
				 _screenManager.LoadScreen(_screenManager.userdata);
                _screenManager.userdata = string.Empty;
			}
        }
	}

	
	void LateUpdate()
	{
		CheckCandyRequired();
	}

	/// <summary>
	/// Called from Start and from every LateUpdate, so the price text follows changes to the
	/// selected level until mbAgreed is set.
	/// </summary>
	void CheckCandyRequired()
	{
		if(meState!=eGUI_ITEMS_MANAGER_STATE.Exiting)
		{	
	                if (mButtonHandler != null && !mbAgreed)
	                {
	                    // Price rule: levels up to 20 cost 650 and higher levels cost 1000. For
	                    // example, level 20 costs 650 and level 21 costs 1000.
	                    int levelToUnlock = CommonClass._LevelSelectedButton;

	                    miCurrencyRequired = 650;
	                    if (levelToUnlock > 20)
	                    {
	                        miCurrencyRequired = 1000;
	                    }

	                    _TextItem.GetComponent<GUIText>().text = "Unlock level " + levelToUnlock + "\nnow for\n" + miCurrencyRequired + " coins";
	                }
			}
	}
	public override void OnBackButton(string pString)
	{
		// Back is honoured only once the screen has settled and a screen manager exists.
		if(meState==eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager!=null )
		{
            _screenManager.LoadScreen(_screenManager.userdata);
            _screenManager.userdata = string.Empty;
		}
		
		
	}

    private bool mbAgreed = false;
    private ButtonHandler mButtonHandler;
    /// <summary>
    /// Default price, used until CheckCandyRequired runs with a button handler present.
    /// </summary>
    private int miCurrencyRequired = 1000;
}
