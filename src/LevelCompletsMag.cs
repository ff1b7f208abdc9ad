/*
 * Level-complete screen for a run of levels from DALVORIXLevelHandler._StartLevel to _Endlevel.
 * Awake stamps the end time, marks the state AllLevelCompleted and writes the level position
 * label. Start shows score, lives and candies, keeps the best star count, counts completions and
 * posts the level score, whose reply chains into a top-5 ranking request. Below the last level,
 * Start hides every child and calls LoadNextLevel at once; on the last level it submits
 * ALL_LEVELS_COMPLETED, ends the session and lets Update run a 90-second countdown. Restart
 * replays the level, while Home, MainMenu and Back load scene 1.
 */
using com.impossibl.mpl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelCompletsMag : GUIItemsManager
{
	/// <summary>
	/// The exit loops index starsEmpty and starsBlur in step with stars up to stars.Length, so
	/// those two arrays must be at least as long.
	/// </summary>
	public GameObject[] stars = new GameObject[3];

	public GameObject[] starsEmpty = new GameObject[3];

	public GameObject[] starsBlur = new GameObject[3];

	/// <summary>
	/// Ranking table instance; it is destroyed when leaving the screen, and ranking replies fill it
	/// only while it is non-null.
	/// </summary>
	private GameObject mTableview;

	public GUIText _Score;

	public GUIText Livesvalues;

	public GUIText _CandiesCollectedInlevels;

	public GameObject[] _FBloading;

	public GameObject _CollectGift;

	/// <summary>
	/// Set by LoadNextLevel, Restart, Home and Back; once true, ranking replies are ignored.
	/// </summary>
	private bool mbButtonClicked;

	public GameObject[] _NoInternet;

	private float mfTime;

	public GUIText _PauseTimeText;

	public Image _TimeCircle;

	public GameObject _TimeOverForScorePosting;

	private bool mScorePosted;

	/// <summary>
	/// Seconds that must pass since mTime before the time-over check may fire; Update also
	/// refreshes mTime on this interval.
	/// </summary>
	public float _TimeInterval = 1f;

	private float mTime;

	public bool _AllLevelCompleted;

	private int mCurrectLevel;

	private int mTotalLevel;

	public GUIText _LevelText;

	private int starSFXCount;

	private float mRemainningTime;

	private bool mGameOverTime;

	private void Awake()
	{
		GameTimerHandler.mInstance._GameOverTime = Time.realtimeSinceStartup;
		// The state is set to AllLevelCompleted unconditionally here; LoadNextLevel puts it back
		// to None when more levels remain.
		DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.AllLevelCompleted;
		DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mGameEndTime);
		DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mTotalGameDurationOfGame);
		this.mTime = Time.realtimeSinceStartup;
		GameTimerHandler.mInstance._NoInternetTime = 0f;
		// 1-based position in the run: with _StartLevel 5, _CurrentLevel 7 and _Endlevel 10 the
		// label reads 3/6.
		this.mCurrectLevel = DALVORIXLevelHandler.mInstance._CurrentLevel - DALVORIXLevelHandler.mInstance._StartLevel + 1;
		this.mTotalLevel = DALVORIXLevelHandler.mInstance._Endlevel - DALVORIXLevelHandler.mInstance._StartLevel + 1;
		this._LevelText.text = this.mCurrectLevel + "/" + this.mTotalLevel;
	}

	private void Start()
	{
		int candiesCollected = Mathf.Abs(CurrencyHandler.Instance.Currency - GUIHandler._instance.GetCandiesLevelStarts());
		GameplayHandler.Instance.OnPopUp();
		PlayerPrefs.SetInt("ContinueCount", 1);
		SoundManager.Instance.PlaySFX("levelcomplete");
		GameplayHandler.Instance.OnGameOver();
		GUIHandler._instance.SetCollectiblePowerUpCountReset();
		this._Score.text = MPScoreManagement._TotalScore.ToString();
		this.Livesvalues.text = Paddle.instance.miLife.ToString();
		int levelScore = PlayerPrefs.GetInt("levelScore" + CommonClass._LevelSelectedButton);
		// Abs makes a currency drop since the level began show as a positive count, e.g. 120 now
		// against 150 at start gives 30.
		this._CandiesCollectedInlevels.text = Mathf.Abs(CurrencyHandler.Instance.Currency - GUIHandler._instance.GetCandiesLevelStarts()).ToString();
		int storedStars = PlayerPrefs.GetInt("StarCount" + CommonClass._LevelSelectedButton);
		// Only a better star result is saved, so replaying a level with fewer stars keeps the old
		// best.
		if (CommonClass._StarsInlevel > storedStars)
		{
			PlayerPrefs.SetInt("StarCount" + CommonClass._LevelSelectedButton, CommonClass._StarsInlevel);
		}
		int completedCount = PlayerPrefs.GetInt("levelCompletedCount");
		completedCount++;
		PlayerPrefs.SetInt("levelCompletedCount", completedCount);
		// Posts the score stored under levelScore plus the level number to the key PSCLevelScore
		// plus the level number; ScoreSavedCallBack reacts to the reply.
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER, levelScore.ToString(), new OnlineInterfaceHandler.ReceivedCallBack(this.ScoreSavedCallBack), "PSCLevelScore" + CommonClass._LevelSelectedButton);
		this._CollectGift.SetActive(false);
		this.Init();
		// WaitForBonus on the same GameObject calls BonusReady when its wait finishes, which
		// reveals and animates the gift.
		base.GetComponent<WaitForBonus>()._WaitCompleteCallBack = new WaitForBonus.WaitComplete(this.BonusReady);
		this.CustomCondition();
		// Equality with _Endlevel is the only test for the last level; any other level advances
		// immediately.
		if (DALVORIXLevelHandler.mInstance._Endlevel != DALVORIXLevelHandler.mInstance._CurrentLevel)
		{
			this._AllLevelCompleted = false;
			this.TextureStates();
			this.LoadNextLevel();
		}
		else
		{
			this._AllLevelCompleted = true;
			DalvorixHandler.mInstance.SubmitData(Session.DALVORIXGameEndReason.ALL_LEVELS_COMPLETED);
			DalvorixHandler.mInstance.DeInitSession();
		}
	}

	private void TextureStates()
	{
		foreach (Transform child in base.transform)
		{
			child.gameObject.SetActive(false);
		}
	}

	public void LoadNextLevel()
	{
		GUIHandler._instance.resetPowerUps();
		GameplayHandler.Instance.OnRestart();
		this.ResetFBloading();
		CommonClass._CountForRateGame++;
		// Marks the screen as left so a ranking reply that arrives later is ignored.
		this.mbButtonClicked = true;
		GameplayHandler.Instance.OnNextLevel();
		if (this.mTableview != null)
		{
			UnityEngine.Object.Destroy(this.mTableview);
		}
		// Advanced before SetLevel runs; it also changes the key that later ranking requests and
		// Share read.
		CommonClass._LevelSelectedButton++;
		GUIHandler._instance.SetLevel();
		DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.None;
		GameHandler.mInstance._SecondryScreen.LoadScreen("CountDown 3");
	}

	private void CustomCondition()
	{
	}

	public void BonusReady()
	{
		this._CollectGift.SetActive(true);
		this._CollectGift.GetComponent<MenuItemEntryAnim>().beginAnimationWithCallBack(null);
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
			if (item.name == "Restart")
			{
				GUIHandler._instance.resetPowerUps();
				GameplayHandler.Instance.OnRestart();
				this.ResetFBloading();
				this.mbButtonClicked = true;
				if (this.mTableview != null)
				{
					UnityEngine.Object.Destroy(this.mTableview);
				}
				// Restart leaves _LevelSelectedButton unchanged, so the same level is loaded
				// again.
				this._screenManager.LoadScreen("GUIGameplay");
				GUIHandler._instance.SetLevel();
				for (int i = 0; i < this.stars.Length; i++)
				{
					this.stars[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
					this.starsBlur[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
					this.starsEmpty[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				}
			}
			else if (item.name == "Home")
			{
				GameplayHandler.Instance.OnRestart();
				this.ResetFBloading();
				this.mbButtonClicked = true;
				if (this.mTableview != null)
				{
					UnityEngine.Object.Destroy(this.mTableview);
				}
				GUIHandler._instance.SetLoadingScreenActive(true);
				for (int j = 0; j < this.stars.Length; j++)
				{
					this.stars[j].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
					this.starsBlur[j].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
					this.starsEmpty[j].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				}
				// Home and Back set _OpenGUIScreenMagInt to 1 before loading scene index 1;
				// MainMenu loads the same scene without it or any cleanup.
				CommonClass._OpenGUIScreenMagInt = 1;
				Application.LoadLevel(1);
			}
			else if (item.name == "MainMenu")
			{
				Application.LoadLevel(1);
			}
			else if (item.name == "DataDetails")
			{
				GameHandler.mInstance.EnableDetails(base.gameObject);
			}
		}
	}

	private void EnableAllButtons(bool state)
	{
		if (state)
		{
			this._screenManager.EnableInput();
		}
		else
		{
			this._screenManager.DisableInput();
		}
	}

	private void ResetFBloading()
	{
	}

	private void Invite()
	{
		FBKit.JSONObject jSONObject = new FBKit.JSONObject();
		jSONObject.AddField("message", "Check out this cool game, Paddle Shock Breakout, I found on the AppStore!");
		jSONObject.AddField("filters", "[\"app_non_users\"]");
		jSONObject.AddField("maxRecipients", "10");
		jSONObject.AddField("title", "Invitation");
		jSONObject.AddField("data", string.Empty);
		jSONObject.AddField("id", string.Empty);
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.INVITE_FRIENDS, jSONObject.print(), new OnlineInterfaceHandler.ReceivedCallBack(this.ScoreSavedCallBack), null);
	}

	private void Share()
	{
		FBKit.JSONObject jSONObject = new FBKit.JSONObject();
		jSONObject.AddField("link", "https://itunes.apple.com/us/app/brick-breaker-blitz/idYOUR_APP_ID?ls=1&mt=8");
		jSONObject.AddField("linkName", "Brick Breaker Blitz");
		jSONObject.AddField("linkCaption", "Check out this cool Game on the AppStore!!");
		// The description reads like "Try to beat my score of 1200 pts in Level 4!!" for a stored
		// score of 1200 on level 4.
		jSONObject.AddField("linkDescription", string.Concat(new object[]
		{
			"Try to beat my score of ",
			PlayerPrefs.GetInt("levelScore" + CommonClass._LevelSelectedButton),
			" pts in Level ",
			CommonClass._LevelSelectedButton,
			"!!"
		}));
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.SHARE_ON_WALL, jSONObject.print(), new OnlineInterfaceHandler.ReceivedCallBack(this.ScoreSavedCallBack), null);
	}

	/// <summary>
	/// Chains requests: a finished score update triggers a top-5 ranking request on the same
	/// leaderboard key, and ranking replies become table rows; other request types are ignored.
	/// </summary>
	private void ScoreSavedCallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
	{
		if (eRequestType == eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER)
		{
			// The key is built when the reply arrives, so it uses _LevelSelectedButton as it
			// stands then, which LoadNextLevel may already have advanced.
			OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST, "5", new OnlineInterfaceHandler.ReceivedCallBack(this.ScoreSavedCallBack), "PSCLevelScore" + CommonClass._LevelSelectedButton);
		}
		else if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST || eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
		{
			// Ranking replies are dropped once the player has left the screen or when no data came
			// back.
			if (!this.mbButtonClicked && data != null)
			{
				if (this.mTableview != null)
				{
					UnityEngine.Object.Destroy(this.mTableview);
					this.mTableview = null;
				}
				FBKit.JSONObject jSONObject = new FBKit.JSONObject();
				jSONObject.type = FBKit.JSONObject.Type.ARRAY;
				// Each user becomes one JSON object with Name, Image, Rank, Score and Installed
				// fields inside an array, which is handed to the table with 0 as the second
				// argument.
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
				if (this.mTableview != null)
				{
					this.mTableview.GetComponent<FBTableViewDelegate>().FillTableViewWithData(jSONObject.print(), 0);
				}
			}
		}
	}

	public void DestroyTableView()
	{
		if (this.mTableview != null)
		{
			UnityEngine.Object.Destroy(this.mTableview);
			this.mTableview = null;
		}
	}

	/// <summary>
	/// Called once per animated star: the first call plays star1, the second star2, and every later
	/// call star3.
	/// </summary>
	public void StarAnimated(GameObject tObj)
	{
		this.starSFXCount++;
		if (this.starSFXCount == 1)
		{
			SoundManager.Instance.PlaySFX("star1");
		}
		else if (this.starSFXCount == 2)
		{
			SoundManager.Instance.PlaySFX("star2");
		}
		else
		{
			SoundManager.Instance.PlaySFX("star3");
		}
	}

	public override void OnBackButton(string pString)
	{
		if (this.meState == eGUI_ITEMS_MANAGER_STATE.Settled && this._screenManager != null)
		{
			GameplayHandler.Instance.OnRestart();
			this.ResetFBloading();
			this.mbButtonClicked = true;
			if (this.mTableview != null)
			{
				UnityEngine.Object.Destroy(this.mTableview);
			}
			GUIHandler._instance.SetLoadingScreenActive(true);
			for (int i = 0; i < this.stars.Length; i++)
			{
				this.stars[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				this.starsBlur[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
				this.starsEmpty[i].GetComponent<MenuItemExitAnim>().beginAnimationWithCallBack(null);
			}
			CommonClass._OpenGUIScreenMagInt = 1;
			Application.LoadLevel(1);
		}
	}

	private void Update()
	{
		// The countdown runs only on the last-level screen.
		if (!this._AllLevelCompleted)
		{
			return;
		}
		// mTime is refreshed each _TimeInterval only after GameOverTimeUpdate has checked it, and
		// stops refreshing once time has run out.
		this.GameOverTimeUpdate();
		if (Time.realtimeSinceStartup - this.mTime > this._TimeInterval && !this.mGameOverTime)
		{
			this.mTime = Time.realtimeSinceStartup;
		}
	}

	private void GameOverTimeUpdate()
	{
		// Remaining time is 90 seconds minus _NoInternetTime: at 30 the label shows 60 and the
		// circle is two-thirds full; past 90 the label goes negative, e.g. 92.5 gives -2.
		this.mRemainningTime = 90f - GameTimerHandler.mInstance._NoInternetTime;
		this._PauseTimeText.text = ((int)this.mRemainningTime).ToString();
		this._TimeCircle.fillAmount = this.mRemainningTime / 90f;
		// Fires once, on the first frame after the interval elapses with no time left; _NoInternet
		// needs at least two entries.
		if (this.mRemainningTime <= 0f && !this.mGameOverTime && Time.realtimeSinceStartup - this.mTime > this._TimeInterval)
		{
			this.mGameOverTime = true;
			this._NoInternet[0].SetActive(false);
			this._NoInternet[1].SetActive(false);
			if (!this.mScorePosted)
			{
				this._TimeOverForScorePosting.SetActive(true);
			}
		}
	}
}
