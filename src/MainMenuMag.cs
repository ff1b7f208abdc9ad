/*
 * Runs the main menu screen. Start calls Init, marks six buttons as tabs, hides the login, share
 * and bonus objects, and finds the level button handler by name. It then uses Invoke to call Test,
 * which goes straight to level selection by the same steps the Play button takes. Other buttons
 * open settings, share a link, or log in with EnableAllButtons as the callback. The back button
 * only sets the shared quit flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MainMenuMag : GUIItemsManager
{
    bool IsSponsorPayStart = false;
    public GameObject _loginFirstTime;
    public GameObject _Share;
    public GameObject _login;
    public GameObject _OneKExtra;

    public GameObject VideoAd;
    public GameObject GameCenter;

    /// Level Handler...
    public ButtonHandler _ButtonHandler;

    void Start()
    {

        Init();

        setAsTabButton("Play");
        setAsTabButton("FB_LogIn");
        setAsTabButton("FB_LogOut");
        setAsTabButton("MoreGames");
        setAsTabButton("Settings");
        setAsTabButton("GameCenter");
        LogInStatus();
        CustomCondition();


        _loginFirstTime.SetActive(false);

        _Share.SetActive(false);

        _OneKExtra.SetActive(false);
        _login.SetActive(false);

        // GameObject.Find returns null when no object in the scene has this name, and then
        // GetComponent throws a NullReferenceException, so the scene must contain a
        // "LevelButtonHandler" object with a ButtonHandler on it.
        _ButtonHandler = GameObject.Find("LevelButtonHandler").GetComponent<ButtonHandler>();
        // Invoke delays Test until after Start has returned, so Init and the hidden objects are
        // set up before the screen changes.
        Invoke("Test", 0.0001f);
    }

    void Test()
    {
        // Data is updated before the screen loads, and LevelLoad runs only after the page is set;
        // Play uses the same order.
        DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mStart);
        _screenManager.LoadScreen("GuiLevelSelection");
        MenuHandler._instance.SetPage(0, 1);
        _ButtonHandler.LevelLoad();
    }

    public override void OnEntryAnimationCompleted()
    {
    }

    void CustomCondition()
    {

    }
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
    void LogInStatus()
    {
    }
    public void OnSubScreenSelectedEvent(GUIItem item)
    {
        if (meState != eGUI_ITEMS_MANAGER_STATE.Settled)
        {
            return;
        }
    }

    public override void OnSelectedEvent(GUIItem item)
    {
        // This guard is looser than on the other screens: any state except Exiting is accepted, so
        // taps also work while the screen is still entering.
        if (meState != eGUI_ITEMS_MANAGER_STATE.Exiting && _screenManager != null)
        {
            SoundManager.Instance.PlaySFX("Click");
            if (item.name == "Play")
            {
                DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mStart);

                _screenManager.LoadScreen("GuiLevelSelection");
                MenuHandler._instance.SetPage(0, 1);

                _ButtonHandler.LevelLoad();
            }
            if (item.name == "Settings")
            {
                _screenManager.LoadScreen("GuiSetting");
                MenuHandler._instance.SetPage(0, 0);
            }

            if (item.name == "FbShare")
            {
                ///Sharing
                Share();
            }

            if (item.name == "FB_LogInFirstTime")
            {
                ///LogIn
                MenuHandler._instance.FB_LogIn(EnableAllButtons, false);
            }

            

            if (item.name == "FreeCoins")
            {
            }
        }
    }
    void Share()
    {
        /// Sharing on the wall
        string link = "https://store.example/app/brick-breaker-blitz";
        string linkName = "Brick Breaker Blitz";
        string linkCaption = "Check out this cool Game on the AppStore!!";
        string linkDescription = "Its free, try it out now!";

        // The type is fully qualified because this file does not import FBKit.
        FBKit.JSONObject data = new FBKit.JSONObject();
        data.AddField("link", link);
        data.AddField("linkName", linkName);
        data.AddField("linkCaption", linkCaption);
        data.AddField("linkDescription", linkDescription);

        // The share result goes to CallBack, which checks only the no-connection type.
        OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.SHARE_ON_WALL, data.print(), this.CallBack);
    }


    void CallBack(string strResult, eONLINE_REQ_TYPE eRequestType,
                                    IList<UserData> data = null)
    {
        if (eRequestType == eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION)
        {
            if (strResult == "InviteNotConnected")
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
            // Back loads no screen; it only sets the shared quit flag, and only when the screen is
            // Settled.
            CommonClass._AppQuit = true;
        }
    }
}
