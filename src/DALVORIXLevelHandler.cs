/*
 * Keeps one persistent level-settings object across scene loads and copies its settings,
 * timestamps and per-event counters into the static MPScoreManagement fields. UpdateText can
 * override the settings from input fields, and UpdateData(mStart) then pushes them. After that,
 * gameplay events each call UpdateData with one eDataSaveType to stamp a time or add to a counter.
 * Other scripts reach the object through mInstance and read or set _eGameStates to drive the timer
 * and the level flow.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;

public class DALVORIXLevelHandler : MonoBehaviour {

	public string _UID;
	public string _TournamentId;
	/// <summary>
	/// _TotalGamePlayTime is the session length in seconds that GameTimerHandler counts down from.
	/// </summary>
	public int _TotalGamePlayTime,_CurrentLevel;
	public int _StartLevel = 1;
	public int _Endlevel = 4;
	public int _TotalLife = 4;
	public static DALVORIXLevelHandler mInstance = null;
	public InputField _TimeText,_StartLevelText,_LastLevelText,_TotalLifeText;
	public eGameStates _eGameStates=eGameStates.None;
    public InputField mainInputField;
	public float _TimeAtStartSceneLoad;

	// Use this for initialization
	void Awake () 
	{
		// A newer instance wins: the one already registered is destroyed and this one replaces it,
		// so values set on the old object are lost.
		DontDestroyOnLoad (this.gameObject);
		if (mInstance)
		{
			Destroy (mInstance.gameObject);
		}
		mInstance = this;
	}

	//********
	//UPDATING TIME DURATION POINT HERE
	public void UpdateText()
	{
		Debug.Log ("Current level" + _CurrentLevel);

			// An empty field keeps the current value. Non-numeric text makes int.Parse throw
			// FormatException, and the fields after it are not read.
			if(_TimeText.text.Length != 0)
			{
				_TotalGamePlayTime = int.Parse (_TimeText.text);

			}
			if(_StartLevelText.text.Length != 0)
				_StartLevel = int.Parse(_StartLevelText.text);
			if(_LastLevelText.text.Length != 0)
				_Endlevel = int.Parse(_LastLevelText.text);
			if(_TotalLifeText.text.Length != 0)
				_TotalLife = int.Parse(_TotalLifeText.text);
	}

	/// <summary>
	/// Each call handles one event. Time cases store DateTime.Now.Ticks (100-nanosecond units),
	/// counter cases add exactly one, and mStart copies this object's settings and IDs.
	/// </summary>
	public void UpdateData(eDataSaveType mDataSaveType)
	{
		switch (mDataSaveType)
		{
            case eDataSaveType.mTimeLoadGameTime:
				MPScoreManagement._GameStartTime = DateTime.Now.Ticks;
               
                break;
            case eDataSaveType.mActualGameStartTime:
                MPScoreManagement._ActualGameStartTime = DateTime.Now.Ticks;
                break;
			case eDataSaveType.mStart:
				MPScoreManagement._StartingLevel = _StartLevel;
				MPScoreManagement._EndLevel = _Endlevel;
				MPScoreManagement._TimeDurationForGame = _TotalGamePlayTime;
				MPScoreManagement._NoOfLives = _TotalLife;
				MPScoreManagement.UID = _UID;
				MPScoreManagement.TournamentID = _TournamentId;
				break;
			case eDataSaveType.mTotalCoins:
				MPScoreManagement._TotalCoins+= 1;
				break;
			case eDataSaveType.mTotalBrickBusted:
				MPScoreManagement._TotalBrickBusted+= 1;
				break;
			case eDataSaveType.mNoOgPowerUpProduced:
				MPScoreManagement._TotalNoOfPowerUpProduced+= 1;
				break;
			case eDataSaveType.mNoOfPowerUpUsed:
				MPScoreManagement._TotalNoOfPowerUpUsed+= 1;
				break;
			case eDataSaveType.mGameEndTime:
                MPScoreManagement._GameEndTime = DateTime.Now.Ticks;
				break;
			case eDataSaveType.mTotalGameDurationOfGame:
				// Truncates the timer's float seconds, so 152.8 becomes 152.
				// GameTimerHandler.mInstance must already be set.
				MPScoreManagement._ToTalTimeDurationOfGame = (int)GameTimerHandler.mInstance._TotalTime;
				break;
		}
	}

	public void DisPlayData()
	{
		Debug.Log("GameStartTime" + MPScoreManagement._GameStartTime);
		Debug.Log("ActualGameStartTime" + MPScoreManagement._ActualGameStartTime);
		Debug.Log("StartingLevel" + MPScoreManagement._StartingLevel);
		Debug.Log("EndLevel" + MPScoreManagement._EndLevel);
		Debug.Log("TimeDurationForGame" + MPScoreManagement._TimeDurationForGame);
		Debug.Log("NoOfLives" + MPScoreManagement._NoOfLives);
		Debug.Log("UID" + MPScoreManagement.UID);
		Debug.Log("TournamentID" + MPScoreManagement.TournamentID);
		Debug.Log("TotalCoins" + MPScoreManagement._TotalCoins);
		Debug.Log("TotalBrickBusted" + MPScoreManagement._TotalBrickBusted);
		Debug.Log("TotalNoOfPowerUpProduced" + MPScoreManagement._TotalNoOfPowerUpProduced);
		Debug.Log("TotalNoOfPowerUpUsed" + MPScoreManagement._TotalNoOfPowerUpUsed);
		Debug.Log("GameEndTime" + MPScoreManagement._GameEndTime);
		Debug.Log("ToTalTimeDurationOfGame" + MPScoreManagement._ToTalTimeDurationOfGame);
	}

	public enum eGameStates
	{
		None,
		Running,
		Pause,
		InternetWorkingStatus,
		AllLevelCompleted,
		LevelFailed
	}
}
