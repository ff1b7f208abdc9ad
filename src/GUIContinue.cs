/*
 * Runs the continue offer shown after the ball is lost: Start reads the saved continue count, sets
 * the price and chooses between a first-time intro, a paid offer with a countdown, or a refusal
 * once three continues are used. OnSelectedEvent then steps through intro text, charges coins and
 * resumes, or switches to a buy prompt. PlayerPrefs "ContinueCount" carries the count between
 * visits: it goes up by one per paid continue, and LevelFailed resets it to 1. Start ends by
 * calling GameOver on every path, which hides all children and loads GUILevelFailed.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class GUIContinue : GUIItemsManager
{
    public GUIItemButton    _OkButton;
    public GUIItemButton    _CancelButton;
    public GUIItemButton    _NextButton;
	public GUIItemButton	_Skip;
	public GUIItemButton	_GetLife;
	public GUIItemButton	_Buy;
	public GUIItemButton	_FreeCoins;
    public GUIItemText      _TextItem;

	public GUIItemImage		_ContinueCandy;
    public GUIItemText      _CounterText;
    public GUIItemImage     _CounterImage;
    
    /// <summary>
    /// Goes up on every selection handled while not exiting, not only on Next presses, so the Next
    /// steps match only when no other button was pressed in between.
    /// </summary>
    private int             miIndex;
    private bool			mFirstContinue = false;
	/// <summary>
	/// Set once the "Not Enough Coins" prompt is shown; after that, Ok presses only stop the
	/// counter and hide the candy, and never charge.
	/// </summary>
	private bool			mNotEnoughCandies = false;
	private bool			mNoMoreContinues = false;
	/// <summary>
	/// Price of a continue: 10 for the first-ever continue in Start, otherwise 50 ×
	/// CommonClass._LevelSelectedButton × miContinues; for example, level 3 on the second continue
	/// costs 50 × 3 × 2 = 300.
	/// </summary>
	private int				miCandiesRequired = 100;
	/// <summary>
	/// Read from PlayerPrefs "ContinueCount", which starts at 1.
	/// </summary>
	private int				miContinues = 1;
	public  GUIText			_CandyCount;
	public  GUIText			_CandyCountShadow;

    // Use this for initialization
    void Start()
    {
		_Buy.gameObject.SetActive(true);
		_FreeCoins.gameObject.SetActive(false);
		_CandyCount.text = ""+CurrencyHandler.Instance.Currency;
		_CandyCountShadow.text = ""+CurrencyHandler.Instance.Currency;

		// Seeding the key stops GetInt from returning its default of 0, which would make the price
		// 0.
		if (!PlayerPrefs.HasKey ("ContinueCount"))
		{
			PlayerPrefs.SetInt ("ContinueCount", 1);
		}

		miContinues = PlayerPrefs.GetInt ("ContinueCount");

		bool inittialContinue = false;
		// This file writes the key and never removes it, so this branch runs only the first time
		// Start finds it missing.
		if (!PlayerPrefs.HasKey ("FirstContinue"))
		{
			PlayerPrefs.SetInt ("FirstContinue", 1);
			inittialContinue = true;	

			miCandiesRequired = 10;

			mFirstContinue = true;
			_TextItem.GetComponent <GUIText>().text =  "Oh on!!! Looks \nlike you lost\nthe ball";
			_NextButton.setDisabled (false);
			_OkButton.setDisabled (true);
			_CancelButton.setDisabled (true);
		} else {
			// Counts 1 to 3 get the paid offer; a count of 4 or more goes to the refusal branch.
			if (miContinues < 4) {
				miCandiesRequired = 50 * CommonClass._LevelSelectedButton * miContinues;
				_TextItem.GetComponent <GUIText> ().text = "Get Extra life\nto Continue \n       " + miCandiesRequired;
					_CounterText.GetComponent <MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
					_CounterImage.GetComponent <MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
					// The counter's completion delegate is LevelFailed, so when PostEntryCountUp
					// invokes it, the level-failed screen loads.
					_CounterText.GetComponent <PostEntryCountUp> ()._CallBack = new PostEntryCountUp.CountCompleted (LevelFailed);
				_ContinueCandy.gameObject.SetActive (true);
				_NextButton.setDisabled (true);
				_OkButton.setDisabled (false);
				_CancelButton.setDisabled (false);

				miCandiesRequired = 50 * CommonClass._LevelSelectedButton * miContinues;

				// With too few coins, Next, Ok and Cancel are hidden and GetLife and Skip are
				// shown; GetLife then opens the buy prompt.
				if (CurrencyHandler.Instance.Currency < miCandiesRequired)
				{
					_NextButton.gameObject.SetActive (false);
					_OkButton.gameObject.SetActive (false);
					_CancelButton.gameObject.SetActive (false);
					_GetLife.gameObject.SetActive (true);
					_Skip.gameObject.SetActive (true);
				}
			}				
			else
			{

				_TextItem.GetComponent <GUIText>().text =  "Oops!! You can't\ncontinue a level\nmore than 3 times";
				mNoMoreContinues = true;
				_NextButton.setDisabled (false);
				_OkButton.setDisabled (true);
				_CancelButton.setDisabled (true);
				_ContinueCandy.gameObject.SetActive (false);
			}
				
		}


       Init();

		// Runs after Init, so Buy and FreeCoins end up hidden whatever was set at the top of
		// Start.
		_Buy.gameObject.SetActive(false);
		_FreeCoins.gameObject.SetActive(false);

		if (inittialContinue) {
			_ContinueCandy.gameObject.SetActive (false);
		}
		// Called on every path, after the branches above have set up text and buttons.
		GameOver ();
    }

    public override void OnSelectedEvent(GUIItem item)
    { 
		// Recomputed on each selection, so the Ok check always uses 50 × level × continues, even
		// on a first continue where Start set 10.
		miCandiesRequired = 50 * CommonClass._LevelSelectedButton * miContinues;
        if(meState != eGUI_ITEMS_MANAGER_STATE.Exiting)
        {
            miIndex = miIndex + 1;
			if (item.name == "NextButton") {
				// On first continue, presses 1 and 2 show intro lines; when continues are
				// exhausted, press 1 fails the level. Press 3 shows the price, starts the counter
				// and enables Ok and Cancel.
				switch (miIndex) {
				case 1:
					{
						if (mFirstContinue) {
							_TextItem.GetComponent <GUIText> ().text = "Don't worry give\nme a few\n coins and...";
						} else if (mNoMoreContinues) {
							LevelFailed ();
							PlayerPrefs.SetInt ("ContinueCount", 1);
						}

						break;
					}

				case 2:
					{
						if (mFirstContinue) {
							_TextItem.GetComponent <GUIText> ().text = "I'll Get you\na new one";
						}

						break;
					}

				case 3:
					{
						_TextItem.GetComponent <GUIText> ().text = "Get Extra life\nto Continue \n       " + miCandiesRequired;
							_CounterText.GetComponent <MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
							_CounterImage.GetComponent <MenuItemEntryAnim> ().beginAnimationWithCallBack (null);
							_CounterText.GetComponent <PostEntryCountUp> ()._CallBack = new PostEntryCountUp.CountCompleted (LevelFailed);
						_ContinueCandy.gameObject.SetActive (true);
						_NextButton.setDisabled (true);
						_OkButton.setDisabled (false);
						_CancelButton.setDisabled (false);
						break;
					}

			
				default:
					break;
				}
			}
			else if (item.name == "OkButton")
            {
                    // Pausing the count first keeps its LevelFailed callback from firing while the
                    // purchase is decided.
                    _CounterText.GetComponent<PostEntryCountUp>().PauseCount();
                    _CounterText.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
                    _CounterImage.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
                    _ContinueCandy.gameObject.SetActive(false);
				if (!mNotEnoughCandies) {
					if (CurrencyHandler.Instance.Currency >= miCandiesRequired) {
						CurrencyHandler.Instance.DeductCurrency (miCandiesRequired);
						_CandyCount.GetComponent<GUIText> ().text = "" + CurrencyHandler.Instance.Currency;
						_CandyCountShadow.GetComponent<GUIText> ().text = "" + CurrencyHandler.Instance.Currency;
						// Raising the count raises the next price; on level 2 the first paid
						// continue costs 100 and the next costs 200.
						PlayerPrefs.SetInt ("ContinueCount", miContinues + 1);
						ResumeLevel ();
					} else {
						_NextButton.gameObject.SetActive (false);
						_OkButton.gameObject.SetActive (false);
						_CancelButton.gameObject.SetActive (false);
						_Skip.gameObject.SetActive (true);
						_Buy.gameObject.SetActive (true);
						_FreeCoins.gameObject.SetActive (false);
						mNotEnoughCandies = true;
						_TextItem.GetComponent <GUIText> ().text = "Not Enough Coins ?";
					}
				}
			}
			else if (item.name == "BuyButton")
			{
				LoadStore();
			}
			else if (item.name == "FreeCoinButton")
			{
			}
			else if (item.name == "NoButton")
			{
				_CounterText.GetComponent<PostEntryCountUp>().PauseCount();
				_CounterText.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_CounterImage.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				_ContinueCandy.gameObject.SetActive(false);
				LevelFailed ();
			}
			else if (item.name == "SkipButton")
			{
				_CounterText.GetComponent<PostEntryCountUp>().PauseCount();
				_Skip.gameObject.SetActive(false);
				_Buy.gameObject.SetActive(false);
				_FreeCoins.gameObject.SetActive(false);
				LevelFailed ();
			}
			else if (item.name == "GetLifeButton")
			{
				// Goes straight to the buy and skip prompt without checking the balance: the same
				// layout Ok shows when coins are short.
				_NextButton.gameObject.SetActive (false);
				_OkButton.gameObject.SetActive (false);
				_CancelButton.gameObject.SetActive (false);
				_GetLife.gameObject.SetActive (false);
				_ContinueCandy.gameObject.SetActive (false);
				_Skip.gameObject.SetActive(true);
				_Buy.gameObject.SetActive(true);
				_FreeCoins.gameObject.SetActive(false);
				mNotEnoughCandies = true;
				_TextItem.GetComponent <GUIText> ().text = "Not Enough Coins ?";
			}
		}
    }

	void GameOver()
	{
		// Deactivates every direct child of this object before stopping the counter and loading
		// the failed screen.
		foreach (Transform child in transform) {
			child.gameObject.SetActive (false);
		}
			_CounterText.GetComponent <PostEntryCountUp> ().PauseCount ();
			_CounterText.GetComponent <MenuItemExitAnim> ().beginAnimationWithCallBack (null);
			_CounterImage.GetComponent <MenuItemExitAnim> ().beginAnimationWithCallBack (null);
			_ContinueCandy.gameObject.SetActive (false);
		LevelFailed ();
	}

	void LoadStore()
	{

		// Stores this screen's name on the screen manager before the store loads.
		_screenManager.userdata = "GUIContinue";
		_screenManager.LoadScreen("GuiStore");

	}

	void ResumeLevel()
	{
		
		// Restores normal time flow. The paddle and ball are reset only when not returning from
		// pause, and the flag is cleared afterwards.
		Time.timeScale = 1f;
		if(!CommonClass._backFromPause)
		{
			GUIHandler._instance.ResetPaddleAndBall();
		}
		_screenManager.LoadScreen("GUIGameplay");
		SoundManager.Instance.GameResumed();
		CommonClass._backFromPause = false;
	}

	void LevelFailed()
	{
		_screenManager.LoadScreen("GUILevelFailed");
		SoundManager.Instance.PlaySFX("level failed");
		// Resetting the count makes the next failure's price start again at 50 × level.
		PlayerPrefs.SetInt ("ContinueCount", 1);
	}


    public override void OnBackButton(string pString)
    {
        // Acts only when the screen has settled and a manager is assigned; it uses the same
        // teardown as the item named "NoButton".
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
            _CounterText.GetComponent<PostEntryCountUp>().PauseCount();
            _CounterText.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
            _CounterImage.GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
            _ContinueCandy.gameObject.SetActive(false);
            LevelFailed();
        }
    }
}
