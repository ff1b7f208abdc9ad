// JumpJump: the jobs through the Player's set-up, then the rules they rest on.
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using GM = JumpJump_GameManager;

namespace Games.Tests
{
    /// <summary>
    /// Tests of JumpJump, driven through the engine host. Each test starts with Play(), then acts
    /// on the pointer or on the player directly, and checks the manager's statics and the session
    /// record.
    /// </summary>
    public class JumpJumpTests : EngineTest
    {
        /// <summary>
        /// Gm reads the static instance on every access. After a scene reload (see the Replay test)
        /// it therefore reaches the new manager.
        /// </summary>
        static GM Gm => GM.instance;
        /// <summary>
        /// Pc also re-reads the current player on every access. After a miss the player object is
        /// replaced by a new one, so a stored controller would belong to the deactivated player.
        /// </summary>
        static JumpJump_PlayerController Pc => Gm.currentPlayer.GetComponent<JumpJump_PlayerController>();

        // Loads the tutorial, presses its Play (which loads the game) and lets the game start.
        static void Play()
        {
            // Build index 0 is the tutorial scene. The game scene, index 1, is only reached after
            // Play is clicked and two frames have been stepped.
            GameHost.Start("jumpjump");
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.True(GameHost.Click("Play"));
            Step(2);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        }

        // Holds the pointer for the given time, releases it and waits for the landing.
        static void Hop(float hold, float y = 900f)
        {
            // By default the press goes to screen point (540, 900); the test using y 1600 expects
            // a press there to be ignored. The 2.5 s wait after release lets the jump finish
            // before callers check a landing or a miss.
            Host.PointerDown(540f, y); Wait(hold);
            Host.PointerUp(540f, y); Wait(2.5f);
        }

        // Puts the player over a platform at landing height and lets it land there.
        static void LandAt(Vector3 p)
        {
            // Height 1.04 is the landing height, and x and z are copied from p so the player is
            // centred on that platform. JumpFinish is called directly with no physical jump, so
            // scoring runs on an exact position.
            Gm.currentPlayer.transform.position = new Vector3(p.x, 1.04f, p.z);
            Pc.JumpFinish();
        }

        [Fact]
        public void StartShowsLivesAndRecordsTheStartTime()
        {
            Play();
            // The game starts with two lives, and the label shows the same number.
            Assert.Equal(2, GM.Life);
            Assert.Equal("2", Gm.lifeTxt.text);
            Assert.True(GM.gameStartTime > 0);
            Assert.Contains("GetSessionInfo JumpJumpSessionInfo", Session.Record.Calls);
        }

        [Fact]
        public void HoldChargesAndReleaseJumps()
        {
            Play();
            Host.PointerDown(540f, 900f); Wait(0.3f);
            Assert.True(Pc.particle.activeSelf);
            // The test expects holdTime to be above 2 after a 0.3 s hold, so it is not a plain
            // count of seconds.
            Assert.True(GM.holdTime > 2f);
            // While charging, the current platform is squashed below its normal height of 1.
            Assert.True(Gm.currentPlatform.localScale.y < 1f);
            Host.PointerUp(540f, 900f); Step(2);
            // On release the player must move up and gain more than 2 along x, towards the first
            // target.
            Assert.True(Pc.rb.velocity.y > 0f && Pc.rb.velocity.x > 2f);
            Assert.Contains("normal jump", Logs);
        }

        [Fact]
        public void PressInTopFifthOrTargetTooCloseDoesNotJump()
        {
            Play();
            // A press at y 1600 never starts a charge: holdTime stays 0 and no "Hold Timer" line
            // is logged.
            Hop(0.3f, 1600f);
            Assert.Equal(0f, GM.holdTime);
            Assert.DoesNotContain(Logs, l => l.StartsWith("Hold Timer"));
            // A target only 0.6 away along x counts as too close. The jump is cancelled, the
            // player stays at its start (0, 1, 0) and nothing is scored.
            Gm.targetPlatform.position = new Vector3(0.6f, 0f, 0f);
            Hop(0.3f);
            Assert.Contains("cancel jump", Logs);
            Assert.Equal(new Vector3(0f, 1f, 0f), Gm.currentPlayer.transform.position);
            Assert.Equal(0, GM.score);
        }

        [Fact]
        public void LandingScoresAndAdvances()
        {
            Play();
            // The target is captured before the hop so the test can check that it becomes the
            // current platform.
            var target = Gm.targetPlatform;
            // A 0.3 s hold reaches the first target; the miss tests use 0.7 s, which overshoots.
            Hop(0.3f);
            Assert.Equal(1, GM.score);
            Assert.Equal("1", Gm.scoreTxt.text);
            Assert.Equal(1, Session.Record.LastScore);
            Assert.Same(target, Gm.currentPlatform);
            Assert.Equal(1, GM.totalJumps);
        }

