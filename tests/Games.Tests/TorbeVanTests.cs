// TorbeVan (Run Out): the game as the Player's set-up joins it, driven through frames, pointer, keys, clicks and the platform.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static CanvasUIController;

namespace Games.Tests
{
    using TorbeVan;

    /// <summary>
    /// Each test starts the game fresh, since EngineTest's constructor resets Host and Session.
    /// Game state is read through the singletons below and through reflection on fields by name.
    /// </summary>
    public class TorbeVanTests : EngineTest
    {
        static GameController Gc => GameController.Instance;
        /// <summary>
        /// The result the platform controller builds up during play; tests read its counters both
        /// before and after it is submitted.
        /// </summary>
        static RunOutSessionResult Result => DALVORIXController.Instance.sessionResultData;
        /// <summary>
        /// GetField returns null for a name that does not exist, so a renamed field shows up as a
        /// NullReferenceException rather than a failed assertion. The cast unboxes, so T must be
        /// exactly the field's type.
        /// </summary>
        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);
        /// <summary>
        /// Zero through the countdown; it becomes 1 when the first turn begins.
        /// </summary>
        static int Turn => Field<int>(Gc, "arcadeTurnCount");
        /// <summary>
        /// GameObject.Find only finds active objects, so the named object must be showing when this
        /// is read.
        /// </summary>
        static string TextOf(string name) => GameObject.Find(name).GetComponent<Text>().text;
        /// <summary>
        /// The popup keeps its last text, so a "MISS" can still be read after the next turn has
        /// started.
        /// </summary>
        static string Popup => Field<Text>(Gc.scorePopup, "popupText").text;

        // Loads the game with a session of that many lives, past the platform's preview pages; past the tutorial unless asked, and past the countdown when told.
        static void Launch(int lives = 3, bool tutorial = false, bool countdown = true)
        {
            GameHost.Start("torbevan");
            // The session id "s1" comes back in the submitted result; the lives count is what the
            // game starts with.
            Session.SetSessionJson("{\"SessionId\":\"s1\",\"Lives\":" + lives + "}");
            // A played count of 1 skips the tutorial. Leaving it at its reset value makes the
            // tutorial show.
            if (!tutorial) PlayerPrefs.SetInt("NoOfTimesGamePlayed", 1);
            // Through the platform's preview pages: NEXT until PLAY starts the game.
            for (int i = 0; i < 20 && (DALVORIXController.Instance == null || GameHost.Click("NextButton")); i++) Step();
            // Four frames bring the countdown up, and 3.1 s carries it past its three seconds of
            // running time.
            if (countdown) { Step(4); Wait(3.1f); }
        }

        /// <summary>
        /// Steps one frame at a time until the turn count changes, giving up after 900 frames (15 s
        /// at 60 frames a second). If the turn never changes it returns quietly, and the caller's
        /// next assertion fails.
        /// </summary>
        static void NextTurn() { int t = Turn; for (int i = 0; i < 900 && Turn == t; i++) Step(); }

        // Press on the lower half of the screen (the touch area), drag up and release.
        static void Flick(float x = 540f, float fromY = 300f, float toY = 900f, int holdFrames = 1)
        {
            // The hold before the move matters: holding for 20 frames, or starting the press at y
            // 1500, does not throw the ball.
            Host.PointerDown(x, fromY); Step(holdFrames); Host.PointerMove(x, toY); Step(); Host.PointerUp(x, toY); Step();
        }

