///============================ MPL Session Controller ============================///
///============================ DO NOT MODIFY ============================///

using System;
using System.Collections;
using UnityEngine;

namespace DradaRen
{
    /// <summary>
    /// Connects the game to the tournament Session. It opens the session result at start, raises
    /// GameEndBy_MPL_Event when the session reports game end, and passes pause, score and submit
    /// calls through.
    /// </summary>
    public class MPLController : MonoBehaviour
    {
        public static MPLController Instance;
        public delegate void gameEndBy_MPL_Del(string message, Session.DALVORIXGameEndReason reasonEnumValue);
        public event gameEndBy_MPL_Del GameEndBy_MPL_Event;
        public FlipsterSessionResult sessionResultData;
        FlipsterSessionInfo _sessionInfo;

        void Awake()
        {
            // Set in Awake so other scripts can reach Instance from their own Start.
            Instance = this;
        }

        void Start()
        {
            startSession();

            // startSession has to run before this, because SessionEnd may fire as soon as the
            // handler is attached.
            Register_GameEnd();
        }

        /// <summary>
        /// Returns the timestamp from epoch in seconds
        /// </summary>
        /// <returns></returns>
        public long getCurrentTimeStampInSeconds()
        {
            // Seconds since the Unix epoch in UTC, truncated toward zero by the cast.
            return (long)(System.DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        /// <summary>
        /// A one time invokation for initialisation of session
        /// </summary>
        public void  startSession()
        {
            _sessionInfo = Session.Instance.GetSessionInfo<FlipsterSessionInfo>();
            Debug.Log("Session ID: " + _sessionInfo.SessionId);
            // The result starts with zero counters and reason NONE. The session start time fills
            // both time fields.
            sessionResultData = new FlipsterSessionResult(_sessionInfo.SessionId, _sessionInfo.StartTime,
                _sessionInfo.StartTime, 0, 0, Session.DALVORIXGameEndReason.NONE, 0, 0, 0, 0);
        }

        /// <summary>
        /// Register GameEnd event callback to session
        /// </summary>
        public void Register_GameEnd()
        {
            Session.Instance.GameEnd += SessionEnd;
        }

        /// <summary>
        /// Unegister GameEnd event callback to session
        /// </summary>
        public void Unregister_GameEnd()
        {
            Session.Instance.GameEnd -= SessionEnd;
        }

        public IEnumerator ThisWillBeExecutedOnTheMainThread()
        {
            Debug.Log("This is executed from the main thread");
            yield return null;
        }

        private void SessionEnd(DALVORIXNotificationEventArgs args)
        {
            print("MPLController === SessionEnd === : " + args.message + " === " + args.notification);
            GameEndBy_MPL_Event(args.message, args.notification);
        }

        /// <summary>
        /// Respond to this by pausing all actions during session
        /// </summary>
        public void PauseSession()
        {
            Session.Instance.PauseSession();
        }

        /// <summary>
        /// Respond to this by trigerring a call to resume all actions during session
        /// </summary>
        public void ResumeSession()
        {
            Session.Instance.ResumeSession();
        }

        /// <summary>
        /// Total remaining time available for calling PauseSession()
        /// </summary>
        public int GetRemainingPauseTime()
        {
            return Session.Instance.remainingPauseTime;
        }

        /// <summary>
        /// To updade score for current session
        /// </summary>
        /// <param name="currentScore"></param>
        /// <param name="updatedScore"></param>
        public void UpdateScore(int currentScore, int updatedScore)
        {
            Session.Instance.UpdateScore(currentScore, updatedScore);
        }
        
        /// <summary>
        /// To submit and end session
        /// </summary>
        public void SubmitScore()
        {
            // Submits whatever sessionResultData holds at this moment, so it must be filled in
            // before this call.
            FlipsterSessionResult result = sessionResultData;

            //Submit the result
            try
            {
                Session.Instance.SubmitResult(result);
            }
            catch(Exception e)
            {
                // Failures are only logged, and the caller gets no signal that the score was not
                // sent.
                Debug.LogError("Failed to submit score");
                Debug.LogError(e);
            }
        }
    }

}

///============================ END MPL Session Controller ============================///
