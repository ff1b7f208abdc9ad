/*
 * Drives the pause screen. On wake it pauses sound, requests the top five ranking for the selected
 * level and reads the remaining pause time, and each LateUpdate redraws that countdown. Button
 * presses act only when the manager is Settled and a screen manager is set, and lead to resume,
 * restart, level select, share reward, login or quit. A ranking reply fills the table view unless
 * a button was already pressed, while no-connection replies show the _NoInternet objects. When the
 * countdown reaches zero, the level is marked failed once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PauseMag : GUIItemsManager
{
    private void Awake()
    {
        int instructionCount = PlayerPrefs.GetInt("instructionCount");
        // Writes back the value just read, so a missing key is stored as 0.
        PlayerPrefs.SetInt("instructionCount", instructionCount);
        GameplayHandler.Instance.OnPopUp();
        this.tbIsIpad = false;
        // Portrait width over height for a 3:4 screen. For example, 768x1024 gives 0.75 and a
        // difference of 0, so the flag is set, while 1080x1920 gives 0.5625 and a difference of
        // 0.1875, so it is not.
        float iPadRatio = 0.75f;
        float screenRatio = (float)Screen.width / Screen.height;
        float ratioDifference = Mathf.Abs(screenRatio - iPadRatio);
        if (ratioDifference <= 0.01)
        {
            this.tbIsIpad = true;
        }
        SoundManager.Instance.GamePaused();
        // Asks for five entries on the board whose key joins "PSCLevelScore" and the selected
        // level button; the reply arrives in ScoreSavedCallBack.
        OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST, "5", new OnlineInterfaceHandler.ReceivedCallBack(this.ScoreSavedCallBack), "PSCLevelScore" + CommonClass._LevelSelectedButton);
        this.mTestRemainningValue = Session.Instance.remainingPauseTime;
    }

    private void Start()
    {
        base.Init();
        // Init runs before Instance is published, so other code that reads Instance sees an
        // initialised manager.
        PauseMag.Instance = this;
    }

    public void OnSubScreenSelectedEvent(GUIItem item)
    {
        if (base.meState != GUIItemsManager.eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        if (base.meState != GUIItemsManager.eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
        if (this._screenManager == null)
        {
            return;
        }
        SoundManager.Instance.PlaySFX("Click");
        // Buttons are matched by GameObject name, so renaming one in the scene stops its branch
        // from running.
        if (item.name == "Resume")
        {
            if (this.mTableview != null)
            {
                UnityEngine.Object.Destroy(this.mTableview);
            }
            // Setting this flag makes a late ranking reply skip filling the table.
            this.mbButtonClicked = true;
            this.ResetFBloading();
            CommonClass._backFromPause = true;
            // Resuming goes through the countdown screen rather than straight back to play, with 3
            // seconds of extra time granted.
            this._screenManager.LoadScreen("GUICountDown");
            DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Running;
            GameTimerHandler.mInstance.UpdateExtraTimeValue(3f);
            Session.Instance.ResumeSession();
        }
        else if (item.name == "Restart")
        {
            GUIHandler._instance.resetPowerUps();
            if (this.mTableview != null)
            {
                UnityEngine.Object.Destroy(this.mTableview);
            }
            this.mbButtonClicked = true;
            this.ResetFBloading();
            // Time scale is restored before restarting or leaving, so the next scene does not
            // start frozen.
            Time.timeScale = 1f;
            GUIHandler._instance.SetCollectiblePowerUpCountReset();
            GameplayHandler.Instance.OnRestart();
            this._screenManager.LoadScreen("GUIGameplay");
            GUIHandler._instance.SetLevel();
        }
        else if (item.name == "LevelPage")
        {
            if (this.mTableview != null)
            {
                UnityEngine.Object.Destroy(this.mTableview);
            }
            this.mbButtonClicked = true;
            this.ResetFBloading();
            PlayerPrefs.SetInt("ContinueCount", 1);
            Time.timeScale = 1f;
            GameplayHandler.Instance.OnMenu();
            GUIHandler._instance.SetLoadingScreenActive(true);
            CommonClass._OpenGUIScreenMagInt = 1;
            // Loads scene index 1 after the loading screen is shown and the menu screen choice is
            // stored in CommonClass.
            Application.LoadLevel(1);
        }
        else if (item.name == "FbShare")
        {
            // The 1000 currency reward is paid only the first time, because the key is set before
            // payment and checked on every later press.
            if (!PlayerPrefs.HasKey("ShareGame1KCandy"))
            {
                PlayerPrefs.SetInt("ShareGame1KCandy", 1);
                CurrencyHandler.Instance.AddCurrency(1000);
            }
        }
        else if (item.name == "login")
        {
            // Login hands EnableAllButtons to GUIHandler, which then switches screen input on or
            // off through the bool it passes back.
            GUIHandler._instance.FB_LogIn(new GUIHandler.CallBackReceiver(this.EnableAllButtons));
        }
        else if (item.name == "QuitGame")
        {
            Session.Instance.Quit();
        }
    }

    private void ResetFBloading()
    {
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

    private void CallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
    {
    }

    /// <summary>
    /// Handles both ranking request types. The table is rebuilt only on "GetScoreCompleted" and
    /// only if no button has been pressed yet; any old table is destroyed first.
    /// </summary>
    private void ScoreSavedCallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
    {
        if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST || eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
        {
            if (strResult == "GetScoreCompleted" && !this.mbButtonClicked)
            {
                if (this.mTableview != null)
                {
                    UnityEngine.Object.Destroy(this.mTableview);
                    this.mTableview = null;
                }
                FBKit.JSONObject jsonobject = new FBKit.JSONObject();
                jsonobject.type = FBKit.JSONObject.Type.ARRAY;
                if (data != null)
                {
                    // Data arriving means the connection works, so the no-internet objects are
                    // hidden before the rows are built.
                    for (int i = 0; i < this._NoInternet.Length; i++)
                    {
                        this._NoInternet[i].SetActive(false);
                    }
                    for (int j = 0; j < data.Count; j++)
                    {
                        // Each user becomes one JSON object with Name, Image, Rank and Score as
                        // strings and Installed set to true, collected in an array that is printed
                        // for the table delegate.
                        FBKit.JSONObject jsonobject2 = new FBKit.JSONObject();
                        jsonobject2.AddField("Name", data[j]._UserName);
                        jsonobject2.AddField("Image", data[j]._UserImageURL.ToString());
                        jsonobject2.AddField("Rank", data[j]._UserRank.ToString());
                        jsonobject2.AddField("Score", data[j]._UserScore.ToString());
                        jsonobject2.AddField("Installed", true);
                        jsonobject.list.Add(jsonobject2);
                    }
                    this.mTableview.GetComponent<FBTableViewDelegate>().FillTableViewWithData(jsonobject.print(), 0);
                }
            }
        }
        // Only these two not-connected results show the no-internet objects; other results on this
        // request type change nothing.
        if (eRequestType == eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION && strResult != null)
        {
            if (strResult == "UpdateNotConnected" || strResult == "GetTopNRankNotConnected")
            {
                for (int k = 0; k < this._NoInternet.Length; k++)
                {
                    this._NoInternet[k].SetActive(true);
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

    public override void OnBackButton(string pString)
    {
        if (base.meState != GUIItemsManager.eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
        if (this._screenManager == null)
        {
            return;
        }
        // The back button resumes in the same way as Resume but leaves the game state and the
        // extra time untouched.
        this.mbButtonClicked = true;
        CommonClass._backFromPause = true;
        this._screenManager.LoadScreen("GUICountDown");
        Session.Instance.ResumeSession();
    }

    private void LateUpdate()
    {
        this.PauseTimeUpdate();
    }

    private void PauseTimeUpdate()
    {
        this.mRemainningTime = Session.Instance.remainingPauseTime;
        // The cast drops the fraction, so 12.7 seconds shows "12".
        this._PauseTimeText.text = ((int)this.mRemainningTime).ToString();
        // The circle fills against a 60 second scale, so 30 seconds left gives a fill of 0.5.
        this._TimeCircle.fillAmount = this.mRemainningTime / 60f;
        // mResume makes the timeout branch run only once, even though LateUpdate keeps firing
        // while the remaining time stays at or below zero.
        if (this.mRemainningTime <= 0.0 && !this.mResume)
        {
            this.mResume = true;
            if (this.mTableview != null)
            {
                UnityEngine.Object.Destroy(this.mTableview);
            }
            this.mbButtonClicked = true;
            CommonClass._backFromPause = true;
            DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.LevelFailed;
        }
    }

    public static PauseMag Instance;

    private bool tbIsIpad;

    private GameObject mTableview;

    private bool mbButtonClicked;

    public GameObject[] _NoInternet;

    public GUIText _PauseTimeText;

    public Image _TimeCircle;

    private float mTestRemainningValue;

    private float mRemainningTime;

    private bool mResume;

    public float _TimeDeduction;
}
