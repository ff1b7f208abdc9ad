/*
 * Counts the session's gameplay time down while the level state is Running, writes it as MM:SS to
 * a TextMesh, and fails the level once it drops below zero. Under _Font1stEffectTime and then
 * Font2ndEffectTime the text turns yellow, then red, and pulses in scale toward targets that
 * ChnageStates flips on a timer. In the Pause and InternetWorkingStatus states, the same
 * formatting runs on elapsed real time instead. Start needs DALVORIXLevelHandler.mInstance to
 * exist.
 */
using UnityEngine;

public class GameTimerHandler : MonoBehaviour {

    public static GameTimerHandler mInstance;
    public float _TotalTime, _TotalRemainningTime = 180;
    public int _TimeInt;
    public int _Min, _Sec, _Font1stEffectTime = 60, Font2ndEffectTime = 20;
    public string _MinString, _SecString;
    public eTimeStates _eTimeStates;
    public ScalingStates _ScalingStates;
    public float _PauseTime = 60, _NoInternetTime=90;
    private float mScoreMul = 1.5f, mScoreMulVariable = 1, mMinScale = 1, mMaxScale = 1.5f;
    private Vector3 mScale;
    public Transform _ScoreObject;
    public LevelMag _LevelMag;
    public Paddle _Paddle;
    public float _TimeAtStartSceneLoad, _ExtraTimeInGameplay, _GameOverTime;
    private float mAnimationTime = 0.333f, mAnimationSpeed = 2;
    private float mExtraCorrection = 5,mTimeInterval=1;
    private Vector3 mScaleText;
    private float mTime = 0;
    // Use this for initialization
    void Start () {
        mInstance = this;
        _TimeAtStartSceneLoad = Time.realtimeSinceStartup;
        _ExtraTimeInGameplay = _TimeAtStartSceneLoad;
        // Overwrites the inspector default of 180 with the session duration, so
        // DALVORIXLevelHandler must exist before this Start.
        _TotalRemainningTime = DALVORIXLevelHandler.mInstance._TotalGamePlayTime;
        mScale = _ScoreObject.localScale;
        // Starts after 1 second and repeats at mAnimationTime as read here, 0.333 seconds.
        InvokeRepeating("ChnageStates",1, mAnimationTime);
        DALVORIXLevelHandler.mInstance.UpdateData(eDataSaveType.mActualGameStartTime);
	}

    /// <summary>
    /// Runs the same failure sequence as timer expiry in Update; GameHandler calls it when the
    /// session ends.
    /// </summary>
    public void JGameOverAfterPauseTimeOver()
    {
        _LevelMag.SetScoreOnLevelFailed();
        _Paddle.levelCompleteReset();
        GameplayHandler.Instance.OnLevelFailed();
        GameHandler.mInstance._MainScreen.LoadScreen("GUIContinue");
        DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.LevelFailed;
    }
    
    // Update is called once per frame
    void Update () {
        if (DALVORIXLevelHandler.mInstance._eGameStates == DALVORIXLevelHandler.eGameStates.Running)
        {
            TimeUpdate();
            // The block sets the state to LevelFailed at its end, so later frames skip the Running
            // branch and the failure runs once.
            if (_TotalRemainningTime < 0 && DALVORIXLevelHandler.mInstance._eGameStates != DALVORIXLevelHandler.eGameStates.LevelFailed)
            {
                _LevelMag.SetScoreOnLevelFailed();
                _Paddle.levelCompleteReset();
                GameplayHandler.Instance.OnLevelFailed();
                GameHandler.mInstance._MainScreen.LoadScreen("GUIContinue");
                DALVORIXLevelHandler.mInstance._eGameStates = DALVORIXLevelHandler.eGameStates.LevelFailed;
            }
            else if (_TotalRemainningTime < Font2ndEffectTime)
            {
                // The Font2ndEffectTime test comes before the _Font1stEffectTime one, so 15
                // seconds left selects SizeAnimation rather than SizeIncrese. Both switch
                // _ScalingStates to Decresing.
                if (_eTimeStates != eTimeStates.SizeAnimation)
                {
                    _eTimeStates = eTimeStates.SizeAnimation;
                    _ScalingStates = ScalingStates.Decresing;
                }
            }
            else if (_TotalRemainningTime < _Font1stEffectTime && _eTimeStates != eTimeStates.SizeIncrese)
            {
                _eTimeStates = eTimeStates.SizeIncrese;
                _ScalingStates = ScalingStates.Decresing;
            }
        }
        else if (DALVORIXLevelHandler.mInstance._eGameStates == DALVORIXLevelHandler.eGameStates.Pause)
            PauseTimeUpdate();
        else if (DALVORIXLevelHandler.mInstance._eGameStates == DALVORIXLevelHandler.eGameStates.InternetWorkingStatus)
            NoInternetTime();
    }