        [Fact]
        public void PerfectLandingsGrowTheMultiplierAndAPlainOneResetsIt()
        {
            Play();
            // Worked numbers: the first centred landing pays 2 (score 2), and the second pays 4
            // (score 6). The off-centre one pays 1 (score 7) and resets the bonus, so the next
            // centred landing pays 2 again (score 9).
            LandAt(Gm.targetPlatform.position);
            Assert.Equal((2, 1, "+2"), (GM.score, GM.totalPerfectJumps, Gm.pointsEffectText.text));
            Assert.True(Pc.perfect.activeSelf);
            LandAt(Gm.targetPlatform.position);
            Assert.Equal(6, GM.score);
            // An offset of 0.3 in x and z is far enough from the centre to be a plain landing, yet
            // still on the platform.
            LandAt(Gm.targetPlatform.position + new Vector3(0.3f, 0f, 0.3f));
            Assert.Equal((7, "+1"), (GM.score, Gm.pointsEffectText.text));
            LandAt(Gm.targetPlatform.position);
            Assert.Equal((9, 3, 4), (GM.score, GM.totalPerfectJumps, GM.totalJumps));
            // The session receives every score change in order, as the old and new values.
            Assert.Equal(new[] { "UpdateScore 0 -> 2", "UpdateScore 2 -> 6", "UpdateScore 6 -> 7", "UpdateScore 7 -> 9" },
                Session.Record.Calls.Where(c => c.StartsWith("UpdateScore")));
        }

        [Fact]
        public void LandingBackOnTheCurrentPlatformScoresNothing()
        {
            Play();
            // Landing back on the current platform scores nothing, counts no jump and costs no
            // life. The controller stays enabled.
            LandAt(Gm.currentPlatform.position);
            Assert.Equal((0, 0, 2), (GM.score, GM.totalJumps, GM.Life));
            Assert.True(Pc.enabled);
        }

        [Fact]
        public void SpawnedPlatformsStepAlongOneAxisWithinTheGrowingDistance()
        {
            Play();
            // Starting from the target, 20 platforms are spawned in a chain, each from the one
            // before.
            var last = Gm.targetPlatform.position;
            bool alongX = false, alongZ = false;
            for (int i = 0; i < 20; i++)
            {
                var next = JumpJump_ObstacleManager.instace.SpawnPlatform(last);
                var d = next.position - last;
                Assert.Equal(0f, d.y);
                // Exactly one horizontal axis changes per step. isMoveUp must be true exactly when
                // that axis is z.
                Assert.True(d.x == 0f ^ d.z == 0f);
                Assert.Equal(d.z != 0f, GM.isMoveUp);
                // Only one of d.x and d.z is non-zero, so their sum is the step length. Because it
                // must be at least 2, every step goes towards +x or +z.
                float dist = d.x + d.z;
                // The first step lies in [2, 2.2]; later steps may be up to 5.
                Assert.InRange(dist, 2f, i == 0 ? 2.2f : 5f);
                alongX |= d.x != 0f; alongZ |= d.z != 0f;
                // Each spawned platform must have exactly one active child.
                Assert.Single(next.Cast<Transform>(), c => c.gameObject.activeSelf);
                last = next.position;
            }
            // Over the 20 spawns, both axes must have been used at least once.
            Assert.True(alongX && alongZ);
        }

        [Fact]
        public void MissLosesALifeAndRespawnsAboveTheCurrentPlatform()
        {
            Play();
            var first = Gm.currentPlayer;
            Hop(0.7f);
            Assert.Equal(1, GM.Life);
            Assert.Equal("1", Gm.lifeTxt.text);
            // The remaining life count is also pushed to the session field "Life".
            Assert.Equal(1, Session.Record.Fields["Life"]);
            Assert.False(first.activeSelf);
            Assert.NotSame(first, Gm.currentPlayer);
            Assert.Equal(new Vector3(0f, 1f, 0f), Gm.currentPlayer.transform.position);
            // Nothing is submitted while lives remain.
            Assert.Empty(Session.Record.SubmittedResults);
        }

