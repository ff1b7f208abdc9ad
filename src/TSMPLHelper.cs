/*
 * Connects the game to the session service. On Start it reads the session's drop speeds into the
 * puzzle manager and subscribes to the session's GameEnd event. Losing focus or pausing the app
 * opens the pause menu unless the game is over. When the session ends, the handler unpauses the
 * game, shows game over, and submits a result built from TSHelper's counters.
 */
using System;
using UnityEngine;

public class TSMPLHelper : MonoBehaviour
{
    public static TSMPLHelper Instance;
    private TSSessionInfo _sessionInfo;

    private void Awake() {
        Instance = this;
    }
    // Start is called before the first frame update
    void Start()
    {
        _sessionInfo = Session.Instance.GetSessionInfo<TSSessionInfo>();
        TSPuzzleManager.Instance.startFallSpeed = _sessionInfo.InitDropSpeed;
        TSPuzzleManager.Instance.maxFallSpeed = _sessionInfo.FinalDropSpeed;
        Debug.Log("Session ID: " + _sessionInfo.SessionId );
        Session.Instance.GameEnd += SessionEnd; 
    }

    private void OnApplicationFocus(bool hasFocus) {
        if (TSHelper.isGameOver) return;
        if(!hasFocus)
        TSUIManager.Instance.Pause();
    }

    private void OnApplicationPause(bool pauseStatus) {
        if (TSHelper.isGameOver) return;
        if (pauseStatus)
        TSUIManager.Instance.Pause();
    }

    public void Quit() {
        Session.Instance.Quit();
        
    }

    private void SessionEnd(DALVORIXNotificationEventArgs args) {
        // The handling is queued on UnityMainThreadDispatcher, so the Unity calls below run when
        // that queue is processed.
        UnityMainThreadDispatcher.Instance.Enqueue(() => {
            if (TSHelper.isPaused) {
                Time.timeScale = 1;
                TSHelper.isPaused = false;
                TSUIManager.Instance.pauseMenu.gameObject.SetActive(false);
            }
            TSUIManager.Instance.GameOver(args.notification, args.message);
            SubmitResult(args.notification);

        });

    }
    public void PauseSession() {
        Session.Instance.PauseSession();
    }

    public void ResumeSession() {
        Session.Instance.ResumeSession();
    }

    public void UpdateScore(int previousScore, int newScore) {
        Session.Instance.UpdateScore(previousScore, newScore);
    }

    public void SubmitResult(Session.DALVORIXGameEndReason _gameEndReason) {
        long endTime = TSHelper.GetEpoch();
        // Duration is the end time minus the session's StartTime, with the end time in
        // milliseconds from TSHelper.GetEpoch.
        long gameplayDuration = endTime - _sessionInfo.StartTime;
        TSSessionResult result = new TSSessionResult(_sessionInfo.SessionId,_sessionInfo.StartTime,endTime,TSHelper.score, _gameEndReason, gameplayDuration, TSHelper.piecesSpawned, TSHelper.blastCount, TSHelper.maxMultiplier);
        // A failed submit is only logged. The handler is still unsubscribed below, so a later
        // GameEnd is not handled again.
        try
        {
            Session.Instance.SubmitResult(result);

        }
        catch (Exception ex)
        {
            Debug.LogError("Failed to submit score");
            Debug.LogError(ex);
        }
        Session.Instance.GameEnd -= SessionEnd;

    }
}
