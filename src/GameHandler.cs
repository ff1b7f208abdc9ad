using UnityEngine;
using DALVORIXNotification;
/// <summary>
/// Holds the screens and turns a session end signalled by DalvorixHandler into a failed level.
/// </summary>
public class GameHandler : MonoBehaviour {
    public static GameHandler mInstance;
	public ScreenManager _MainScreen,_SecondryScreen;
	public DALVORIXLevelHandler.eGameStates _eGameStates=DALVORIXLevelHandler.eGameStates.None;
    public GameObject _DataDetails;
    public GameObject _CurrentPage;
    public string _GameOverText;
    // Use this for initialization
    void Start () {
        mInstance = this;
        // Unsubscribes itself after the first notification, so only the first end message is kept.
        Session.Instance.GameEnd += SessionEnd;
    }
    private void SessionEnd(DALVORIXNotificationEventArgs args)
    {
        Debug.Log(args.message);
        _GameOverText = args.message;
        Session.Instance.GameEnd -= SessionEnd;
    }
    public void EnableDetails(GameObject pObject)
    {
        _CurrentPage = pObject;
        _DataDetails.SetActive(true);
        _CurrentPage.SetActive(false);
    }
    public void Back()
    {
        _CurrentPage.SetActive(true);
        _DataDetails.SetActive(false);
    }

    // Update is called once per frame
    void Update () {
		// The flag is set from the session event and handled here, on the main loop, then cleared
		// so the end runs once.
		if(DalvorixHandler.EndSessionActive)
		{
			GameTimerHandler.mInstance.JGameOverAfterPauseTimeOver();
			DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.LevelFailed;
			DalvorixHandler.EndSessionActive = false;
		}
	}
}
