/*
 * Links gameplay to the session service. Awake publishes the singleton, and Start initializes
 * NJHelper, reads the session info and subscribes SessionEnd to Session.Instance.GameEnd. Losing
 * focus or pausing the app opens the HUD pause unless the game is over or boosting. When the
 * session ends, the handler queues work that closes the pause panel, kills the player and submits
 * a result built from session info and NJHelper counters. SubmitResult then unsubscribes the
 * handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NJGameManager : MonoBehaviour
{
    public static NJGameManager Instance;
    private BHSessionInfo _sessionInfo;
    IEnumerator pauseCountdown;

    #region INIT
    private void Awake()
    {
        Instance = this;
    }

    private void Start()
    {
        // Init Static Variables, Camera Size and UI Scaling.
        NJHelper.InitValues();
        pauseCountdown = PauseCountdown();

        _sessionInfo = Session.Instance.GetSessionInfo<BHSessionInfo>();
        Debug.Log("Session ID: " + _sessionInfo.SessionId);
        Session.Instance.GameEnd += SessionEnd;
    }
    #endregion
    #region Events
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.R))
        {
            // Pressing R runs the same end path as a tournament-ended notification.
            SessionEnd(new DALVORIXNotificationEventArgs(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament Ended"));
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
        if (NJHelper.isGameOver || NJHelper.isBoosting)
            return;

        if (!hasFocus)
            NJHUDManager.Instance.Pause();
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (NJHelper.isGameOver || NJHelper.isBoosting)
            return;

        if (pauseStatus)
            NJHUDManager.Instance.Pause();
    }
    #endregion

    #region Session

        public void Quit()
        {
            Session.Instance.Quit();
        }

        void SessionEnd(DALVORIXNotificationEventArgs args)
        {
            // The work is queued on the dispatcher so that it runs on Unity's main thread, where
            // the HUD and player objects can be used.
            UnityMainThreadDispatcher.Instance.Enqueue(() =>
            {
                if (NJHelper.isPaused)
                {
                    NJHUDManager.Instance.pausePanel.SetActive(false);
                }
                TORRORIX.NJPlayerManager.Instance.Death(DeathType.SessionEnd, args.message);
                SubmitResult(args.notification);
            });

        }
        public void PauseSession()
        {
            Session.Instance.PauseSession();
            // A new countdown is made on each pause; it pushes the remaining pause time to the HUD
            // every 0.5 s until that time reaches 0.
            pauseCountdown = PauseCountdown();
            StartCoroutine(pauseCountdown);
        }

        IEnumerator PauseCountdown()
        {
            while (Session.Instance.remainingPauseTime > 0)
            {
                NJHUDManager.Instance.UpdateRemainingPauseTime(Session.Instance.remainingPauseTime);
                yield return new WaitForSeconds(0.5f);
            }
        }

        public void ResumeSession()
        {
            Session.Instance.ResumeSession();

            // This stops only the countdown started by the most recent PauseSession.
            StopCoroutine(pauseCountdown);
        }

        public void UpdateScore(int currentScore, int newScore)
        {
            Session.Instance.UpdateScore(currentScore, newScore);
        }

        public void SubmitResult(Session.DALVORIXGameEndReason _gameEndReason)
        {
            long endTime = NJHelper.GetEpoch();
            // The duration is the end time minus the session's recorded start time.
            long duration = endTime - _sessionInfo.StartTime;

            Session.Instance.UpdateField("Floor", TORRORIX.NJPlayerManager.Instance.floor, TORRORIX.NJPlayerManager.Instance.floor);

            BHSessionResult gameSessionResult = new BHSessionResult(
                            _sessionInfo.SessionId,
                            _sessionInfo.StartTime,
                            endTime,
                            TORRORIX.NJPlayerManager.Instance.score,
                            _gameEndReason,
                            duration,
                            _sessionInfo.PowerUpTableEntries,
                            _sessionInfo.ObstacleTableEntries,
                            _sessionInfo.RotatingLevelsTableEntries,
                            _sessionInfo.TileLimitTableEntries,
                            TORRORIX.NJPlayerManager.Instance.floor,
                            NJHelper.boostSpawned,
                            NJHelper.shieldSpawned,
                            NJHelper.boostCollected,
                            NJHelper.shieldCollected
                        );


            // A failed submission is logged rather than rethrown, so the unsubscribe below still
            // runs.
            try
            {
                Session.Instance.SubmitResult(gameSessionResult);
            }
            catch (Exception e)
            {
                Debug.LogError("Failed to submit score");
                Debug.LogError(e);
            }

            // Removing the handler here keeps a later GameEnd from running SessionEnd and
            // submitting a second time.
            Session.Instance.GameEnd -= SessionEnd;
        }
    #endregion
}
