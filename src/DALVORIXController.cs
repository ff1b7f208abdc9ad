using System;
using System.Collections;
using UnityEngine;
using TorbeVan;

    /// <summary>
    /// Bridges the game to the tournament session: shows the game's preview and tutorial pages,
    /// starts it, relays its end notice and submits the result.
    /// </summary>
    public class DALVORIXController : MonoBehaviour
    {
        public delegate void gameEndBy_DALVORIX_Del(string message, Session.DALVORIXGameEndReason reasonEnumValue);
        public static DALVORIXController Instance;
        public RunOutSessionResult sessionResultData;
        RunOutSessionInfo _sessionInfo;
        public string assetBundlesDirectory;
        public DALVORIXGameConfig gameConfig;
        public AndroidJavaObject activityContext;
        public DALVORIXCanvasController canvasController;

        void Awake()
        {
            // Last instance to wake wins; other scripts reach the controller only through this
            // field.
            Instance = this;
        }

        IEnumerator Start()
        {
            activityContext = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
            Debug.Log("DALVORIX: Game config: " + gameConfig);
            // The result wrapper must exist from the session's start, since later code writes into
            // it.
            startSession();

            // The canvas finds this bridge in its own Start; the pages are shown a frame later.
            yield return null;
            canvasController.ShowTutorial(gameConfig);
            canvasController.UpdateSponser();
        }

        /// <summary>
        /// Play on the last tutorial page: leaves the preview and starts the game.
        /// </summary>
        public void StartGame()
        {
            canvasController.gameObject.SetActive(false);

            // Launch into the actual simulation
            TorbeVan.GameController.Instance.LaunchGame(_sessionInfo.Lives);
            Register_GameEnd();
        }

        public long getCurrentTimeStampInSeconds()
        {
            // Seconds since the Unix epoch, in UTC.
            return (long)(DateTime.Now.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalSeconds;
        }

        public void startSession()
        {
            // Reads the session info and starts an empty result for it; the game itself starts in StartGame
            _sessionInfo = Session.Instance.GetSessionInfo<RunOutSessionInfo>();
            Debug.Log("Session ID: " + _sessionInfo.SessionId);

            // Create a result wrapper for storing the score
            sessionResultData = new RunOutSessionResult(
                sessionId: _sessionInfo.SessionId,
                sessionStartTime: _sessionInfo.StartTime,
                gameStartTime: _sessionInfo.StartTime,
                gameEndTime: 0,
                score: 0,
                gameEndReason: Session.DALVORIXGameEndReason.NONE,
                gameplayDuration: 0,
                perfectShots: 0,
                totalShots: 0,
                total2xStreaks: 0,
                total3xStreaks: 0,
                totalInfieldHits: 0,
                totalOutfieldHits: 0
            );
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

        public event gameEndBy_DALVORIX_Del GameEndBy_DALVORIX_Event;
        private void SessionEnd(DALVORIXNotificationEventArgs args)
        {
            print("DALVORIXController === SessionEnd === : " + args.message + " === " + args.notification);
            // Throws if nothing has subscribed to GameEndBy_DALVORIX_Event, since the event is invoked
            // without a null check.
            GameEndBy_DALVORIX_Event(args.message, args.notification);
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
        public void SubmitScore(Session.DALVORIXGameEndReason gameEndReasonType)
        {

            // The end reason is stored on the result before it is sent, so it must be set first.
            sessionResultData.SetGameEndReason(gameEndReasonType);
            // Sends the current lives as both old and new value.
            Session.Instance.UpdateField("Lives", TorbeVan.GameController.Instance.GetGameLives(), TorbeVan.GameController.Instance.GetGameLives());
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

// GameController imports this namespace; the bridge itself is global (DALVORIXCanvasController calls it too).
namespace TorbeVan.Valvarix { internal static class NamespaceHolder { } }
