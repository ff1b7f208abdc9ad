/*
 * Controls the gameplay UI. It registers itself as _instance, shows one background per block of 21
 * levels, opens the tutorial on first play, and resets the paddle and level through SetLevel. It
 * also follows an online login: CallBack receives request results, and a success shows a loading
 * overlay that disables screen input. Update sends a cancel request when the mouse is released
 * over an object tagged FBloadCancle; that reply also comes back to CallBack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIHandler : MonoBehaviour
{
    public GameObject _Paddle;

    public static GUIHandler _instance;
    public XmlReader _XmlReader;
    public LevelMag _LevelOpener;
    public ScreenManager _screenMag;
    public GameObject[] BGs;
    public GameObject _LoadgScreen;

    public CollectibleHandler _CollectibleHandler;

    private int miCandyCount = 0;
    private int miCandyFromPaddle = 0;
    private int miBulbCount = 0;
    private int miCapCount = 0;
    private int miCoinCount = 0;
    private int miSocksCount = 0;

    public delegate void CallBackReceiver(bool bVal);
    CallBackReceiver _MainMenuGuiCallBack;

    public GameObject _FbLoadngPrefabs;
    private GameObject mgFbLoading;

    private RaycastHit hit;
    private Ray rayDown = new Ray(Vector3.zero, Vector3.zero);// ray for up and down detection

    int CandiesStarts = 0;

    void Awake()
    {
        Application.targetFrameRate = 50;
        _instance = this;
        SetBG();
    }

    public void resetPowerUps() {
        _CollectibleHandler.ResetPowerUps();
    }

    private void SetBG()
    {
        // Integer division gives one background per 21 levels: button 45 picks index 2. An index
        // past the end is clamped, so with three backgrounds button 100 (index 4) uses index 2.
        int tBGIndex = CommonClass._LevelSelectedButton / 21;
        for (int i = 0; i < BGs.Length; i++)
        {
            BGs[i].SetActive(false);
        }

        if (tBGIndex > BGs.Length-1)
        {
            tBGIndex = BGs.Length - 1;
        }

        BGs[tBGIndex].SetActive(true);
    }

    void Start()
    {
        SoundManager.Instance.PlayBGMusic("GamePlay");
        GetToPlayerPrefs();

        // The tutorial opens when the key is missing, which also creates it as 0, or when its
        // value is still 0.
        if (PlayerPrefs.HasKey("Tutorial"))
        {
            if (PlayerPrefs.GetInt("Tutorial") == 0)
            {
                _screenMag.LoadScreen("GUITutorialGA1");
            }
        }
        else
        {
            PlayerPrefs.SetInt("Tutorial", 0);
            _screenMag.LoadScreen("GUITutorialGA1");
        }
    }

    public void SetCollectiblePowerUpCountReset()
    {
        _CollectibleHandler.resetPowerUpCount();
    }

    public void SetPaddleBallInputs(bool state)
    {
        // The paddle receives the opposite of state.
        _Paddle.GetComponent<Paddle>().SetInputs(!state);
    }

    public void ResetPaddleAndBall()
    {
        _Paddle.GetComponent<Paddle>().forNextSection();
    }

    public void SetLevel()
    {
        // The paddle and old level elements are reset before the new level is read for the
        // selected button, and the completion check is enabled last.
        PlayerPrefs.SetInt("ContinueCount", 1);
        _Paddle.GetComponent<Paddle>().forNextSection();
        _Paddle.GetComponent<Paddle>().Resetlife();
        _LevelOpener.ClearAllElements();
        SetBG();
        _XmlReader.SetLevel(CommonClass._LevelSelectedButton);
        _LevelOpener.SetCheckLevelComplete(true);
    }

    public void SetLoadingScreenActive(bool state)
    {
        _LoadgScreen.SetActive(state);
    }

    public void GetToPlayerPrefs()
    {  
        // PlayerPrefs.GetInt returns 0 for keys never saved.
        miCandyFromPaddle = PlayerPrefs.GetInt("candyFromPaddle");
        miBulbCount = PlayerPrefs.GetInt("bulb");
        miCapCount = PlayerPrefs.GetInt("cap");
        miCoinCount = PlayerPrefs.GetInt("coin");
        miSocksCount = PlayerPrefs.GetInt("socks");
    }

    public int GetCandy()
    {
        return miCandyCount;
    }


    public void FB_LogIn(CallBackReceiver MainMenuGuiCallBack)
    {
        _MainMenuGuiCallBack = MainMenuGuiCallBack;
    }

    public void CallBack(string strResult, eONLINE_REQ_TYPE eRequestType, IList<UserData> data = null)
    {
        if (eRequestType == eONLINE_REQ_TYPE.LOGIN)
        {
            // A successful login shows the loading overlay and returns without invoking the
            // main-menu callback. Every other result invokes it with true, so FB_LogIn must have
            // set it first.
            if (strResult == "LoginSuccess")
            {
                LoadingScreen();
                return;
            }
        }

        if (eRequestType == eONLINE_REQ_TYPE.NO_INTERNET_CONNECTION)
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

        // Only when an overlay exists is it removed and screen input re-enabled.
        if (mgFbLoading != null)
        {
            Destroy(mgFbLoading);
            _screenMag.EnableInput();
        }
    }

    public void LoadingScreen()
    {
        // Any existing overlay is replaced, so at most one exists at a time.
        if (mgFbLoading != null)
        {
            Destroy(mgFbLoading);
        }
        mgFbLoading = Instantiate(_FbLoadngPrefabs);
        _screenMag.DisableInput();
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0))
        {
            // Checked on mouse release; the result of the cancel request comes back through
            // CallBack.
            if (rayCasting("FBloadCancle"))
            {
                OnlineInterfaceHandler.Instance.SendRequest(eONLINE_REQ_TYPE.CANCEL_REQUEST, string.Empty, CallBack, null);
            }
        }
    }

    private bool rayCasting(string tagName)
    {
        rayDown = Camera.main.ScreenPointToRay(Input.mousePosition);
        // Only the first collider within 100 units along the ray is tested against the tag.
        if (Physics.Raycast(rayDown, out hit, 100.0f))
        {
            if (hit.collider.tag == tagName)
            {
                return true;
            }
        }
        return false;
    }

    public void SetCandiesLevelStarts(int tcandy)
    {
        CandiesStarts = tcandy;
    }

    public int GetCandiesLevelStarts()
    {
        return CandiesStarts;
    }
}
