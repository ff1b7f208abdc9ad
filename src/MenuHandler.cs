/*
 * Runs the menu scene. Awake caches the static _instance, and Start picks the first GUI screen
 * through ScreenManager. SetPage toggles the menu and level-selection roots and re-centres the
 * camera. Update turns each left-button release into a camera raycast against tagged colliders
 * such as the store, alarm, promo icons and the follow-us bonus. Login, logout and cancel flows
 * share mgFbLoading and _MainMenuGuiCallBack: a loading object is spawned and input disabled, then
 * CallBack, the response handler passed to OnlineInterfaceHandler, invokes the stored callback,
 * destroys that object and re-enables input. SetGift keeps per-gift counts in PlayerPrefs and sets
 * achievement keys at thresholds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class MenuHandler : MonoBehaviour
{
    /// <summary>
    /// Filled by afterFBLogin from the "levelCompleted" PlayerPrefs key, which reads 0 when the key
    /// is missing.
    /// </summary>
    private int levelCompletedWithScore;

    public delegate void CallBackReceiver(bool bVal);
    public delegate void ReciverLevelSelection(int On1, int On2);
    /// <summary>
    /// Static handle assigned in Awake. Update itself calls SetPage through it, and other objects
    /// can reach this instance the same way.
    /// </summary>
    public static MenuHandler _instance;
    public GameObject _LoadngScreen;
    public GameObject _ButtonHandler;
    public GameObject _Menu;
    public GameObject _LevelSelection;
    public GameObject _PagerMove;
    public GameObject _SantaDeer;
    public GameObject _like1Ktext;
    public ScreenManager _screenMag;
    public TextMesh _candyText;
    public GameObject _FbLoadngPrefabs;
    public WaitForBonus _WaitForBonus;
    public gift _treeGift;
    public title _title;

    /// <summary>
    /// The live copy of _FbLoadngPrefabs. While it is non-null, isLoadedFb returns false and Update
    /// ignores every tap except the cancel button.
    /// </summary>
    private GameObject mgFbLoading;
    private int miFbLevel = 1;
    private float mfSantDeerCount = 35.0f;
    private Camera mcMainCamera;
    /// <summary>
    /// Set to (0,0,-10) in Start; SetPage moves the main camera back to this point.
    /// </summary>
    private Vector3 mvInitCamPos;
    /// <summary>
    /// Records which page was visible when the store was opened, so SetPageFromStoreHome can bring
    /// that page back.
    /// </summary>
    public bool isLastCosedPageIsMenu;
    //-------------
    private CallBackReceiver _MainMenuGuiCallBack;
    private RaycastHit hit;
    public CPagingIndicator _Indicator;
    /// <summary>
    /// Stored by FB_LogIn and read by CallBack to choose the branch for a NO_INTERNET_CONNECTION
    /// answer.
    /// </summary>
    private bool mbIsAutoLogin;
    /// <summary>
    /// Registered through SetUnlockCallBack and invoked with a pair of 0/1 flags by
    /// SetUnlockVisibility.
    /// </summary>
    private ReciverLevelSelection CalBackLevelSelection;
    //----------
    Ray rayDown = new Ray(Vector3.zero, Vector3.zero);
    void Awake()
    {
        // This runs before Start, so there the "Tutorial" key always exists and reads 1: the
        // tutorial branches in Start never run, and Start opens the main menu or level selection.
        PlayerPrefs.SetInt("Tutorial", 1);
       
        Application.targetFrameRate = 60;
        // Assigned in Awake so that objects running their Start can already use
        // MenuHandler._instance. A second MenuHandler would overwrite it.
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // "firstlike" is written when the follow-us bonus is claimed in Update, so the reward
        // label stays hidden once that happens.
        if (PlayerPrefs.HasKey("firstlike"))
        {
            _like1Ktext.SetActive(false);
        }
        SoundManager.Instance.PlayBGMusic("MenuBG");
        miFbLevel = 1;
        // The camera must be cached before SetPage runs on the next lines, because SetPage moves
        // mcMainCamera.
        mcMainCamera = Camera.main;
        mvInitCamPos = new Vector3(0, 0, -10);
        // Shows the menu by default. The first branch below can switch to level selection straight
        // after.
        SetPage(1, 0);
        

        // This one-shot flag is reset to 0 right away, so the level-selection screen opens only on
        // the first Start after it was set.
        if (CommonClass._OpenGUIScreenMagInt == 1)
        {
            SetPage(0, 1);
            CommonClass._OpenGUIScreenMagInt = 0;
            _screenMag.LoadScreen("GuiLevelSelection");
        }
        else if (PlayerPrefs.HasKey("Tutorial"))
        {
            if (PlayerPrefs.GetInt("Tutorial") == 0 && CommonClass._LevelSelectedButton == 1)
            {
                _screenMag.LoadScreen("GUITutorial1");
                
            }
            else
            {
                PlayerPrefs.SetInt("Tutorial", 1);
                _screenMag.LoadScreen("GuiMainMenu");
            }
        }
        else
        {
            PlayerPrefs.SetInt("Tutorial", 0);
            _screenMag.LoadScreen("GUITutorial1");

        }


        // Adds 0, so the balance is unchanged. The call only reaches CurrencyHandler when its
        // Instance exists.
        SetCandy(0);
    }

    public int CurrentCamPage()
    {
        return _Indicator.GetCurrentPage();

    }

    public bool CheckLevelUnlocked(int min, int max)
    {
        // Looks up the ButtonHandler component on every call and forwards the range unchanged.
        return _ButtonHandler.GetComponent<ButtonHandler>().CheckLevelUnlocked(min, max);
    }

    /// <summary>
    /// A value of 1 shows a page and any other value hides it, so (1,1) shows both and (0,0) hides
    /// both. CommonClass.dontChangeCamPos is cleared after the first check it meets, so it skips
    /// only one camera reset. For example, SetPage(1,1) with the flag true keeps the camera for the
    /// menu branch, but the level-selection branch then resets it.
    /// </summary>
    public void SetPage(int pMenu, int pLevelSel)
    {
        if (pMenu == 1)
        {
            _title.ResetAngleTile();
            _Menu.SetActive(true);
            if (!CommonClass.dontChangeCamPos)
            {
                mcMainCamera.transform.position = mvInitCamPos;
            }
            CommonClass.dontChangeCamPos = false;

        }
        else
        {
            _Menu.SetActive(false);

        }
        if (pLevelSel == 1)
        {
            _PagerMove.SetActive(true);
            if (!CommonClass.dontChangeCamPos)
            {
                mcMainCamera.transform.position = mvInitCamPos;
            }
            CommonClass.dontChangeCamPos = false;
        }
        else
        {
            _PagerMove.SetActive(false);
        }
    }


    /// <summary>
    /// Only stores the callback and the auto-login flag; no request is sent here. CallBack invokes
    /// the stored callback later.
    /// </summary>
    public void FB_LogIn(CallBackReceiver MainMenuGuiCallBack, bool tIsAutoLogin)
    {
        _MainMenuGuiCallBack = MainMenuGuiCallBack;
        mbIsAutoLogin = tIsAutoLogin;
    }

    /// <summary>
    /// Any earlier loading object is destroyed first, so this field holds at most one. Input stays
    /// disabled until CallBack destroys the object and re-enables it.
    /// </summary>
    public void LoadingScreen()
    {

        if (mgFbLoading != null)
        {
            Destroy(mgFbLoading);
        }
        mgFbLoading = Instantiate(_FbLoadngPrefabs);
        _screenMag.DisableInput();
    }

    /// <summary>
    /// A LOGIN answer of "LoginSuccess" shows the loading object and returns without calling
    /// _MainMenuGuiCallBack. Every other answer calls the stored callback with true, then tears
    /// down the loading object if one exists.
    /// </summary>
    public void CallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
    {

        if (eRequestType == eONLINE_REQ_TYPE.LOGIN && strResult == "LoginSuccess")
        {

            _screenMag.DisableInput();
            LoadingScreen();
            return;
        }
        if (eRequestType == eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION && !mbIsAutoLogin)
        {
            _MainMenuGuiCallBack(true);

            if (strResult == "LoginNotConnected")
            {
            }
            else if (strResult == "LogOutNotConnected")
            {
            }
        }
        else
        {
            _MainMenuGuiCallBack(true);
        }

        // Input is re-enabled only when a loading object existed, which matches the DisableInput
        // that came with creating it.
        if (mgFbLoading != null)
        {
            Destroy(mgFbLoading);
            _screenMag.EnableInput();
        }
    }



    public bool isLoadedFb()
    {
        if (mgFbLoading == null)
        {
            return true;
        }
        return false;
    }




    /// <summary>
    /// miFbLevel is forced to 1, so at most one score is sent: when "levelCompleted" is 1 or more,
    /// "levelScore1" goes out under the key "PSCLevelScore1". For example, a levelCompleted of 5
    /// still sends only level 1. The reply is routed to CallBack.
    /// </summary>
    void afterFBLogin()
    {
        levelCompletedWithScore = PlayerPrefs.GetInt("levelCompleted");
        miFbLevel = 1;
        if (miFbLevel <= levelCompletedWithScore)
        {
            OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.UPDATE_VALUE_TO_SERVER, PlayerPrefs.GetInt("levelScore" + miFbLevel).ToString(), new OnlineInterfaceHandler.ReceivedCallBack(CallBack), "PSCLevelScore" + miFbLevel);
        }
    }
    public void InviteCallBack()
    {
        // The counter stops at 15: a stored 14 becomes 15, and later calls leave it at 15.
        int lInviteClickCount = PlayerPrefs.GetInt("inviteClickCount");
        if (lInviteClickCount < 15)
        {
            lInviteClickCount++;
            PlayerPrefs.SetInt("inviteClickCount", lInviteClickCount);
        }

    }
    /// <summary>
    /// Unlike FB_LogIn, this sets up the loading object itself and sends the LOGOUT request, whose
    /// reply arrives in CallBack.
    /// </summary>
    public void FB_LogOut(CallBackReceiver MainMenuGuiCallBack)
    {
        _MainMenuGuiCallBack = MainMenuGuiCallBack;
        if (mgFbLoading != null)
        {
            Destroy(mgFbLoading);
        }
        mgFbLoading = Instantiate(_FbLoadngPrefabs);
        _screenMag.DisableInput();
        OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.LOGOUT, string.Empty, new OnlineInterfaceHandler.ReceivedCallBack(CallBack), null);
    }

    public void SetUnlockCallBack(ReciverLevelSelection pCallBack)
    {
        CalBackLevelSelection = pCallBack;
    }

    /// <summary>
    /// Page 0 maps to (1,0), page 1 to (0,1) and any other page to (0,0). Nothing happens when no
    /// callback has been registered.
    /// </summary>
    public void SetUnlockVisibility(int PageNum)
    {
        if (CalBackLevelSelection != null)
        {
            if (PageNum == 0)
            {
                CalBackLevelSelection(1, 0);
            }
            else if (PageNum == 1)
            {
                CalBackLevelSelection(0, 1);
            }
            else
            {
                CalBackLevelSelection(0, 0);
            }
        }
    }

    public void Unlock20Levels()
    {
        _ButtonHandler.GetComponent<ButtonHandler>().twentyLevelsUnlock();
    }

    public void Unlock40Levels()
    {
        _ButtonHandler.GetComponent<ButtonHandler>().fortyLevelsUnlock();
    }
    public void DestroyTableView()
    {
        _ButtonHandler.GetComponent<ButtonHandler>().DestroyTableView();
    }


    public void loadingScreenActive(bool state)
    {
        _LoadngScreen.SetActive(state);
    }

    /// <summary>
    /// DelayLoad only waits 0.005 s and then ends, so the loading screen turned on here stays
    /// active until something else hides it.
    /// </summary>
    public void GoToGamePlay()
    {
        _LoadngScreen.SetActive(true);
        StartCoroutine(DelayLoad(0.005f));
    }
    IEnumerator DelayLoad(float secToWait)
    {
        yield return new WaitForSeconds(secToWait);
    }
    void Update()
    {
        #region toggleClickAndRaycasting
        // Taps are handled when the left mouse button or touch is released, not when it is
        // pressed.
        if (Input.GetMouseButtonUp(0))
        {
            bool isIpad;
            // A screen counts as isIpad when width/height is within 0.01 of 0.75. For example,
            // 1536x2048 gives 0.75 and is true, while 1080x1920 gives 0.5625 and 2048x1536 gives
            // 1.33, so both are false.
            float iPadRatio = 3.0f / 4.0f;
            float deviceratio = (float)Screen.width / Screen.height;
            float differnce = Mathf.Abs(deviceratio - iPadRatio);
            if (differnce <= 0.01)
            {
                isIpad = true;
            }
            else
            {
                isIpad = false;
            }
            #region storeClick
            // The store, alarm, icon and follow-us buttons respond only when the current GUI
            // screen's name contains none of the listed names and no loading object exists.
            if ((!_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUITutorial1")) && (!_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUITutorial2")) &&
                !(_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUIDeliverySpeedUp")) && (!_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GuiAreusure")) && (!_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GuiFreeCoins")) && (!_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GUIUnlockPerLevel")) && (!_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GuiStore")) && isLoadedFb())
            {
                // Each rayCasting call casts a new ray from the current mouse position. The
                // else-if chain acts on the first tag that matches.
                if (rayCasting("store"))
                {
                    SoundManager.Instance.PlaySFX("Click");

                    if (_screenMag.mcurGUIItemsManager != null)
                    {

                        // The name of the screen the store was opened from is kept in
                        // ScreenManager.userdata.
                        _screenMag.userdata = _screenMag.mcurGUIItemsManager.gameObject.name;
                        // GuiStore is not loaded while the current screen is in its Exiting state.
                        if (_screenMag.mcurGUIItemsManager.meState != GUIItemsManager.eGUI_ITEMS_MANAGER_STATE.Exiting && !_screenMag.mcurGUIItemsManager.gameObject.name.Contains("GuiStore"))
                        {
                            _screenMag.LoadScreen("GuiStore");
                        }
                        // The visible page is remembered before both pages are hidden, so
                        // SetPageFromStoreHome can restore it.
                        if (_Menu.activeSelf)
                        {
                            isLastCosedPageIsMenu = true;
                        }
                        else
                        {
                            isLastCosedPageIsMenu = false;
                        }
                        _instance.SetPage(0, 0);
                    }
                }
                #endregion
                else if (rayCasting("alaram"))
                {
                    SoundManager.Instance.PlaySFX("Click");
                    // On the menu page, a false from isReadytoGiveGift (the WaitForBonus countdown
                    // is not running) generates a gift. While the countdown runs, the speed-up
                    // screen opens instead. On the level-selection page, this button returns to
                    // the main menu.
                    if (_Menu.activeSelf)
                    {
                        if (!_WaitForBonus.isReadytoGiveGift())
                        {
                            Debug.Log("Clicked Gift");
                            _treeGift.GenerateGift();
                        }
                        else
                        {
                            _screenMag.LoadScreen("GUIDeliverySpeedUp");
                        }
                    }
                    else if (_LevelSelection.activeSelf)
                    {
                        _instance.SetPage(1, 0);
                        _screenMag.LoadScreen("GuiMainMenu");
                    }
                }
                else if (rayCasting("icon1"))
                {
                    // Chooses between two external pages by the aspect test above. The icons
                    // further down open a single page each.
                    if (isIpad)
                    {
                        Application.OpenURL("https://apps.example/pool-3d-hd");                        
                    }
                    else
                    {
                        Application.OpenURL("https://apps.example/pool-3d");                        
                    }
                        
                }
                else if (rayCasting("icon2"))
                {
                    if (isIpad)
                    {
                        Application.OpenURL("https://apps.example/pocket-bowling-3d-hd");
                        
                    }
                    else
                    {
                        Application.OpenURL("https://apps.example/pocket-bowling-3d");
                       
                    }
                }
                else if (rayCasting("icon3"))
                {
                    Application.OpenURL("https://apps.example/basketball-3d");

                }
                else if (rayCasting("icon4"))
                {
                    Application.OpenURL("https://apps.example/tennis-pro-3d");

                }
                else if (rayCasting("FBfollowUs"))
                {
                    // The 500-currency reward is paid once, guarded by the "firstlike" key. Later
                    // taps only play the click sound.
                    if (!PlayerPrefs.HasKey("firstlike"))
                    {
                        PlayerPrefs.SetInt("firstlike", 1);
                        CurrencyHandler.Instance.AddCurrency(500);
                        _instance.SetCurrencyCandies();
                        _like1Ktext.SetActive(false);
                    }
                    SoundManager.Instance.PlaySFX("Click");
                }
            }
            // This check sits outside the screen and loading filter, so cancel still works while
            // the loading object blocks the other buttons. The reply goes to CallBack, which
            // removes that object.
            if (rayCasting("FBloadCancle"))
            {
                OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.CANCEL_REQUEST, string.Empty, new OnlineInterfaceHandler.ReceivedCallBack(CallBack), null);
            }
        }
#endregion
    }

    /// <summary>
    /// Only a true argument is stored; passing false leaves the current value unchanged.
    /// </summary>
    public void SetisLastCosedPageIsMenu(bool isFromMenu)
    {
        if(isFromMenu)
        {
            isLastCosedPageIsMenu = isFromMenu;
        }
    }

    public void SetPageFromStoreHome()
    {
        if(isLastCosedPageIsMenu)
        {
            SetPage(1, 0);
        }
        else
        {
            SetPage(0, 1);
        }
    }

    public void SetCandy(int pCandy)
    {
        if (CurrencyHandler.Instance != null)
        {
            CurrencyHandler.Instance.AddCurrency(pCandy);
        }
    }

    public void SetCurrencyCandies()
    {
        // Shows the currency balance as plain text on the candy TextMesh.
        _candyText.text = "" + CurrencyHandler.Instance.Currency;
    }

    /// <summary>
    /// Casts up to 100 units from the main camera through the pointer. It returns true only when
    /// the first collider hit carries exactly tagName, and false when nothing is hit.
    /// </summary>
    bool rayCasting(string tagName)
    {
        rayDown = mcMainCamera.ScreenPointToRay(Input.mousePosition);
        if (Physics.Raycast(rayDown, out hit, 100.0f))
        {
            if (hit.collider.tag == tagName)
            {
                if (hit.collider.gameObject.tag == "GiftBox")
                {

                }
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Adds pGift to the PlayerPrefs count stored under ptype (a missing key reads 0). When the
    /// type matches one of the exact, case-sensitive names below and its achievement key is not set
    /// yet, that key is set once the total reaches the threshold. Most types need 10, CHOCOLATE
    /// needs 15, SKATE BOARD, ACTIONFIGURES and ICE CREAMS need 20, and TRICYCLE needs 30. For
    /// example, a TEDDY count of 8 plus 3 gives 11 and sets Ach13.
    /// </summary>
    public void SetGift(int pGift, string ptype)
    {
        int lGifts = PlayerPrefs.GetInt(ptype);
        lGifts = lGifts + pGift;
        PlayerPrefs.SetInt(ptype, lGifts);
        if (ptype == "TEDDY" && !PlayerPrefs.HasKey("Ach13"))
        {
            if (lGifts >= 10)
            {
                PlayerPrefs.SetInt("Ach13", 1);
            }

        }

        else if (ptype == "TRAIN" && !PlayerPrefs.HasKey("Ach11"))
        {
            if (lGifts >= 10)
            {
                PlayerPrefs.SetInt("Ach11", 1);
            }
        }
        else if (ptype == "SANTA HAT" && !PlayerPrefs.HasKey("Ach20"))
        {
            if (lGifts >= 10)
            {
                PlayerPrefs.SetInt("Ach20", 1);
            }
        }
        else if (ptype == "CHOCOLATE" && !PlayerPrefs.HasKey("Ach12"))
        {
            if (lGifts >= 15)
            {
                PlayerPrefs.SetInt("Ach12", 1);
            }
        }
        else if (ptype == "SMARTPHONE" && !PlayerPrefs.HasKey("Ach14"))
        {
            if (lGifts >= 10)
            {
                PlayerPrefs.SetInt("Ach14", 1);
            }
        }
        else if (ptype == "BASKETBALL" && !PlayerPrefs.HasKey("Ach15"))
        {
            if (lGifts >= 10)
            {
                PlayerPrefs.SetInt("Ach15", 1);
            }
        }
        else if (ptype == "RUGBY" && !PlayerPrefs.HasKey("Ach16"))
        {
            if (lGifts >= 10)
            {
                PlayerPrefs.SetInt("Ach16", 1);
            }
        }
        else if (ptype == "SKATE BOARD" && !PlayerPrefs.HasKey("Ach17"))
        {
            if (lGifts >= 20)
            {
                PlayerPrefs.SetInt("Ach17", 1);
            }
        }
        else if (ptype == "TRICYCLE" && !PlayerPrefs.HasKey("Ach18"))
        {
            if (lGifts >= 30)
            {
                PlayerPrefs.SetInt("Ach18", 1);
            }
        }
        else if (ptype == "ACTIONFIGURES" && !PlayerPrefs.HasKey("Ach19"))
        {
            if (lGifts >= 20)
            {
                PlayerPrefs.SetInt("Ach19", 1);
            }
        }
        else if (ptype == "ICE CREAMS" && !PlayerPrefs.HasKey("Ach21") )
        {
            if (lGifts >= 20)
            {
                PlayerPrefs.SetInt("Ach21", 1);
            }
        }
    }

}