        [Fact]
        public void LastLifeLostEndsTheGameAndSubmitsOnce()
        {
            Play();
            // One landing first makes the result's score and jump count 1.
            Hop(0.3f);
            // Life is set to 0 directly, so the next miss is the last.
            GM.Life = 0;
            Hop(0.7f);
            Wait(2f);
            Assert.True(Gm.gameOverPanel.activeSelf);
            Assert.Equal("ALL LIVES ARE LOST !", Gm.GOtext.text);
            var r = Assert.IsType<JumpJumpSessionResult>(Assert.Single(Session.Record.SubmittedResults));
            // The result carries score 1, the out-of-lives reason, 1 jump and 0 perfect jumps.
            Assert.Equal((1, Session.DALVORIXGameEndReason.OUT_OF_LIVES, 1, 0), (r.Score, r.GameEndReasonType, r.TotalJumps, r.TotalPerfectJumps));
            // The session id and the start time recorded at start are carried into the result.
            Assert.Equal(("jumpjump-local-1", GM.gameStartTime), (r.SessionId, r.StartTime));
            // After the end a focus loss no longer pauses, and a session end submits nothing more.
            GameHost.Pause();
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "over");
            Assert.Equal(0, Session.Record.PauseCount);
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void PlatformEndSubmitsItsReasonOnceEvenWhileThePlayerFalls()
        {
            Play();
            Hop(0.3f);
            GM.Life = 0;
            // The platform end arrives only 1.2 s after release, while the player is still falling
            // below y 0.3 and before the miss is handled.
            Host.PointerDown(540f, 900f); Wait(0.7f); Host.PointerUp(540f, 900f); Wait(1.2f);
            Assert.True(Gm.currentPlayer.transform.position.y < 0.3f);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament ended");
            // The test expects one submission, with the platform's reason rather than out of
            // lives.
            Wait(3f);
            Assert.Equal("TOURNAMENT ENDED", Gm.GOtext.text);
            var r = Assert.IsType<JumpJumpSessionResult>(Assert.Single(Session.Record.SubmittedResults));
            Assert.Equal((1, Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, 1, 0), (r.Score, r.GameEndReasonType, r.TotalJumps, r.TotalPerfectJumps));
            // The submitted JSON holds the end reason as its name string.
            Assert.Contains("\"GameEndReasonType\":\"TOURNAMENT_ENDED\"", Session.Record.SubmittedJson[0]);
        }

        [Fact]
        public void PauseAndResumeByFocusAndEscape()
        {
            Play();
            GameHost.Pause();
            // Pausing freezes time (timeScale 0) and shows the pause panel.
            Assert.Equal((0f, true), (Time.timeScale, Gm.pausePanel.activeSelf));
            Assert.True(Session.Instance.IsPaused);
            Wait(2f);
            // The countdown label reads 58 after the 2 s wait, so it keeps running while timeScale
            // is 0.
            Assert.Equal("58", Gm.pauseTimerTxt.text);
            // A press and release while paused leaves holdTime at 0.
            Hop(0.3f);
            Assert.Equal(0f, GM.holdTime);
            Assert.True(GameHost.Click("Resume"));
            Assert.Equal((1f, false, false), (Time.timeScale, Gm.pausePanel.activeSelf, Session.Instance.IsPaused));
            // Escape toggles the pause on, and a second Escape toggles it off.
            GameHost.Key(KeyCode.Escape);
            Assert.Equal((0f, true), (Time.timeScale, Session.Instance.IsPaused));
            GameHost.Key(KeyCode.Escape);
            Assert.Equal((1f, false), (Time.timeScale, Session.Instance.IsPaused));
        }

        [Fact]
        public void QuitOnThePausePanelQuitsTheSession()
        {
            Play();
            // Escape opens the pause panel, so its Quit button can be clicked.
            GameHost.Key(KeyCode.Escape);
            Assert.True(GameHost.Click("Quit"));
            Assert.Equal(1, Session.Record.QuitCount);
            Assert.Equal("Quit", Session.Record.Calls.Last());
        }

        [Fact]
        public void ReplayLoadsTheTutorialAndPlayStartsAFreshGame()
        {
            Play();
            Hop(0.3f);
            GameHost.Key(KeyCode.Escape);   // the session ends while paused
            // Ending the session shows the game-over panel and its Replay button.
            GameHost.End(Session.DALVORIXGameEndReason.OUT_OF_TIME, "Time up");
            Assert.True(GameHost.Click("Replay"));
            Step();
            Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
            Assert.True(GameHost.Click("Play"));
            Step(2);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // score, totalJumps, Life and gameover are statics. The test expects a fresh game to
            // reset them, not just the scene reload.
            Assert.Equal((0, 0, 2, false), (GM.score, GM.totalJumps, GM.Life, GM.gameover));
            Assert.False(Gm.gameOverPanel.activeSelf);
            Hop(0.3f);
            // A normal hop scoring 1 shows that input works again in the new game.
            Assert.Equal(1, GM.score);
        }
    }
}
