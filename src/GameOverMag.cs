/*
 * Game-over screen. Start fills the score, high score, candy and level texts from CommonClass,
 * PlayerPrefs and the currency handler, and raises the stored star count. It also counts completed
 * levels and sends the stored high score to the server. ScoreSavedCallBack chains the requests: a
 * finished update asks for the top five ranking, and that reply rebuilds a table view from the
 * returned users. This rebuild happens only while no leaving button has been pressed, which
 * `mbButtonClicked` tracks. Restart, Home and back all reset gameplay, hide the loaders, destroy
 * the table and play the star exit animations. Restart then returns to the gameplay screen, while
 * Home and back load scene 1.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameOverMag : GUIItemsManager
{
	public GameObject _login;

	public GameObject _Share;

	public GameObject _TableView;

	public GUIText _Score;

	public GUIText _HighScore;

	public GUIText _CandyCollected;

	public GUIText _CandiesCollectedInlevels;

	public GUIText _LevlNum;

	public GUIText _LevlNumShadow;

	public GameObject[] stars = new GameObject[3];

	public GameObject[] starsBlur = new GameObject[3];

	/// <summary>
	/// Instance of `_TableView` made by ScoreSavedCallBack; it is replaced on every ranking reply
	/// and destroyed when leaving.
	/// </summary>
	private GameObject mTableview;

	public GameObject _NewHighScore;

	public GameObject[] _NoInternet;

	public GameObject[] _FBloading;

	/// <summary>
	/// Set by Restart, Home and back. After that, a late ranking reply no longer touches the
	/// loaders or builds a table.
	/// </summary>
	private bool mbButtonClicked;

	private void Awake()
	{
	}

	private void Start()
	{
		GameplayHandler.Instance.OnPopUp();
		PlayerPrefs.SetInt("ContinueCount", 1);
		// Appends the level number to the label's existing text; the shadow label then copies the
		// combined text.
		_LevlNum.text += CommonClass._LevelSelectedButton;
		_LevlNumShadow.text = _LevlNum.text;
		GameplayHandler.Instance.OnGameOver();
		GUIHandler._instance.SetCollectiblePowerUpCountReset();
		_Score.text = CommonClass._CurrentLevelScore.ToString();
		// Per-level key, for example "levelScore7". GetInt gives 0 when nothing is stored.
		int highScore = PlayerPrefs.GetInt("levelScore" + CommonClass._LevelSelectedButton);
		_HighScore.text = highScore.ToString();
		// Candies earned this level are the current total minus the total at level start. For
		// example, 1250 now and 1000 at start shows 250.
		_CandiesCollectedInlevels.text = Mathf.Abs(CurrencyHandler.Instance.Currency - GUIHandler._instance.GetCandiesLevelStarts()).ToString();
		_CandyCollected.text = CurrencyHandler.Instance.Currency.ToString();
		// Uses `>=`, so a score equal to the stored best also shows the new-high-score badge.
		if (CommonClass._CurrentLevelScore >= highScore)
		{
			_NewHighScore.SetActive(true);
		}
		else
		{
			_NewHighScore.SetActive(false);
		}
		// The stored star count only rises: stored 2 and earned 3 saves 3, while stored 3 and
		// earned 1 keeps 3.
		int starCount = PlayerPrefs.GetInt("StarCount" + CommonClass._LevelSelectedButton);
		if (CommonClass._StarsInlevel > starCount)
		{
			PlayerPrefs.SetInt("StarCount" + CommonClass._LevelSelectedButton, CommonClass._StarsInlevel);
		}
		// From here `starCount` is this run's stars, which sets how many star animations play
		// below.
		starCount = CommonClass._StarsInlevel;
		// The counter steps 1, 2, and on the third completion it is written as 3 and then reset to
		// 0, so the stored value cycles 1, 2, 0.
		int completedCount = PlayerPrefs.GetInt("levelCompletedCount");
		completedCount++;
		PlayerPrefs.SetInt("levelCompletedCount", completedCount);
		if (completedCount >= 3)
		{
			PlayerPrefs.SetInt("levelCompletedCount", 0);
		}
		for (int i = 0; i < _FBloading.Length; i++)
		{
			_FBloading[i].SetActive(true);
		}
		// Sends the stored high score, not the current run's score, under key "PSCLevelScore" plus
		// the level. The reply returns to ScoreSavedCallBack as UPDATE_VALUE_TO_SERVER.
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER, highScore.ToString(), ScoreSavedCallBack, "PSCLevelScore" + CommonClass._LevelSelectedButton);
		Init();
		// Indexes `stars` and `starsBlur` up to `_StarsInlevel`, so both arrays need at least that
		// many entries (three by default).
		for (int j = 0; j < starCount; j++)
		{
			stars[j].GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
			starsBlur[j].GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
		}
	}

	public void OnSubScreenSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
		{
		}
	}

	public override void OnSelectedEvent(GUIItem item)
	{
		if (meState != eGUI_ITEMS_MANAGER_STATE.Settled || !(_screenManager != null))
		{
			return;
		}
		SoundManager.Instance.PlaySFX("Click");
		if (item.name == "Restart")
		{
			// Only Restart resets power-ups; Home and back skip it.
			GUIHandler._instance.resetPowerUps();
			GameplayHandler.Instance.OnRestart();
			ResetFBloading();
			mbButtonClicked = true;
			if (mTableview != null)
			{
				Object.Destroy(mTableview);
			}
			_screenManager.LoadScreen("GUIGameplay");
			GUIHandler._instance.SetLevel();
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				starsBlur[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
			}
		}
		else if (item.name == "Home")
		{
			GameplayHandler.Instance.OnRestart();
			ResetFBloading();
			mbButtonClicked = true;
			if (mTableview != null)
			{
				Object.Destroy(mTableview);
			}
			GUIHandler._instance.SetLoadingScreenActive(true);
			for (int j = 0; j < stars.Length; j++)
			{
				stars[j].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				starsBlur[j].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
			}
			// Set before scene index 1 loads.
			CommonClass._OpenGUIScreenMagInt = 1;
			Application.LoadLevel(1);
		}
		else if (item.name == "FbShare")
		{
			// The bonus is granted once, marked by the key existing: 1000 candies are added and
			// the label refreshed. The share itself is sent on every press.
			if (!PlayerPrefs.HasKey("ShareGame1KCandy"))
			{
				PlayerPrefs.SetInt("ShareGame1KCandy", 1);
				CurrencyHandler.Instance.AddCurrency(1000);
				_CandyCollected.text = CurrencyHandler.Instance.Currency.ToString();
			}
			Share();
		}
		else if (item.name == "FbInvite")
		{
			Invite();
		}
		else if (item.name == "login")
		{
			// EnableAllButtons is passed as the login callback and turns screen-manager input on
			// or off according to its bool.
			GUIHandler._instance.FB_LogIn(EnableAllButtons);
		}
	}

	private void EnableAllButtons(bool state)
	{
		if (state)
		{
			_screenManager.EnableInput();
		}
		else
		{
			_screenManager.DisableInput();
		}
	}

	private void Invite()
	{
		string title = "Invitation";
		string message = "Check out this cool game, Paddle Shock Breakout, I found on the AppStore!";
		// The filter is itself JSON array text, stored as a plain string field; `maxRecipients` is
		// also sent as text.
		string filters = "[\"app_non_users\"]";
		string data = string.Empty;
		string maxRecipients = "10";
		string to = string.Empty;
		FBKit.JSONObject jSONObject = new FBKit.JSONObject();
		jSONObject.AddField("message", message);
		jSONObject.AddField("filters", filters);
		jSONObject.AddField("maxRecipients", maxRecipients);
		jSONObject.AddField("title", title);
		jSONObject.AddField("data", data);
		jSONObject.AddField("id", to);
		// The reply goes to ScoreSavedCallBack, which acts only on update, ranking and no-internet
		// types, so invite replies change nothing.
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.INVITE_FRIENDS, jSONObject.print(), ScoreSavedCallBack);
	}

	private void Share()
	{
		string link = "https://itunes.apple.com/us/app/brick-breaker-blitz/id815557617?ls=1&mt=8";
		string linkName = "Brick Breaker Blitz";
		string linkCaption = "Check out this cool Game on the AppStore!!";
		// Reads the stored level best, producing for example "Try to beat my score of 4200 pts in
		// Level 7!!".
		string linkDescription = "Try to beat my score of " + PlayerPrefs.GetInt("levelScore" + CommonClass._LevelSelectedButton) + " pts in Level " + CommonClass._LevelSelectedButton + "!!";
		FBKit.JSONObject jSONObject = new FBKit.JSONObject();
		jSONObject.AddField("link", link);
		jSONObject.AddField("linkName", linkName);
		jSONObject.AddField("linkCaption", linkCaption);
		jSONObject.AddField("linkDescription", linkDescription);
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.SHARE_ON_WALL, jSONObject.print(), ScoreSavedCallBack);
	}

	private void ResetFBloading()
	{
		for (int i = 0; i < _FBloading.Length; i++)
		{
			_FBloading[i].SetActive(false);
		}
	}

	/// <summary>
	/// Shared callback for every request this screen sends.
	/// </summary>
	private void ScoreSavedCallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
	{
		if (eRequestType == eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER)
		{
			// Asks for the top "5" under the same key; that reply comes back here as
			// GET_TOP_N_RANKING_LIST.
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST, "5", ScoreSavedCallBack, "PSCLevelScore" + CommonClass._LevelSelectedButton);
		}
		else if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST || eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
		{
			if (!mbButtonClicked)
			{
				for (int i = 0; i < _FBloading.Length; i++)
				{
					_FBloading[i].SetActive(false);
				}
				for (int j = 0; j < _NoInternet.Length; j++)
				{
					_NoInternet[j].SetActive(false);
				}
				// The old table is destroyed and nulled, so the next check always passes and each
				// ranking reply gets a fresh instance.
				if (mTableview != null)
				{
					Object.Destroy(mTableview);
					mTableview = null;
				}
				if (mTableview == null)
				{
					mTableview = Object.Instantiate(_TableView);
				}
				FBKit.JSONObject jSONObject = new FBKit.JSONObject();
				jSONObject.type = FBKit.JSONObject.Type.ARRAY;
				// Each user becomes an object with Name, Image, Rank, Score and Installed set to
				// true, and is added to a JSON array. The printed array fills the table.
				for (int k = 0; k < data.Count; k++)
				{
					FBKit.JSONObject jSONObject2 = new FBKit.JSONObject();
					jSONObject2.AddField("Name", data[k]._UserName);
					jSONObject2.AddField("Image", data[k]._UserImageURL.ToString());
					jSONObject2.AddField("Rank", data[k]._UserRank.ToString());
					jSONObject2.AddField("Score", data[k]._UserScore.ToString());
					jSONObject2.AddField("Installed", true);
					jSONObject.list.Add(jSONObject2);
				}
				mTableview.GetComponent<FBTableViewDelegate>().FillTableViewWithData(jSONObject.print(), 0);
			}
		}
		// A separate `if`, not `else`: a no-internet reply with either status shows the offline
		// markers and hides the loaders, even after a button press.
		if (eRequestType == eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION && (strResult == "UpdateNotConnected" || strResult == "GetTopNRankNotConnected"))
		{
			for (int l = 0; l < _NoInternet.Length; l++)
			{
				_NoInternet[l].SetActive(true);
			}
			for (int m = 0; m < _FBloading.Length; m++)
			{
				_FBloading[m].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Unlike the button paths, this also clears the field after destroying the table.
	/// </summary>
	public void DestroyTableView()
	{
		if (mTableview != null)
		{
			Object.Destroy(mTableview);
			mTableview = null;
		}
	}

	/// <summary>
	/// Runs the same steps as the Home item, without the click sound.
	/// </summary>
	public override void OnBackButton(string pString)
	{
		if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
		{
			GameplayHandler.Instance.OnRestart();
			ResetFBloading();
			mbButtonClicked = true;
			if (mTableview != null)
			{
				Object.Destroy(mTableview);
			}
			GUIHandler._instance.SetLoadingScreenActive(true);
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				starsBlur[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
			}
			CommonClass._OpenGUIScreenMagInt = 1;
			Application.LoadLevel(1);
		}
	}
}