        /// <summary>
        /// The countdown runs on unpaused time only: 1.5 s before the pause plus 2.2 s after it
        /// makes 3.7 s, which is enough to end it.
        /// </summary>
        [Fact]
        public void LaunchesWithTheSessionsLivesAfterACountdownThatHoldsWhilePaused()
        {
            Launch(lives: 2, countdown: false);
            Step(4);
            Assert.Equal(CanvasState.Playing, CanvasUIController.Instance.canvasState);
            Assert.Equal(GameMode.Arcade, Gc.mode);
            Assert.Equal(0, PlayerPrefs.GetInt("GameModeId"));
            Assert.Equal(2, Session.Record.Fields["Lives"]);
            // The session's lives are sent to the platform exactly once when the game starts.
            Assert.Equal(1, Session.Record.Calls.Count(c => c.StartsWith("UpdateField Lives")));
            Assert.Equal("3", TextOf("TimerText"));
            Wait(1.5f);
            Assert.Equal("2", TextOf("TimerText"));
            // Three seconds of pause do not finish the countdown: the timer still reads 1 and no
            // turn has begun.
            GameHost.Pause();
            Wait(3f);
            Assert.Equal("1", TextOf("TimerText"));
            Assert.Equal(0, Turn);
            Host.Click("ResumeButton");
            Wait(2.2f);
            Assert.False(BeforeGameStartTimer.Instance.isTimerRunning);
            Assert.Equal(1, Turn);
            Assert.Equal(2, Gc.GetGameLives());
            // Launch set the played count to 1; finishing the countdown raises it to 2.
            Assert.Equal(2, PlayerPrefs.GetInt("NoOfTimesGamePlayed"));
        }

        /// <summary>
        /// Runs 14 turns on 30 lives. The radius and angle are measured on the x-z plane from the
        /// stumps at the origin, and the angle is taken from +z.
        /// </summary>
        [Fact]
        public void PlacesTheBallByTheTurnRules()
        {
            Launch(lives: 30);
            var winds = new Dictionary<int, float>();
            for (int turn = 1; turn <= 14; turn++)
            {
                Assert.Equal(turn, Turn);
                var p = Gc.ball.transform.position;
                float radius = new Vector2(p.x, p.z).magnitude, angle = Mathf.Atan2(p.x, p.z) * Mathf.Rad2Deg;
                Assert.Equal(radius, Field<float>(Gc, "currentShotBallDistanceFromStump"), 3);
                // Radius bands by turn: turn 1 is 5–7, turn 2 is 9–12, turns 3–4 are 5–12, and
                // later turns are 10–20.
                var (min, max) = turn == 1 ? (5f, 7f) : turn == 2 ? (9f, 12f) : turn <= 4 ? (5f, 12f) : (10f, 20f);
                Assert.InRange(radius, min, max);
                // The first two turns put the ball straight behind the stumps at height 1. Later
                // turns stay within 45° of the z axis on either side, with half a degree of slack.
                if (turn <= 2) { Assert.Equal(0f, p.x, 3); Assert.True(p.z < 0); Assert.Equal(1f, p.y); }
                else Assert.True(Mathf.Abs(angle) <= 45.5f || Mathf.Abs(angle) >= 134.5f, "angle " + angle);
                if (Field<bool>(Gc.ball, "isWindSpeed")) winds[turn] = Field<float>(Gc.ball, "windForceMultiplier");
                NextTurn();
            }
            // No wind through turn 3. Its strength is 1–2 up to turn 10 and 1–3 after that, and it
            // must appear at least once in each band.
            Assert.DoesNotContain(winds.Keys, t => t <= 3);
            Assert.All(winds, w => Assert.InRange(Mathf.Abs(w.Value), 1f, w.Key > 10 ? 3f : 2f));
            Assert.Contains(winds.Keys, t => t > 3 && t <= 10);
            Assert.Contains(winds.Keys, t => t > 10);
            // 30 − 14 = 16: every turn here passes without a throw, and each such turn costs one
            // life.
            Assert.Equal(16, Session.Record.Fields["Lives"]);
        }

        /// <summary>
        /// The countdown ends first, and 1.5 s more puts the throw inside its turn. The rigidbody
        /// stays kinematic until a flick is accepted.
        /// </summary>
        [Fact]
        public void AFlickOnTheTouchAreaReleasedInTimeThrowsTheBallAtTheStumps()
        {
            Launch();
            Wait(1.5f);
            var rb = Gc.ball.GetComponent<Rigidbody>();
            Flick(fromY: 1500f, toY: 1700f);
            Assert.True(rb.isKinematic);
            Flick(holdFrames: 20);
            Assert.True(rb.isKinematic);
            Flick();
            Assert.False(rb.isKinematic);
            Assert.True(rb.velocity.z > 10f);
            // A thrown ball has velocity along +z, towards the stumps.
            Assert.Equal(0.1f, Gc.ball.GetComponent<SphereCollider>().radius, 3);
            Wait(1f);
            Assert.Equal(1, Result.TotalShots);
            Assert.True(Gc.gameScore > 0);
            // The platform's last reported score follows the game's score.
            Assert.Equal(Gc.gameScore, Session.Record.LastScore);
        }

