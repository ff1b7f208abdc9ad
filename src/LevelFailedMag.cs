/*
 * Level-failed screen whose Awake stamps the end time, sets the LevelFailed state and writes the
 * level position before the end reason is decided. Start fills the score, lives and candy labels
 * and the failure message, requests the top-5 ranking for this level, and zeroes the offline timer
 * that Update turns into a 90-second countdown every frame. A ranking reply that arrives while the
 * player is still here replaces any table with a fresh copy of the _TableView prefab. Once
 * settled, every button restores Time.timeScale to 1; Restart replays the level, while LevelPage,
 * Back and MainMenu load scene 1.
 */
using com.impossibl.mpl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Level-failed screen. In Awake it works out why the session ended, submits it and tears the
/// session down, then shows the results and a top-5 jSONObject.
/// </summary>
public class LevelFailedMag : GUIItemsManager
{
	/// <summary>
	/// Prefab cloned into mTableview by ScoreSavedCallBack.
	/// </summary>
	public GameObject _TableView;

	private GameObject mTableview;

	public GUIText _Score;

	public GUIText LiveValue;

	public GUIText _CandyCollected;

	public GUIText _CandiesCollectedInlevels;

	/// <summary>
	/// Set by Restart, LevelPage and Back; later ranking replies then build no table.
	/// </summary>
	private bool mbButtonClicked;

	public GameObject[] _NoInternet;

	private float mfTime;

	public GUIText _PauseTimeText;

	public Image _TimeCircle;

	public GameObject _TimeOverForScorePosting;

	private bool mScorePosted;

	public GUIText _LevelText;

	private int mCurrectLevel;

	private int mTotalLevel;

	private BrickBusterSessionInfo _sessionInfo;

	public GUIText _GameOverText;

	private float mTime;

	private float mRemainningTime;

	private bool mGameOverTime;

	public float _TimeInterval = 1f;

	private int startTime;

	private int endTime;

	private int score;

	private int bricksBusted;

	private int coinsCollected;

	private int numberOfPowerUpsProduced;

	private int numberOfPowerUpsCollected;

	private int levelsCompleted;

	private int leftoverTime;

	private int gameplayDuration;

	private DALVORIXNotificationEventArgs MPLEventText;

