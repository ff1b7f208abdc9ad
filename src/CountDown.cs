/*
 * Switches screens once the countdown's entry animation finishes: it goes to _NextPage, or, when
 * that is empty, to the Empty screen while setting the level to Running and loading the gameplay
 * GUI. In either case it then restores extra time and normal time scale. An application pause sets
 * mPause, freezes time and shows the pause GUI, and that flag later sends animation completions to
 * the Empty screen.
 */
using UnityEngine;
using DG.Tweening;

public class CountDown : GUIItemsManager
{
    public string _NextPage;
    public bool mPause = false;

    void Start()
    {
        Init();
    }
    public override void OnEntryAnimationCompleted()
    {
        // An empty _NextPage means play resumes directly; a set page is loaded only while mPause
        // is false.
        if (_NextPage != string.Empty)
        {
            if (!mPause)
                _screenManager.LoadScreen(_NextPage);
            else
                _screenManager.LoadScreen("Empty");
        }
        else
        {
            _screenManager.LoadScreen("Empty");
            DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Running;
            GameHandler.mInstance._MainScreen.LoadScreen("GUIGameplay");
        }
        GameTimerHandler.mInstance.UpdateExtraTimeValue(1f);
        // Undoes the Time.timeScale = 0 set in OnApplicationPause.
        Time.timeScale = 1;
    }
    public override void OnExitAnimationCompleted()
    {
        if (mPause)
        {
            _screenManager.LoadScreen("Empty");
        }
    }

    void OnApplicationPause(bool pValue)
    {
        // The flag is set whatever pValue is.
        mPause = true;
        GUIHandler._instance.SetPaddleBallInputs(false);

        GameHandler.mInstance._MainScreen.LoadScreen("GUIPause");
        Time.timeScale = 0;
        DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.Pause;
        Session.Instance.PauseSession();
    }
}