        /// <summary>
        /// Starts without Launch, so the flicks land on a preview page and then inside the
        /// countdown.
        /// </summary>
        [Fact]
        public void AFlickBeforeTheRoundRunsOnAPreviewPageOrInTheCountdownIsNotThrown()
        {
            GameHost.Start("torbevan");
            PlayerPrefs.SetInt("NoOfTimesGamePlayed", 1);
            Step(5);
            Assert.NotNull(Result);
            Flick();
            Wait(2f);
            // EngineTest's log handler puts the LogType in front of every non-plain log, so an
            // exception is logged as "Exception: …".
            Assert.DoesNotContain(Logs, l => l.StartsWith("Exception"));
            while (GameHost.Click("NextButton")) Step();
            Step(4);
            Flick();
            Wait(3f);
            // Neither flick is counted as a shot, and no score is sent.
            Assert.Equal(0, Result.TotalShots);
            Assert.DoesNotContain(Session.Record.Calls, c => c.StartsWith("UpdateScore"));
        }

        /// <summary>
        /// Every turn skipped while looking for wind costs a life, hence 30 lives.
        /// </summary>
        [Fact]
        public void WindPushesAThrownBallSideways()
        {
            Launch(lives: 30);
            while (!Field<bool>(Gc.ball, "isWindSpeed")) NextTurn();
            float wind = Field<float>(Gc.ball, "windForceMultiplier");
            var right = Field<Vector3>(Gc.ball, "currentRightVectorOf_ballToStumpsVector");
            Assert.True(GameObject.Find("WindSpeed").activeSelf);
            Wait(1.5f);
            Flick();
            var rb = Gc.ball.GetComponent<Rigidbody>();
            // The sideways speed is measured before and after 10 frames. Taking the difference
            // leaves out any sideways speed the flick itself gave the ball.
            float before = Vector3.Dot(rb.velocity, right);
            Step(10);
            Assert.Equal(Mathf.Sign(wind), Mathf.Sign(Vector3.Dot(rb.velocity, right) - before));
            Assert.InRange(Mathf.Abs(Vector3.Dot(rb.velocity, right) - before), 0.1f, 2f);
        }

        /// <summary>
        /// Base points are Bail 5, MiddleStump 3 and Stump 1. After three perfect hits in a row the
        /// fire shows and the next hits count double; after five, super fire makes the next hit
        /// triple.
        /// </summary>
        [Fact]
        public void HitsScoreByPartAndFieldAndDoubleThenTripleInAStreak()
        {
            Launch(lives: 30);
            var parts = new[] { "Bail", "MiddleStump", "Bail", "MiddleStump", "Bail", "Stump" };
            var points = new[] { 5, 3, 5, 3 * 2, 5 * 2, 1 * 3 };
            int score = 0, infield = 0, outfield = 0;
            for (int i = 0; i < parts.Length; i++)
            {
                float r = Field<float>(Gc, "currentShotBallDistanceFromStump");
                // The distance bonus is added after the multiplier. For example, a MiddleStump hit
                // in the streak at r = 12 scores 3 × 2 + 1 = 7.
                int bonus = r > 17 ? 2 : r > 9 ? 1 : 0;
                if (bonus == 2) outfield++; else if (bonus == 1) infield++;
                Gc.HitStumps(parts[i]);
                Assert.Equal(score + points[i] + bonus, Gc.gameScore);
                // The platform receives one UpdateScore call per hit, giving the old and new
                // score.
                Assert.Equal("UpdateScore " + score + " -> " + Gc.gameScore, Session.Record.Calls.Last());
                score = Gc.gameScore;
                if (bonus > 0) Assert.Equal(bonus == 2 ? "Outfield +2" : "Infield +1", TextOf("InOutField"));
                NextTurn();
                // The fire shows after the third, fourth and fifth hits. The non-perfect Stump hit
                // clears it.
                Assert.Equal(i >= 2 && i < 5, Gc.ballFire.gameObject.activeSelf);
                Assert.Equal(i == 4, Gc.isSuperFireModeActive);
            }
            // Bail and MiddleStump hits count as perfect, which gives 5 of the 6 hits.
            Assert.Equal(5, Result.PerfectShots);
            Assert.Equal(6, Result.TotalShots);
            Assert.Equal(1, Result.Total2xStreaks);
            Assert.Equal(1, Result.Total3xStreaks);
            Assert.Equal(infield, Result.TotalInfieldHits);
            Assert.Equal(outfield, Result.TotalOutfieldHits);
            Assert.Equal(7, Turn);
        }