	private void Awake()
	{
		GameTimerHandler.mInstance._GameOverTime = Time.realtimeSinceStartup;
		DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.LevelFailed;
		DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mGameEndTime);
		DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mTotalGameDurationOfGame);
		this.mTime = Time.realtimeSinceStartup;
		// 1-based position in the run, e.g. _StartLevel 3, _CurrentLevel 4 and _Endlevel 8 give
		// 2/6.
		this.mCurrectLevel = DALVORIXLevelHandler.mInstance._CurrentLevel - DALVORIXLevelHandler.mInstance._StartLevel + 1;
		this.mTotalLevel = DALVORIXLevelHandler.mInstance._Endlevel - DALVORIXLevelHandler.mInstance._StartLevel + 1;
		this._LevelText.text = this.mCurrectLevel + "/" + this.mTotalLevel;
		Session.DALVORIXGameEndReason mplGameEndReason = DalvorixHandler.mInstance.dalvorixGameEndReason;
		// Running out of time takes priority over running out of lives. If neither applies, the
		// end reason already stored on DalvorixHandler is kept.
		if (GameTimerHandler.mInstance._TotalRemainningTime <= 0f)
		{
			mplGameEndReason = Session.DALVORIXGameEndReason.OUT_OF_TIME;
		}
		else if (Paddle.instance._GameOver)
		{
			mplGameEndReason = Session.DALVORIXGameEndReason.OUT_OF_LIVES;
		}
		DalvorixHandler.mInstance.SubmitData(mplGameEndReason);
		DalvorixHandler.mInstance.DeInitSession();
	}

	private void Start()
	{
		GameplayHandler.Instance.OnPopUp();
		PlayerPrefs.SetInt("ContinueCount", 1);
		GameplayHandler.Instance.OnGameOver();
		this._Score.text = MPScoreManagement._TotalScore.ToString();
		this.LiveValue.text = Paddle.instance.miLife.ToString();
		// Currency gained this level; zero or a loss shows as 0, e.g. 40 now against 55 at start
		// gives -15 and the label reads 0.
		int candiesCollected = CurrencyHandler.Instance.Currency - GUIHandler._instance.GetCandiesLevelStarts();
		if (candiesCollected > 0)
		{
			this._CandiesCollectedInlevels.text = candiesCollected.ToString();
		}
		else
		{
			this._CandiesCollectedInlevels.text = "0";
		}
		// Shows the total currency, not the per-level amount.
		this._CandyCollected.text = CurrencyHandler.Instance.Currency.ToString();
		// Unlike the completed screen, no score is posted first; the top-5 request goes straight
		// out for the key PSCLevelScore plus the level number.
		OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST, "5", new OnlineInterfaceHandler.ReceivedCallBack(this.ScoreSavedCallBack), "PSCLevelScore" + CommonClass._LevelSelectedButton);
		this.Init();
		this.CustomCondition();
		this.GameOverManage();
		// Zeroed after the screen is built, so the 90-second countdown starts from here.
		GameTimerHandler.mInstance._NoInternetTime = 0f;
	}

	private void CustomCondition()
	{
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
			// Runs for every button, including DataDetails and MainMenu, before the branch is
			// chosen.
			Time.timeScale = 1f;
			if (item.name == "Restart")
			{
				GUIHandler._instance.resetPowerUps();
				GameplayHandler.Instance.OnRestart();
				GUIHandler._instance.SetCollectiblePowerUpCountReset();
				this.mbButtonClicked = true;
				if (this.mTableview != null)
				{
					UnityEngine.Object.Destroy(this.mTableview);
				}
				this._screenManager.LoadScreen("GUIGameplay");
				// Restart keeps _LevelSelectedButton, so the same level reloads; collectible
				// power-up counts are reset here but not by LevelPage.
				GUIHandler._instance.SetLevel();
			}
			else if (item.name == "LevelPage")
			{
				GameplayHandler.Instance.OnRestart();
				this.mbButtonClicked = true;
				if (this.mTableview != null)
				{
					UnityEngine.Object.Destroy(this.mTableview);
				}
				GUIHandler._instance.SetLoadingScreenActive(true);
				// LevelPage and Back set _OpenGUIScreenMagInt to 1 before loading scene index 1;
				// MainMenu loads it without that or any cleanup.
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

	private void ScoreSavedCallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
	{
		if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST || eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
		{
			// Only a reply whose result is GetScoreCompleted builds a table, and only while the
			// player has not left.
			if (strResult == "GetScoreCompleted" && !this.mbButtonClicked)
			{
				// Any earlier table is destroyed before a new one is cloned, so repeated replies
				// leave a single instance.
				if (this.mTableview != null)
				{
					UnityEngine.Object.Destroy(this.mTableview);
					this.mTableview = null;
				}
				if (this.mTableview == null)
				{
					this.mTableview = UnityEngine.Object.Instantiate<GameObject>(this._TableView);
				}
				FBKit.JSONObject jSONObject = new FBKit.JSONObject();
				jSONObject.type = FBKit.JSONObject.Type.ARRAY;
				// With null data the cloned table stays empty; otherwise each user becomes an
				// object with Name, Image, Rank, Score and Installed, and the array is passed to
				// the table with 0 as the second argument.
				if (data != null)
				{
					for (int i = 0; i < data.Count; i++)
					{
						FBKit.JSONObject jSONObject2 = new FBKit.JSONObject();
						jSONObject2.AddField("Name", data[i]._UserName);
						jSONObject2.AddField("Image", data[i]._UserImageURL.ToString());
						jSONObject2.AddField("Rank", data[i]._UserRank.ToString());
						jSONObject2.AddField("Score", data[i]._UserScore.ToString());
						jSONObject2.AddField("Installed", true);
						jSONObject.list.Add(jSONObject2);
					}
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
	/// Back performs the LevelPage steps without the click sound.
	/// </summary>
	public override void OnBackButton(string pString)
	{
		if (this.meState == eGUI_ITEMS_MANAGER_STATE.Settled && this._screenManager != null)
		{
			Time.timeScale = 1f;
			GameplayHandler.Instance.OnRestart();
			this.mbButtonClicked = true;
			if (this.mTableview != null)
			{
				UnityEngine.Object.Destroy(this.mTableview);
			}
			GUIHandler._instance.SetLoadingScreenActive(true);
			CommonClass._OpenGUIScreenMagInt = 1;
			Application.LoadLevel(1);
		}
	}

	private void Update()
	{
		// Runs every frame with no level check; mTime is refreshed each _TimeInterval after
		// GameOverTimeUpdate has read it, until time runs out.
		this.GameOverTimeUpdate();
		if (Time.realtimeSinceStartup - this.mTime > this._TimeInterval && !this.mGameOverTime)
		{
			this.mTime = Time.realtimeSinceStartup;
		}
	}

	private void GameOverManage()
	{
		Debug.Log(Paddle.instance.miLife);
		Debug.Log(GameTimerHandler.mInstance._TotalRemainningTime);
		// Follows the same priority as the end reason in Awake; if neither applies, a non-empty
		// GameHandler._GameOverText is shown, otherwise the label keeps its current text.
		if (GameTimerHandler.mInstance._TotalRemainningTime <= 0f)
		{
			this._GameOverText.text = "TIME OVER";
		}
		else if (Paddle.instance._GameOver)
		{
			this._GameOverText.text = "NO MORE LIFE";
		}
		else if (GameHandler.mInstance._GameOverText != string.Empty)
		{
			this._GameOverText.text = GameHandler.mInstance._GameOverText;
		}
	}

	private void GameOverTimeUpdate()
	{
		// Remaining time is 90 seconds minus _NoInternetTime: with 45 offline seconds the label
		// reads 45 and the circle is half full.
		this.mRemainningTime = 90f - GameTimerHandler.mInstance._NoInternetTime;
		this._PauseTimeText.text = ((int)this.mRemainningTime).ToString();
		this._TimeCircle.fillAmount = this.mRemainningTime / 90f;
		// Handled once, on the first frame after an interval with no time left; _NoInternet needs
		// at least two entries.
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
