// Bubble shooter: the jobs through the Player's set-up, then the rules they rest on.
// The session's deadline is on the wall clock (System.DateTime), so time-up waits real time.
using System.Linq;
using System.Threading;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using Reason = Session.DALVORIXGameEndReason;

namespace Games.Tests
{
    /// <summary>
    /// Each fact goes through the "shooter" scenes by name; the statics of LevelManager and
    /// PlayingObjectManager outlive a scene load, so Play sets them back before each start.
    /// </summary>
    public class ShooterTests : EngineTest
    {
        static TutorialManager Tm => TutorialManager.instance;
        static StrikerManager Sm => InGameScriptRefrences.strikerManager;
        static StrikerManager_Tutorial Tsm => InGameScriptRefrences_Tutorial.strikerManager;
        static SessionDemo Demo => Object.FindObjectOfType<SessionDemo>();
        static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
        /// <summary>
        /// A hard cast: it throws when the last result is of another type, and reading a member
        /// throws when there is none yet.
        /// </summary>
        static BBSessionResult Result => (BBSessionResult)Session.Record.LastResult;
        // The tutorial striker manager's internal steps, which the missing shooter classes call.
        static void Call(string method, params object[] args) =>
            typeof(StrikerManager_Tutorial).GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Tsm, args);

        // The start scene with the tutorial done, the match length typed, Play pressed, and the session started.
        static void Play(string matchLength = "", string sessionJson = null)
        {
            // The Swap and counter facts change these statics, so each play starts from NORMAL
            // with 25 balls and no missions.
            LevelManager.GameType = LevelManager.GameTypes.NORMAL;
            LevelManager.currentBalls = 25;
            PlayingObjectManager.missionCountTotal = 0;
            GameHost.Start("shooter");
            // FirstTime at 0 marks the tutorial as done; the start scene is loaded again so its
            // Play button reads this and can be pressed.
            PlayerPrefs.SetInt("FirstTime", 0);
            Host.LoadScene("StartSceen"); Step();
            // The typed text is what the start scene turns into MaxSessionTime when Play is
            // pressed.
            Find<StartManager>().sessionTimeInputField.text = matchLength;
            if (sessionJson != null) Session.SetSessionJson(sessionJson);
            Assert.True(GameHost.Click("Play"));
            // The 0.6 s cover the change to GamePlay and the half second before the session
            // starts.
            Wait(0.6f);
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        }

        static void Tutorial()
        {
            GameHost.Start("shooter");
            Assert.True(GameHost.Click("Tutorial"));
            Step(3);
            Assert.Equal("TutorialScene", SceneManager.GetActiveScene().name);
        }

        // Steps frames until the session has submitted, on the wall clock (at most 5 s).
        static void UntilSubmitted()
        {
            // Frame steps can't drive the wall-clock deadline, so the loop waits real time, up to
            // 5 s, and stops at the first submitted result.
            var until = System.DateTime.Now.AddSeconds(5);
            while (Session.Record.SubmittedResults.Count == 0 && System.DateTime.Now < until) Step();
        }

