/*
 * Shows the leaderboard for the level picked on the level selection screen, and lets the player
 * start that level, go back, send invites or log in. Start checks for a 3:4 screen, shows the
 * no-rank placeholders and appends the level number to both level labels. It then asks for the top
 * six rankings of that level and finally calls Init. ScoreSavedCallBack receives the answer: it
 * fills the player rows, gives each row a star rating and chooses between the placeholder and
 * no-internet objects. Play, Home and the back button all hide every player row before they leave
 * the screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using FBKit;

public class LSAfter : GUIItemsManager
{
    /// <summary>
    /// Rows that receive ranking entries in order; entries beyond this array's length are dropped.
    /// </summary>
    public LevelSelectPlayerData[] _PlayerData = new LevelSelectPlayerData[0];

    public GameObject _login;
    public GameObject _Thousandlogin;
    public GameObject _Invite;
    public GameObject _InviteText;
    public GUIText[] _NameList;
    public GUIText[] _ScoreList;
    public GUIText _LevlNum;
    public GUIText _LevlNumShadow;
    public GameObject[] _NoInternet;
    public GameObject[] _NoRank;

    bool tbIsIpad = false;


    /// <summary>
    /// Start does its work before Init, so the ranking request is already sent when the base setup
    /// runs.
    /// </summary>
    void Start()
    {
        // Find if it is ipad is part of request to see if it fits the ipad size...
        tbIsIpad = false;

        float fWidth = 3;
        float fHeight = 4;

        // A 768x1024 screen gives 0.75, which equals 3/4, so the difference is 0 and the flag is
        // set; a 1080x1920 screen gives 0.5625, which is more than 0.01 away, so it stays false.
        float fScreenRatio = (float)Screen.width / Screen.height;

        float fRatio = fWidth / fHeight;
        float fScreenAspect = Mathf.Abs(fScreenRatio - fRatio);

        if (fScreenAspect <= 0.01f)
        {
            tbIsIpad = true;
        }

        for (int i = 0; i < _NoRank.Length; i++)
        {
            // Placeholders start visible and stay that way until the ranking answer arrives.
            _NoRank[i].SetActive(true);

        }
        // The level number is appended with +=, so text set on the label in the scene stays in
        // front of it.
        _LevlNum.text += CommonClass._LevelSelectedButton;
        _LevlNumShadow.text += CommonClass._LevelSelectedButton;
        // "6" is the number of entries asked for, and the leaderboard name is built by appending
        // the selected level number to a fixed prefix; ScoreSavedCallBack receives the result.
        OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST, "6", this.ScoreSavedCallBack, "PSCLevelScore" + CommonClass._LevelSelectedButton);
        Init();
    }

    public void OnSubScreenSelectedEvent(GUIItem item)
    {
        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
    }

    /// <summary>
    /// Taps are ignored unless the screen is Settled and has a screen manager, so nothing fires
    /// during transitions.
    /// </summary>
    public override void OnSelectedEvent(GUIItem item)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
            SoundManager.Instance.PlaySFX("Click");
            if (item.name == "Play")
            {
                CommonClass._CountForRateGame++;

                for (int i = 0; i < _PlayerData.Length; i++)
                {
                    _PlayerData[i].HideAll();
                }
                // The screen manager is closed before gameplay starts, so no menu screen stays
                // open.
                _screenManager.closeScreenManager();

                MenuHandler._instance.GoToGamePlay();
            }
            if (item.name == "Home")
            {
                for (int i = 0; i < _PlayerData.Length; i++)
                {
                    _PlayerData[i].HideAll();
                }
                _screenManager.LoadScreen("GuiLevelSelection");
                // Home does the same three steps as the back button: load level selection, set
                // page (0, 1) and destroy the table view.
                MenuHandler._instance.SetPage(0, 1);

                MenuHandler._instance.DestroyTableView();
            }
            if (item.name == "FbInvite")
            {
                ///Invite
                Invite();
            }

            if (item.name == "login")
            {
                ///LogIn
                MenuHandler._instance.FB_LogIn(EnableAllButtons, false);
            }
        }


    }

    /// <summary>
    /// Passed to FB_LogIn as its callback: true turns screen input back on, and false turns it off.
    /// </summary>
    void EnableAllButtons(bool state)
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

    void Invite()
    {
        /// Sending Invitation
        string title = "Invitation";
        string message = "Check out this cool game, Paddle Shock Breakout, I found on the AppStore!";
        string filters = "[\"app_non_users\"]";
        string data = string.Empty;
        string maxRecipients = "10";
        string id = string.Empty; // user to whom you want to invite in string

        JSONObject invitation = new JSONObject();
        invitation.AddField("message", message);
        invitation.AddField("filters", filters);
        invitation.AddField("maxRecipients", maxRecipients);
        invitation.AddField("title", title);
        invitation.AddField("data", data);
        invitation.AddField("id", id);

        // The invite result comes back through the same callback as the rankings, which acts only
        // on ranking types and on the no-connection type.
        OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.INVITE_FRIENDS, invitation.print(), this.ScoreSavedCallBack);
    }

    public override void OnExitAnimationCompleted()
    {
    }

    public override void OnEntryAnimationCompleted()
    {
    }

    void ScoreSavedCallBack(string strResult, eONLINE_REQ_TYPE eRequestType,
                                    IList<UserData> data = null)
    {
        if (eRequestType == eONLINE_REQ_TYPE.GET_TOP_RANKING_LIST ||
            eRequestType == eONLINE_REQ_TYPE.GET_TOP_N_RANKING_LIST)
        {
            // Stars are the score divided by the level total times 1.25, with the product cast to
            // int. For a total of 1000 the divisor is 1250, so 3000 gives 2 stars and 5000 gives
            // 4, which is capped to 3.
            int iLevelScore = LevelScoreData._instance.GetlevelTotalScore(CommonClass._LevelSelectedButton);

            if (data != null)
            {
                for (int i = 0; i < data.Count; i++)
                {
                    // If more results come back than there are rows, the extra results are
                    // skipped.
                    if (_PlayerData.Length > i)
                    {
                        _PlayerData[i].SetPlayerScoreData(data[i]);
                        int iTotalStar = ((int)data[i]._UserScore) / (int)(iLevelScore * 1.25f);
                        if (iTotalStar > 3)
                        {
                            iTotalStar = 3;
                        }
                        _PlayerData[i].SetStarRating(iTotalStar);
                    }
                }
            }

            // "NoScore" keeps the placeholders visible but changes their text; any other ranking
            // result hides them.
            if (strResult == "NoScore")
            {
                for (int i = 0; i < _NoRank.Length; i++)
                {
                    _NoRank[i].GetComponent<GUIText>().text = "Be the first,Play now!";
                }
            }
            else
            {
                for (int i = 0; i < _NoRank.Length; i++)
                {
                    _NoRank[i].SetActive(false);
                }
            }

            // Every ranking answer, whether it has scores or not, hides the no-internet objects.
            for (int i = 0; i < _NoInternet.Length; i++)
            {
                _NoInternet[i].SetActive(false);
            }
        }

        if (eRequestType == eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION)
        {
            // Only a failed ranking request changes the display: it shows no-internet and hides
            // the placeholders.
            if (strResult == "GetTopNRankNotConnected")
            {
                for (int i = 0; i < _NoInternet.Length; i++)
                {
                    _NoInternet[i].SetActive(true);
                }
                for (int i = 0; i < _NoRank.Length; i++)
                {
                    _NoRank[i].SetActive(false);
                }
            }
            else if (strResult == "LoginNotConnected")
            {

            }
            else if (strResult == "InviteNotConnected")
            {

            }
            else if (strResult == "ShareNotConnected")
            {

            }
        }

    }

    public override void OnBackButton(string pString)
    {
        if (meState == eGUI_ITEMS_MANAGER_STATE.Settled && _screenManager != null)
        {
            for (int i = 0; i < _PlayerData.Length; i++)
            {
                _PlayerData[i].HideAll();
            }
            _screenManager.LoadScreen("GuiLevelSelection");
            MenuHandler._instance.SetPage(0, 1);

            MenuHandler._instance.DestroyTableView();
        }
    }
}
