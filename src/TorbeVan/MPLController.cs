using System;
using System.Collections;
using UnityEngine;

namespace TorbeVan
{
    /// <summary>
    /// Bridges the game to the tournament session: starts it, relays its end notice and submits the
    /// result.
    /// </summary>
    public class MPLController : MonoBehaviour
    {
        public delegate void gameEndBy_MPL_Del(string message, Session.MPLGameEndReason reasonEnumValue);
        public static MPLController Instance;
        public RunOutSessionResult sessionResultData;
        RunOutSessionInfo _sessionInfo;

        void Awake()
        {
            // Last instance to wake wins; other scripts reach the controller only through this
            // field.
            Instance = this;
        }

        void Start()
        {
            // The result wrapper must exist before the game launches, since later code writes into
            // it.
            startSession();
            Register_GameEnd();
        }

        public long getCurrentTimeStampInSeconds()
        {
            // Seconds since the Unix epoch, in UTC.
            return (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public void startSession()
        {
            // Get Session Info and Launch Simulation
            _sessionInfo = Session.Instance.GetSessionInfo<RunOutSessionInfo>();
            Debug.Log("Session ID: " + _sessionInfo.SessionId);

            // Create a result wrapper for storing the score
            sessionResultData = new RunOutSessionResult(
                gameRoundId: _sessionInfo.SessionId,
                gameStartTime: _sessionInfo.StartTime,
                gameEndTime: 0,
                score: 0,
                gameDuration: 0,
                gameEndReason: Session.MPLGameEndReason.NONE,
                tosses_Total: 0,
                tosses_Hittable: 0,
                hits_2x: 0,
                hits_3x: 0,
                tossesUsedInRun: 0,
                tossesAvailable: 0,
                lives: 0
            );

            // Launch into the actual simulation
            GameController.Instance.LaunchGame(_sessionInfo.Lives);
        }

        #region Session Listeners
        public void Register_GameEnd()
        {
            Session.Instance.GameEnd += SessionEnd;
        }

        public void Unregister_GameEnd()
        {
            Session.Instance.GameEnd -= SessionEnd;
        }

        public IEnumerator ThisWillBeExecutedOnTheMainThread()
        {
            Debug.Log("This is executed from the main thread");
            yield return null;
        }
        #endregion

        public event gameEndBy_MPL_Del GameEndBy_MPL_Event;
        private void SessionEnd(MPLNotificationEventArgs args)
        {
            print("MPLController === SessionEnd === : " + args.message + " === " + args.notification);
            // Throws if nothing has subscribed to GameEndBy_MPL_Event, since the event is invoked
            // without a null check.
            GameEndBy_MPL_Event(args.message, args.notification);
        }

        #region MPL_Wrapper_Functions
        public void PauseSession()
        {
            Session.Instance.PauseSession();
        }

        public void ResumeSession()
        {
            Session.Instance.ResumeSession();
        }

        public int GetRemainingPauseTime()
        {
            return Session.Instance.remainingPauseTime;
        }

        /// <summary>
        /// Call this on every score update
        /// </summary>
        public void UpdateScore(int currentScore, int updatedScore)
        {
            Session.Instance.UpdateScore(currentScore, updatedScore);
        }

        /// <summary>
        /// Call this ONLY ONCE
        /// </summary>
        public void SubmitScore(Session.MPLGameEndReason gameEndReasonType)
        {

            // The end reason is stored on the result before it is sent, so it must be set first.
            sessionResultData.SetGameEndReason(gameEndReasonType);
            // Sends the current lives as both old and new value.
            Session.Instance.UpdateField("Lives", GameController.Instance.GetGameLives(), GameController.Instance.GetGameLives());
            Debug.Log("BBBB = " + sessionResultData.GameEndReasonType);

            // A failed submit is only logged; the game carries on and nothing is retried.
            try
            {
                Session.Instance.SubmitResult(sessionResultData);
            }
            catch(Exception e)
            {
                Debug.LogError("Failed to submit score");
                Debug.LogError(e);
            }
        }
        #endregion
    }
}
