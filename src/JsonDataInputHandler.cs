using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>The monster-truck run as the platform's session describes it: the power-up steps along the road.</summary>
public class MonsterTruckSessionInfo : SessionInfo
{
    public List<MonsterTruck.PowerUpData> PowerUpData;
}

/// <summary>
/// The monster-truck game's bridge to the platform: reads the session (the power-up steps that
/// DALVORIXInputHandler places), sends the running score, and submits the run's total score at
/// the end. When the platform ends the session the run is ended with its reason.
/// </summary>
public class JsonDataInputHandler : MonoBehaviour
{
    public static JsonDataInputHandler mInstance;
    public List<MonsterTruck.PowerUpData> _PowerUpData = new List<MonsterTruck.PowerUpData>();
    public long _ActualGameStartTime;
    public int _TotalScore;
    Session.DALVORIXGameEndReason mEndReason = Session.DALVORIXGameEndReason.OUT_OF_LIVES;
    MonsterTruckSessionInfo mInfo;
    int miLastScore;
    bool mbPosted;

    void Awake()
    {
        mInstance = this;
        mInfo = Session.Instance.GetSessionInfo<MonsterTruckSessionInfo>();
        if (mInfo.PowerUpData != null && mInfo.PowerUpData.Count > 0) _PowerUpData = mInfo.PowerUpData;
        Session.Instance.GameEnd += OnGameEnd;
    }

    void Start()
    {
        if (DALVORIXInputHandler.mInstance != null) DALVORIXInputHandler.mInstance.UpdateData(this);
    }

    void OnDestroy()
    {
        Session.Instance.GameEnd -= OnGameEnd;
    }

    void OnGameEnd(DALVORIXNotificationEventArgs pArgs)
    {
        mEndReason = pArgs.notification;
        MonsterTruck.GameManager manager = MonsterTruck.GameManager.Instance;
        if (manager == null) return;
        manager._GameOverReason = pArgs.message;
        manager._GameOverReasonManual = pArgs.notification.ToString().Replace('_', ' ');
        manager._MplArgGameOver = true;
    }

    /// <summary>Sends the score when it changed; pFinal marks the run's final score.</summary>
    public void UpdateSdkPostScoreCall(int pScore, bool pFinal)
    {
        if (pScore == miLastScore && !pFinal) return;
        Session.Instance.UpdateScore(miLastScore, pScore);
        miLastScore = pScore;
    }

    /// <summary>Submits the run's total score once.</summary>
    public void PostScore()
    {
        if (mbPosted) return;
        mbPosted = true;
        long start = mInfo != null && mInfo.StartTime != 0 ? mInfo.StartTime : _ActualGameStartTime;
        Session.Instance.SubmitResult(new SessionResult(mInfo != null ? mInfo.SessionId : null, start, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), _TotalScore, mEndReason));
    }
}