        /// <summary>
        /// A wide flick at x 100 misses, and turns left untouched end as TOO SLOW. Each of these
        /// costs a life.
        /// </summary>
        [Fact]
        public void MissesAndSlowThrowsCostLivesUntilTheGameIsOverAndSubmitted()
        {
            Launch(lives: 3);
            Wait(1.5f);
            Flick(x: 100f);
            Wait(1f);
            Assert.Equal("MISS", Popup);
            Assert.True(Gc.isMissedStumps);
            NextTurn();
            Assert.Equal("MISS", Popup);
            Assert.Equal(2, Session.Record.Fields["Lives"]);
            Assert.Equal("2 Lives Left", TextOf("LivesRemainingText"));
            Gc.HitStumps("Bail");
            int score = Gc.gameScore;
            // On turn 2 the ball lies 9–12 out, which is past 9, so the Bail's 5 gains the infield
            // +1 and makes 6.
            Assert.Equal(6, score);
            NextTurn();
            NextTurn();
            // The first NextTurn ends the hit turn. The second lets turn 3 run out untouched.
            Assert.Equal("TOO SLOW", Popup);
            Assert.Equal("1 Life Left", TextOf("LivesRemainingText"));
            Assert.Empty(Session.Record.SubmittedResults);
            PlayerPrefs.SetInt("TotalCoins", 10);
            NextTurn();
            Assert.Equal(0, Session.Record.Fields["Lives"]);
            Assert.Equal(CanvasState.Gameover, CanvasUIController.Instance.canvasState);
            // At game over the score is added to the saved coins: 10 + 6.
            Assert.Equal(10 + score, PlayerPrefs.GetInt("TotalCoins"));
            var result = (RunOutSessionResult)Session.Record.LastResult;
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_LIVES, result.GameEndReasonType);
            Assert.Equal(score, result.Score);
            Assert.Equal(1, result.PerfectShots);
            Assert.Equal("6", TextOf("ScoreText"));
            Assert.Equal(" All lives lost.", TextOf("GameEndReasonText"));
            Assert.Contains("PerfectShots : 1\n", TextOf("StatsText"));
            Assert.Contains("TotalShots : 1\n", TextOf("StatsText"));
            // A platform end after game over does not lead to a second submission.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "late");
            Step();
            Assert.Single(Session.Record.SubmittedResults);
        }

        /// <summary>
        /// On turn 1 the ball lies 5–7 out, so MiddleStump scores a plain 3. The next turn runs out
        /// and takes the only life.
        /// </summary>
        [Fact]
        public void TheGameOverPanelShowsTheSubmittedScoreEndTimeAndReason()
        {
            Launch(lives: 1);
            Gc.HitStumps("MiddleStump");
            NextTurn();
            NextTurn();
            var result = (RunOutSessionResult)Session.Record.LastResult;
            Assert.Contains("Score : " + Gc.gameScore + "\n", TextOf("StatsText"));
            Assert.Contains("EndTime : " + result.EndTime + "\n", TextOf("StatsText"));
            Assert.Contains("GameEndReasonType : OUT_OF_LIVES\n", TextOf("StatsText"));
        }

        /// <summary>
        /// Turn reads 1 after NextTurn, so the turn the tutorial took was not counted as turn 1,
        /// and no life was lost.
        /// </summary>
        [Fact]
        public void TheTutorialTurnCostsNoLife()
        {
            Launch(lives: 3, tutorial: true);
            Assert.True(Gc.isShownTutorial);
            Assert.True(GameObject.Find("TutorialPanel").activeSelf);
            NextTurn();
            Assert.Equal(3, Gc.GetGameLives());
            Assert.Equal(1, Turn);
            Assert.NotEqual("TOO SLOW", Popup);
        }

        /// <summary>
        /// Pauses come from the button, from Escape and from focus loss, and all of them draw on
        /// one pause allowance. About 10 s paused leaves 0:50 of it.
        /// </summary>
        [Fact]
        public void PausesByButtonEscapeAndFocusWithinThePauseAllowance()
        {
            Launch();
            Host.Click("PauseButton");
            Assert.True(Gc.isPause);
            Assert.False(Gc.ball.gameObject.activeSelf);
            Assert.Equal(CanvasState.Pause, CanvasUIController.Instance.canvasState);
            Wait(10.1f);
            Assert.Equal(3, Gc.GetGameLives());
            Assert.Equal("0:50", TextOf("PauseRemainingTime"));
            Host.Click("ResumeButton");
            Assert.False(Gc.isPause);
            Assert.True(Gc.ball.gameObject.activeSelf);
            Assert.Equal(CanvasState.Playing, CanvasUIController.Instance.canvasState);
            Wait(2f);
            Assert.Equal(3, Gc.GetGameLives());
            GameHost.Key(KeyCode.Escape);
            Assert.True(Gc.isPause);
            GameHost.Key(KeyCode.Escape);
            Assert.False(Gc.isPause);
            GameHost.Pause();
            Assert.True(Gc.isPause);
            // Another 51 s of pause uses up what is left. After that, Escape and the pause button
            // no longer pause.
            Wait(51f);
            Host.Click("ResumeButton");
            Assert.Equal(0, Session.Instance.remainingPauseTime);
            GameHost.Key(KeyCode.Escape);
            Assert.False(Gc.isPause);
            Assert.Equal(CanvasState.Playing, CanvasUIController.Instance.canvasState);
            Host.Click("PauseButton");
            Assert.Equal(CanvasState.Playing, CanvasUIController.Instance.canvasState);
            // Three pauses are counted (button, Escape, focus) and three resumes. The presses that
            // were refused are not counted.
            Assert.Equal(3, Session.Record.PauseCount);
            Assert.Equal(3, Session.Record.ResumeCount);
        }

        /// <summary>
        /// The hit comes 3.4 s into the turn. The pause falls in the wait that follows the hit, and
        /// the turn must still move on without a TOO SLOW.
        /// </summary>
        [Fact]
        public void APauseInTheWaitAfterALateHitDoesNotRestartTheRunnersClock()
        {
            Launch();
            Wait(3.4f);
            Gc.HitStumps("Bail");
            Wait(0.3f);
            GameHost.Pause();
            Wait(0.1f);
            Host.Click("ResumeButton");
            Wait(1f);
            Assert.Equal(2, Turn);
            Assert.Equal(3, Gc.GetGameLives());
            Assert.DoesNotContain(Session.Record.Calls, c => c.StartsWith("UpdateField Lives 3 -> 2"));
        }

        /// <summary>
        /// Quitting ends the game as USER_QUIT, hides the ball and reports a quit, but submits no
        /// result.
        /// </summary>
        [Fact]
        public void QuittingFromPauseEndsWithoutSubmitting()
        {
            Launch();
            Host.Click("PauseButton");
            Host.Click("QuitButton");
            Assert.Equal(1, Session.Record.QuitCount);
            Assert.Empty(Session.Record.SubmittedResults);
            Assert.Equal(Session.DALVORIXGameEndReason.USER_QUIT, Gc.gameEndReasonEnumValue);
            Assert.Equal("Game ended by player.", Gc.gameEndReason);
            Assert.False(Gc.ball.gameObject.activeSelf);
        }

        /// <summary>
        /// A platform end submits at once with the platform's reason and message. The score is 3
        /// from a MiddleStump hit on turn 1, where no bonus applies.
        /// </summary>
        [Fact]
        public void ThePlatformsEndEndsTheGameAndSubmits()
        {
            Launch();
            Gc.HitStumps("MiddleStump");
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament over");
            Step();
            var result = (RunOutSessionResult)Session.Record.LastResult;
            Assert.Equal(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, result.GameEndReasonType);
            Assert.Equal(3, result.Score);
            Assert.Equal("s1", result.SessionId);
            Assert.Equal(CanvasState.Gameover, CanvasUIController.Instance.canvasState);
            Assert.Equal("Tournament over", TextOf("GameEndReasonText"));
            Assert.Contains("PerfectShots : 1\n", TextOf("StatsText"));
        }
    }
}