        [Fact]
        public void StartSceneGatesPlayBehindTheTutorial()
        {
            GameHost.Start("shooter");
            // Before the tutorial has been done, Play can't be used: a click stays in the start
            // scene and stores no match length.
            Assert.False(Find<StartManager>().StartButtonGameObj.GetComponent<Button>().interactable);
            GameHost.Click("Play"); Step();
            Assert.Equal("StartSceen", SceneManager.GetActiveScene().name);
            Assert.False(PlayerPrefs.HasKey("MaxSessionTime"));
            Assert.Equal("StartMenu", Find<AudioManagar>().backGroundAudioSource.clip.name);
            GameHost.Click("Tutorial"); Step();
            Assert.Equal("TutorialScene", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TypedMatchLengthIsStoredAndUsedWhenPositive()
        {
            Play("65");
            // A typed 65 is stored and used as the session length; the timer shows one second
            // less, 1:04.
            Assert.Equal(65, PlayerPrefs.GetInt("MaxSessionTime"));
            Assert.Equal("1:04", Demo.timeRemaining.text);
            Assert.Equal(65, SessionManager.Get.GetSessionData().gameplayDuration);
            foreach (var typed in new[] { "abc", "-5" })
            {
                Play(typed);
                // Text that doesn't parse is stored as -1 and a negative number as typed; neither
                // is used, and the timer falls back to the session's length, shown as 2:59.
                Assert.Equal(typed == "abc" ? -1 : -5, PlayerPrefs.GetInt("MaxSessionTime"));
                Assert.Equal("2:59", Demo.timeRemaining.text);
            }
        }

        [Fact]
        public void SessionStartsAfterHalfASecondAndCountsDown()
        {
            Play();
            // Reloading GamePlay starts the session again; only logs after the last "PowerUp
            // Manager Start" are searched, so the earlier start doesn't count.
            Host.LoadScene("GamePlay"); Wait(0.4f);
            Assert.DoesNotContain("<color=green>SessionStarted</color>", Logs.Skip(Logs.LastIndexOf("PowerUp Manager Start")));
            Wait(0.2f);
            // The session starts between 0.4 and 0.6 s after the scene's start, and the Timer
            // field reads 179 at once.
            Assert.Contains("<color=green>SessionStarted</color>", Logs.Skip(Logs.LastIndexOf("PowerUp Manager Start")));
            Assert.Equal(GameState.Start, LevelManager.gameState);
            Assert.Equal("2:59", Demo.timeRemaining.text);
            Assert.Equal(179, Session.Record.Fields["Timer"]);
            Assert.Equal("GamePlay", Find<AudioManagar>().backGroundAudioSource.clip.name);
        }

        [Fact]
        public void TimerZoomsInTheLastMinuteAndTurnsRedInTheLast20Seconds()
        {
            Play("62");
            // With 62 s the time is still over a minute and the timer isn't zoomed; with 22 it is
            // zoomed but not yet red.
            Assert.False(Demo.timeRemaining.GetComponent<TweenScale>().enabled);
            Play("22");
            Assert.True(Demo.timeRemaining.GetComponent<TweenScale>().enabled);
            Assert.NotEqual(Color.red, Demo.timeRemaining.color);
            Play("21");
            // With 21 the timer shows 0:20 and turns red, and the colour change is logged only
            // once over all three plays.
            Assert.Equal(Color.red, Demo.timeRemaining.color);
            Assert.Single(Logs, "Change Color");
            Assert.Equal("0:20", Demo.timeRemaining.text);
        }

        [Fact]
        public void PauseFreezesTheClockAndResumeExtendsTheDeadline()
        {
            Play();
            GameHost.Click("Pause");
            Assert.Equal(GameState.Pause, LevelManager.gameState);
            // The pause popup slides to y 0 and the striker's input is switched off.
            Assert.Equal(0f, Demo.pausePopupRecTrans.localPosition.y);
            Assert.False(Sm.inputScript.enabled);
            Wait(2f);
            // The 60 s pause allowance runs on engine time: 2 s of waiting leave 58.
            Assert.Equal(58, Session.Instance.remainingPauseTime);
            Assert.Equal("0:58", Demo.pauseTimeRemaining.text);
            // Sleeping a real second while paused doesn't shorten the match: 179 seconds remain.
            Thread.Sleep(1100);
            Assert.Equal(179, SessionManager.Get.GetTotalSecondRemaining());
            GameHost.Click("Pause");
            // Pressing Pause again while paused doesn't count as a second pause.
            Assert.Equal(1, Session.Record.PauseCount);
            Assert.Equal(60, SessionManager.Get.GetRemainingPauseTime() + 1);
            GameHost.Click("Resume");
            // Resume puts the popup back at 1500, and the match time still reads 179, the paused
            // stretch having been added to the deadline.
            Assert.Equal(1500f, Demo.pausePopupRecTrans.localPosition.y);
            Assert.Equal(179, SessionManager.Get.GetTotalSecondRemaining());
            Assert.Equal(59, SessionManager.Get.GetRemainingPauseTime());
            Wait(0.6f);
            // Input and the Start state come back about half a second after Resume; a Resume with
            // no pause in force is only logged as a warning.
            Assert.Equal(GameState.Start, LevelManager.gameState);
            Assert.True(Sm.inputScript.enabled);
            GameHost.Click("Resume");
            Assert.Contains("Warning: Session is not paused before", Logs);
        }

        [Fact]
        public void LosingFocusPausesAndComingBackReopensThePause()
        {
            Play();
            GameHost.Pause();
            Assert.Equal(1, Session.Record.PauseCount);
            GameHost.Resume();
            Assert.Equal(1, Session.Record.ResumeCount);
            // Coming back resumes the session and at once pauses it again, so the player returns
            // to the pause popup: two pauses, one resume.
            Assert.Equal(2, Session.Record.PauseCount);
            Assert.Equal(GameState.Pause, LevelManager.gameState);
        }

        [Fact]
        public void PauseHoldsThroughLosingAndRegainingFocusUntilResume()
        {
            Play();
            GameHost.Click("Pause");
            GameHost.Pause();
            GameHost.Resume();
            Wait(0.6f);
            // After a Pause click, losing and regaining focus leaves the game paused with its
            // popup up; only the Resume click lets play go on.
            Assert.Equal(GameState.Pause, LevelManager.gameState);
            Assert.Equal(0f, Demo.pausePopupRecTrans.localPosition.y);
            GameHost.Click("Resume"); Wait(0.6f);
            Assert.Equal(GameState.Start, LevelManager.gameState);
        }

        [Fact]
        public void TimeUpEndsTheSessionSubmitsAndTheEndSceneShowsTheResult()
        {
            // A one-second match, so UntilSubmitted only has to wait about a second of real time.
            Play("1");
            UntilSubmitted();
            Assert.Single(Session.Record.SubmittedResults);
            Assert.Equal(Reason.OUT_OF_TIME, Result.GameEndReasonType);
            Assert.Equal("shooter-local-1", Result.SessionId);
            Assert.Equal(1, Result.MaxGameplayDuration);
            // The result reports the configured length of 1 and no config mismatch; the game-over
            // popup shows the time-up message at y 0 with sound muted.
            Assert.False(Result.ConfigsMismatch);
            Assert.Equal("Your time is up.", Demo.gameOverMsg.text);
            Assert.Equal(0f, Demo.gameOverPopUpRecTrans.localPosition.y);
            Assert.Equal(GameState.GameOver, LevelManager.gameState);
            Assert.True(Find<AudioManagar>().mute);
            // The text saved for the end scene starts with the session id, and the final score
            // pref is 0.
            Assert.StartsWith(" ID: shooter-local-1\n ActualStartTime: ", PlayerPrefs.GetString("SessionResult"));
            Assert.Equal(0, PlayerPrefs.GetInt("FinalScore"));
            GameHost.Click("Continue"); Step();
            Assert.Equal("EndScene", SceneManager.GetActiveScene().name);
            // Continue opens the end scene, which shows the saved text as it is and plays its own
            // music.
            Assert.Equal(PlayerPrefs.GetString("SessionResult"), Find<EndManagar>().displayResult.text);
            Assert.Equal("EndScreen", Find<AudioManagar>().backGroundAudioSource.clip.name);
        }

        [Fact]
        public void PlatformEndIsHandledNextFrameAndASecondEndOnlyLogs()
        {
            Play();
            Session.EndSession(Reason.TOURNAMENT_ENDED, "Tournament over");
            // A platform end is not handled in the same frame: nothing is submitted until the next
            // frames run.
            Assert.Empty(Session.Record.SubmittedResults);
            Step(2);
            Assert.Equal(Reason.TOURNAMENT_ENDED, Result.GameEndReasonType);
            Assert.Equal("Tournament over", Demo.gameOverMsg.text);
            // The match ran about a second, recorded as a gameplay duration of 1.
            Assert.Equal(1, SessionManager.Get.GetSessionData().gameplayDuration);
            SessionManager.Get.EndSession(Reason.USER_QUIT);
            GameHost.End(Reason.TOURNAMENT_ENDED, "again"); Step();
            Assert.Single(Session.Record.SubmittedResults);
            // Neither the later requested end nor a second platform end submits again; each logs
            // one "Session is dead" warning.
            Assert.Equal(2, Logs.Count(l => l == "Warning: <color=red>Session is dead</color>"));
        }

        [Fact]
        public void RequestedEndSubmitsTheUsedTime()
        {
            Play("100");
            SessionManager.Get.EndSession(Reason.USER_QUIT);
            // An end asked for by the game submits at once with its own reason, 1 s of used time
            // and no message.
            Assert.Equal(Reason.USER_QUIT, Result.GameEndReasonType);
            Assert.Equal(1, SessionManager.Get.GetSessionData().gameplayDuration);
            Assert.Equal("", Demo.gameOverMsg.text);
        }

        [Fact]
        public void WithoutASavedResultTheEndSceneSaysSo()
        {
            GameHost.Start("shooter");
            Host.LoadScene("EndScene"); Step();
            Assert.Equal("Final score is not assigned", Find<EndManagar>().displayResult.text);
            Play();
            // Without a saved result the end scene says so; after a play the saved text is the
            // submit-failure message.
            Assert.Equal("Fail to submit the data to server", PlayerPrefs.GetString("SessionResult"));
        }

        [Fact]
        public void SwapExchangesTheBallsOnlyWhenPossible()
        {
            Play();
            GameObject current = Sm.currentStrikerObject, next = Sm.nextStrikerObject;
            GameHost.Click("Swap");
            // The swap puts the next ball in the shooting spot at (0, -3.5) and the old current
            // one in the waiting spot at (-1.5, -4).
            Assert.Same(next, Sm.currentStrikerObject);
            Assert.Equal(new Vector3(0f, -3.5f, 0f), next.transform.position);
            Assert.Equal(new Vector3(-1.5f, -4f, 0f), current.transform.position);
            Assert.Contains("Swap balls : True", Logs);

            // In NORMAL play one ball left blocks the swap; in CLASSIC the same swap goes through.
            LevelManager.currentBalls = 1;
            GameHost.Click("Swap");
            Assert.Same(next, Sm.currentStrikerObject);
            LevelManager.GameType = LevelManager.GameTypes.CLASSIC;
            GameHost.Click("Swap");
            Assert.Same(current, Sm.currentStrikerObject);

            // While a drag is held the swap is refused and logged as False; 0.2 s after the
            // release swapping is possible again.
            Host.PointerDown(540f, 1200f); Step();
            Host.PointerMove(600f, 1300f); Step(2);
            GameHost.Click("Swap");
            Assert.Same(current, Sm.currentStrikerObject);
            Assert.Contains("Swap balls : False", Logs);
            Host.PointerUp(600f, 1300f); Wait(0.2f);
            Assert.True(Sm.inputScript.dragBg.swapPossible);
        }

        [Fact]
        public void BoosterMakesTheNextBallAPowerUpForFourSeconds()
        {
            Play();
            GameHost.Click("ColorBooster");
            GameHost.Click("FireBooster");
            // Of two booster presses only the later ball waits: one power-up ball exists, the fire
            // ball, and the normal next ball is hidden behind it.
            Assert.Equal("FireBall", Sm.nextPowerUpStriker.name);
            Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "FireBall" || g.name == "ColorBall");
            Assert.False(Sm.nextStrikerObject.activeSelf);
            // The booster ball stays 4 s: still there at 3.9, gone by 4.1, when the normal next
            // ball shows again.
            Wait(3.9f);
            Assert.NotNull(Sm.nextPowerUpStriker);
            Wait(0.2f);
            Assert.Null(Sm.nextPowerUpStriker);
            Assert.True(Sm.nextStrikerObject.activeSelf);
            // Activating a bomb and then deactivating colour leaves no power-up ball waiting.
            Find<SpecialBallButton>().ActivatePowerUp(PowerupTypes.BOMB);
            Find<SpecialBallButton>().DeActivatePowerUp(PowerupTypes.COLOR);
            Assert.Null(Sm.nextPowerUpStriker);
        }

        [Fact]
        public void SwapWhileABoosterBallWaitsShowsBothBallsWhenTheBoosterEnds()
        {
            Play();
            GameObject current = Sm.currentStrikerObject, next = Sm.nextStrikerObject;
            GameHost.Click("ColorBooster");
            GameHost.Click("Swap");
            // Swapping while a booster waits makes the old next ball current and hides the old
            // current ball in the next slot; both show once the booster ends.
            Assert.True(next.activeSelf);
            Assert.False(current.activeSelf);
            Wait(4.1f);
            Assert.True(current.activeSelf && next.activeSelf);
        }

        [Fact]
        public void PowerUpScheduleFromTheSessionTable()
        {
            Play();
            var list = PowerUpJsonParse.Get.GetListOfPowerUpDataFromServer();
            // The default table gives one power-up of each kind, compared in any order, each
            // spawning inside its window, lasting 7 s and listed in spawn order with FIRE first.
            Assert.Equal(new[] { PowerupTypes.FIRE, PowerupTypes.BOMB, PowerupTypes.COLOR }.OrderBy(t => t), list.Select(p => p.powerType).OrderBy(t => t));
            Assert.Equal(PowerupTypes.FIRE, list[0].powerType);
            Assert.All(list, p => Assert.InRange(p.spawnTime, p.startTime, p.endTime));
            Assert.All(list, p => Assert.Equal(7, p.timeDuration));
            Assert.Equal(list.Select(p => p.spawnTime).OrderBy(s => s), list.Select(p => p.spawnTime));

            // Two rows with a zero-length window at 0 and a one-second timeout: one power-up shows
            // at the first step and another replaces it a second later.
            Play("", "{\"SessionId\":\"s\",\"MaxGameplayDuration\":180,\"PowerUpTableEntries\":[" +
                "{\"StartTime\":0,\"EndTime\":0,\"BombCount\":1,\"PowerUpTimeout\":1},{\"StartTime\":0,\"EndTime\":0,\"FireballCount\":2,\"WildcardCount\":1,\"PowerUpTimeout\":1}]}");
            Step();
            var first = Sm.nextPowerUpStriker.name;
            Wait(1f);
            // From this table only a bomb and a colour ball are activated, in either order, and no
            // fire ball.
            Assert.Equal(new[] { "BombBall", "ColorBall" }, new[] { first, Sm.nextPowerUpStriker.name }.OrderBy(n => n));
            Assert.Equal(2, Logs.Count(l => l.StartsWith("<color=green> Active : ")));
            Assert.DoesNotContain(Logs, l => l.Contains("Active : FIRE"));
        }

        [Fact]
        public void ParticlePoolReusesBurstsAfterTheirTime()
        {
            Play();
            var pool = ParticlePoolManager.particlePool;
            pool.InstantiateParticleEffect(ParticleType.Bomb, new Vector3(1f, 2f, 0f));
            var burst = Object.FindObjectsOfType<GenericParticle>().Single();
            // A bomb burst comes from the shared pool as a Generic particle, playing at the
            // requested place.
            Assert.Equal(ParticleType.Generic, burst.particleType);
            Assert.True(burst.particlesystem.isPlaying);
            Assert.Equal(new Vector3(1f, 2f, 0f), burst.transform.position);
            Wait(1.1f);
            // After 1.1 s the burst is done and goes back to the pool inactive.
            Assert.False(burst.gameObject.activeSelf);
            Find<AudioManagar>().MuteAudio(true);
            pool.InstantiateParticleEffect(ParticleType.Color, Vector3.zero);
            // The next request reuses that same object, and with audio muted its burst sound
            // doesn't play.
            Assert.True(burst.gameObject.activeSelf);
            Assert.False(burst.bubbleburstSound.isPlaying);
            pool.InstantiateParticleEffect(ParticleType.Fire, Vector3.zero);
            // A request while the only burst is still busy makes a second one.
            Assert.Equal(2, Object.FindObjectsOfType<GenericParticle>().Length);
        }

        [Fact]
        public void MissionAndBallCounters()
        {
            Play();
            Assert.False(Find<MissionCounter>().imgMission.enabled);
            Find<NumberBallsManager>().setBallsLeft(-3);
            // A negative count shows as 0, and the level number starts at 1.
            Assert.Equal("0", Find<NumberBallsManager>().GetComponent<Text>().text);
            Assert.Equal("1", Find<LevelNumber>().GetComponent<Text>().text);
            PlayingObjectManager.missionCountTotal = 5;
            PlayingObjectManager.missionCount = 2;
            LevelManager.GameType = LevelManager.GameTypes.Moves_Limit;
            // The mission counter reads the statics when GamePlay loads, so the scene is loaded
            // again after they are set.
            Host.LoadScene("GamePlay"); Step();
            Assert.True(Find<MissionCounter>().imgMission.enabled);
            MissionCounter.instance.SetCounter();
            // Missions show as done over total, 2/5, and in Moves_Limit play the ball count text
            // is empty.
            Assert.Equal("2/5", MissionCounter.instance.textMission.text);
            Assert.Equal("", Find<NumberBallsManager>().GetComponent<Text>().text);
            PlayingObjectManager.missionCountTotal = 0;
        }

        [Fact]
        public void TutorialQueuesBallsFromTheBoardColours()
        {
            Tutorial();
            Assert.NotNull(Tsm.currentStrikerObject);
            Assert.Equal("Striker", Tsm.nextStrikerObject.tag);
            // The waiting ball is tagged Striker but has its collider off until it becomes the
            // shot.
            Assert.False(Tsm.nextStrikerObject.GetComponent<SphereCollider>().enabled);
            Assert.Same(Tsm.currentStrikerObject, Striker_Tutorial.instance.currentStrikerObject);
            // Shots must aim above the threshold line at y -2.9.
            Assert.Equal(new Vector3(0f, -2.9f, 0f), Tsm.thresoldLineTransform.position);
            var names = InGameScriptRefrences_Tutorial.playingObjectManager.GetRemainingObjectsNames();
            // Both balls take colours still on the board.
            Assert.Contains(Tsm.currentStrikerObject.name, names.Cast<string>());
            Assert.Contains(Tsm.nextStrikerObject.name, names.Cast<string>());

            GameObject next = Tsm.nextStrikerObject, current = Tsm.currentStrikerObject;
            Call("GenerateSwapStriker");
            Assert.Same(next, Tsm.currentStrikerObject);
            // A tutorial swap makes the next ball current and queues a new one of the old
            // current's colour.
            Assert.Equal(current.name, Tsm.nextStrikerObject.name);
        }

        [Fact]
        public void TutorialForcedStrikersAndBoosters()
        {
            Tutorial();
            Tsm.SetStriker(1);
            // SetStriker forces a ball: 1 gives a plain ball without the booster sight, 4 the
            // colour ball, marked as a booster and with the sight on.
            Assert.Equal("111(Clone)", Tsm.currentStrikerObject.name);
            Assert.False(Tsm.inputScript.boosterSight);
            Tsm.SetStriker(4);
            Assert.Equal("ColorBall(Clone)", Tsm.currentStrikerObject.name);
            Assert.True(Tsm.currentStrikerObject.GetComponent<PlayingObject_Tutorial>().isBooster);
            Assert.Equal("Multicolor Ball", Striker_Tutorial.instance.sCurrentSpecialBall);
            Assert.True(Tsm.inputScript.boosterSight);

            Tsm.GenerateNextStrikerAsPowerUp(PowerupTypes.FIRE);
            Assert.Equal("FireBall", Tsm.nextPowerUpStriker.name);
            var next = Tsm.nextStrikerObject;
            // A queued power-up is used before the plain next ball: the fire ball becomes current
            // and the old next ball stays queued.
            Call("GenerateStriker");
            Assert.Equal("FireBall", Tsm.currentStrikerObject.name);
            Assert.True(Striker_Tutorial.instance.fireBall);
            Assert.Equal("Fire Ball", Striker_Tutorial.instance.sCurrentSpecialBall);
            Assert.Same(next, Tsm.nextStrikerObject);
            // A plain ball's name starts with its one-based prefab number, so a name starting with
            // 3 matches the prefab at index 2 whose name starts with the same character.
            Assert.Equal(int.Parse(next.name.Substring(0, 1)) - 1,
                InGameScriptRefrences_Tutorial.playingObjectGeneration.playingObjectsPrefabs.ToList().FindIndex(p => p.name[0] == next.name[0]));
        }

        [Fact]
        public void TutorialShotIsIgnoredBelowTheLineOrWhileBusy()
        {
            Tutorial();
            GameHost.Click("Continue"); Wait(0.6f);
            var ball = Tsm.currentStrikerObject;
            // A target at y -3 lies below the line at -2.9 and is ignored.
            Call("Shoot", new Vector3(0f, -3f, 0f));
            Assert.False(Striker_Tutorial.instance.isBusy);
            Call("Shoot", new Vector3(1f, 2f, 0f));
            // An aimed shot makes the striker busy with one tween, and a further shot during the
            // flight is ignored.
            Assert.True(Striker_Tutorial.instance.isBusy);
            Assert.Single(iTween.tweens);
            var next = Tsm.nextStrikerObject;
            Call("Shoot", new Vector3(1f, 2f, 0f));
            Step(3);
            Assert.True(ball.transform.position.x < 0f);
            Wait(0.6f);
            // Once the shot has landed, the shot ball and the queued ball are destroyed, which
            // Unity's == null reports, and no tween is left.
            Assert.True(ball == null && next == null);
            Assert.Empty(iTween.tweens);
            // The shot led to pop-up 3: the board and the new ball are one colour.
            Assert.Equal("Congratulations!", Tm.tutorialPanel.title.text);
            Assert.Equal(new[] { Tsm.currentStrikerObject.name }, InGameScriptRefrences_Tutorial.playingObjectManager.GetRemainingObjectsNames().Cast<string>());
        }

        [Fact]
        public void TutorialBoardIsRemadeBubbleForBubble()
        {
            Tutorial();
            var board = InGameScriptRefrences_Tutorial.playingObjectGeneration.transform;
            // The places are kept from before the shot to compare the remade board with.
            var places = board.Cast<Transform>().Select(b => b.position).ToArray();
            GameHost.Click("Continue"); Wait(0.6f);
            // The shot leads to the board's remake, which on the engine never ends if it loops over what it adds.
            Assert.True(System.Threading.Tasks.Task.Run(() => { GameHost.Tap(540f, 1500f); Wait(0.6f); }).Wait(10000));
            Assert.Equal("Congratulations!", Tm.tutorialPanel.title.text);
            // The remade board keeps every bubble's place and gives all of them one name.
            Assert.Equal(places, board.Cast<Transform>().Select(b => b.position));
            Assert.Single(board.Cast<Transform>().Select(b => b.name).Distinct());
        }

        [Fact]
        public void TutorialPopUpsRunInOrderAndLeadToThePlay()
        {
            Tutorial();
            Assert.Equal("MOVE", Tm.tutorialPanel.title.text);
            // The first pop-up draws over the board at sorting order 2, and Continue drops it back
            // to 1.
            Assert.Equal(2, Tm.tutorialCanvas.sortingOrder);
            Assert.False(Tm.isShootAllowed);
            GameHost.Click("Continue");
            Assert.False(Tm.tutorialPanel.gameObject.activeSelf);
            Assert.Equal(1, Tm.tutorialCanvas.sortingOrder);
            Wait(0.4f);
            // Shooting is allowed only about half a second after Continue.
            Assert.False(Tm.isShootAllowed);
            Wait(0.2f);
            Host.PointerDown(540f, 1500f); Step();
            // Pressing shows the lift instruction with the cannon drawn on top at order 3; lifting
            // shoots and hides the panel.
            Assert.Equal("Lift your finger to take a shot.", Tm.tutorialPanel.instructionText.text);
            Assert.Equal(3, Tm.cannonCanvas.sortingOrder);
            Host.PointerUp(540f, 1500f); Step();
            Assert.False(Tm.tutorialPanel.gameObject.activeSelf);
            Wait(0.6f);
            Assert.Equal("Congratulations!", Tm.tutorialPanel.title.text);
            GameHost.Click("Continue");
            // After the congratulation the board tint comes on, the aim is clamped to 3 and three
            // yellow bubbles are set up.
            Assert.True(Tm.tutorialTint.activeSelf);
            Assert.Equal(3, Tm.cannonCanvas.sortingOrder);
            Assert.Equal(3, Tsm.inputScript.clampValue);
            var board = InGameScriptRefrences_Tutorial.playingObjectGeneration.transform;
            Assert.Equal(3, board.Cast<Transform>().Count(b => b.GetComponentInChildren<SpriteRenderer>().color == Color.yellow));

            var shown = new System.Collections.Generic.List<string>();
            // Shots 2 to 7: each waits for the ball, taps, then polls up to 8 s for a titled
            // pop-up with its Continue shown, records its title and closes it.
            for (int shot = 2; shot <= 7; shot++)
            {
                Wait(0.6f);
                GameHost.Tap(540f, 1500f);
                Wait(0.6f);
                // The second shot clears the three yellow bubbles.
                if (shot == 2) Assert.Equal(3, board.Cast<Transform>().Count(b => !b.gameObject.activeSelf));
                // The untitled pop-ups (4, 7, 9 and 11) close by themselves: a press on Continue there changes nothing.
                if (Tm.tutorialPanel.title.text == "") GameHost.Click("Continue");
                for (int i = 0; i < 80 && !(Tm.tutorialPanel.gameObject.activeSelf && Tm.tutorialPanel.continueButton.gameObject.activeSelf && Tm.tutorialPanel.title.text != ""); i++) Wait(0.1f);
                shown.Add(Tm.tutorialPanel.title.text);
                GameHost.Click("Continue");
            }
            // The titled pop-ups come in this order; after the last the tutorial stores FirstTime
            // 0 and moves on to GamePlay.
            Assert.Equal(new[] { "Combos", "Combos", "BOMB", "WILD BUBBLE", "FireBall", "Good Job!" }, shown);
            Step(2);
            Assert.Equal(0, PlayerPrefs.GetInt("FirstTime", -1));
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
        }

        [Fact]
        public void TutorialStepSequences()
        {
            Tutorial();
            // The panel's Continue moves the first sequence on to its second step.
            Tm.tutorialPanel.OnContinueButtonClick();
            Wait(0.6f);
            // Showing the tutorial now gives the second step's instruction.
            Tm.ShowTutorial();
            Assert.Equal("Lift your finger to take a shot", Tm.tutorialPanel.instructionText.text);
            // Completing that step ends the first sequence and moves to sequence 1, whose first
            // pop-up is SCORING.
            Tm.OnStepCompleted();
            Assert.Contains("Tutorial sequence completed", Logs);
            Assert.Equal(1, Tm.currentTutorialSequence);
            Tm.ShowTutorial();
            Assert.Equal("SCORING", Tm.tutorialPanel.title.text);
        }

        [Fact]
        public void ServerScriptSubmitsTheMatchAfterItsTime()
        {
            GameHost.Start("shooter");
            var server = new GameObject("Server").AddComponent<MPLServerScript>();
            // SessionStart(2) starts a two-second match: nothing is submitted at 1.9 s and a
            // match-three result is there at 2.1 s, with start and end times two apart.
            server.SessionStart(2);
            Wait(1.9f);
            Assert.Empty(Session.Record.SubmittedResults);
            Wait(0.2f);
            var result = Assert.IsType<MatchThreeSessionResult>(Session.Record.LastResult);
            Assert.Equal("shooter-local-1", result.SessionId);
            Assert.Equal(Reason.OUT_OF_TIME, result.GameEndReasonType);
            Assert.Equal(2, result.EndTime - result.StartTime);
        }
    }
}