    private void ChnageStates()
    {
        // Flips the pulse target on each call: the next state's scale, 1 or 1.5, becomes
        // mScoreMul, which TimeUpdate eases toward.
        switch (_ScalingStates)
        {
            case ScalingStates.Incresing:
                _ScalingStates = ScalingStates.Decresing;
                mScoreMul = mMinScale;
                break;
            case ScalingStates.Decresing:
                _ScalingStates = ScalingStates.Incresing;
                mScoreMul = mMaxScale;
                break;
        }
    }

    private void TimeUpdate()
    {
        float pPrevousRemainningTime = _TotalRemainningTime;
        // Set before _TotalTime grows, so it is the real-time start plus the gameplay time up to
        // the previous frame. PauseTimeUpdate subtracts it from the current real time.
        _ExtraTimeInGameplay = _TimeAtStartSceneLoad + _TotalTime;
        _TotalTime += Time.deltaTime;
        _TotalRemainningTime -=  Time.deltaTime;
        CommonTimeUpdate(_TotalRemainningTime);
        _ScoreObject.GetComponent<TextMesh>().text = _MinString + ":" + _SecString;
        if (_eTimeStates == eTimeStates.SizeIncrese)
        {
            _ScoreObject.GetComponent<TextMesh>().color = Color.yellow;
            mScoreMulVariable = Mathf.MoveTowards(mScoreMulVariable, mScoreMul, mAnimationSpeed * Time.deltaTime);
            mScaleText.Set(mScale.x * mScoreMulVariable, mScale.y * mScoreMulVariable, mScale.z * mScoreMulVariable);
            _ScoreObject.localScale = mScaleText;
            
        }
        else if(_eTimeStates == eTimeStates.SizeAnimation)
        {
            mAnimationTime = 0.25f;
            _ScoreObject.GetComponent<TextMesh>().color = Color.red;
            mScoreMulVariable = Mathf.MoveTowards(mScoreMulVariable, mScoreMul, mAnimationSpeed * Time.deltaTime);
            mScaleText.Set(mScale.x * mScoreMulVariable, mScale.y * mScoreMulVariable, mScale.z * mScoreMulVariable);
            _ScoreObject.localScale = mScaleText;
        }
        // Sends the whole seconds before and after this frame, so going from 60.2 to 59.9 sends 60
        // and 59.
        Session.Instance.UpdateField("Timer", (int)pPrevousRemainningTime, (int)_TotalRemainningTime);

    }

    //Behaviour for Loading, between game, 
    private void PauseTimeUpdate()
    {
        // Shows the real time since gameplay stopped, minus a correction. With a start at 10 s and
        // 100 s played, extra time is 110, so at real time 130 with correction 5 this is 15.
        _PauseTime = Time.realtimeSinceStartup - _ExtraTimeInGameplay - mExtraCorrection;
        CommonTimeUpdate(_PauseTime);
    }
    private void NoInternetTime()
    {
        _NoInternetTime = Time.realtimeSinceStartup - _GameOverTime;
        CommonTimeUpdate(_NoInternetTime);
    }

    private void CommonTimeUpdate(float pValue)
    {
        // Truncates, then splits into minutes and seconds: 125.7 becomes 125, which is 2 and 5.
        // Int-plus-string concatenation adds a leading zero to single digits, giving 02 and 05.
        _TimeInt = (int)pValue;
        _Min = _TimeInt / 60;
        _Sec = _TimeInt % 60;
        _MinString = _Min.ToString();
        _SecString = _Sec.ToString();
        if (_MinString.Length == 1)
            _MinString = 0 + _MinString;
        if (_SecString.Length == 1)
            _SecString = 0 + _SecString;
    }

    public void UpdateExtraTimeValue(float pValue)
    {
        // Adds pValue only if more than mTimeInterval (1 second) has passed since the previous
        // call. mTime updates on every call, so calls 0.5 seconds apart add once and then never
        // again.
        if (Time.time - mTime > mTimeInterval)
            mExtraCorrection += pValue;
        mTime = Time.time;
    }
}
