// TS block-stack puzzle: the round as the Player's set-up joins it (stubs/Player/Games/TS.cs).
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    public class TSTests : EngineTest
    {
        /// <summary>
        /// Expression-bodied, so each read fetches the current Instance; after Launch loads the
        /// scene again these shortcuts follow the new managers.
        /// </summary>
        static TSPuzzleManager Puzzle => TSPuzzleManager.Instance;
        static TSUIManager UI => TSUIManager.Instance;

        // Starts the game as GameHost.Start does, with another session JSON, stored PlayerPrefs and Random seed.
        static void Launch(string sessionJson = null, int? sound = null, int seed = 0)
        {
            // Both resets run before PlayerPrefs and the session JSON are set, so a value set here
            // is never wiped by the reset that follows it.
            Host.Reset();
            Session.Reset();
            // Without a value, the "Sound" pref keeps whatever the resets left.
            if (sound.HasValue) PlayerPrefs.SetInt("Sound", sound.Value);
            // A null argument falls back to Games/ts.json in the test output directory; the
            // session must be set before Register and LoadScene so the scene can read it.
            Session.SetSessionJson(sessionJson ?? File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Games", "ts.json")));
            new Player.Games.TS().Register();
            Host.LoadScene("TS");
            Step();
            // InitState runs after the first Step, so only random draws made from then on follow
            // the seed; the blast tests rely on this to replay the same piece sequence.
            UnityEngine.Random.InitState(seed);
        }

        /// <summary>
        /// Both drop speeds are 1 instead of the 3 the default session starts at, so pieces fall
        /// slowly in the timer test.
        /// </summary>
        const string SlowSession = "{\"SessionId\":\"slow\",\"InitDropSpeed\":1,\"FinalDropSpeed\":1}";

        // Waits past the countdown, the menu fade and the spawn delay: the first piece is over the board.
        static void ToFirstPiece() => Wait(5.6f);

        /// <summary>
        /// Presses at screen (540, 1000), steps a frame, then releases dx pixels sideways and steps
        /// again; in the rotation test +300 turns the board to a yaw of 270 and -300 turns it back
        /// to 0.
        /// </summary>
        static void Swipe(float dx) { Host.PointerDown(540, 1000); Step(); Host.PointerUp(540 + dx, 1000); Step(); }

        // Hard-drops each piece until the condition holds or the game ends.
        static void DropUntil(Func<bool> done, int pieces = 60)
        {
            // The condition is checked before each tap, and 1.5 s gives the dropped piece time to
            // land and the next one to spawn. The loop stops after at most `pieces` taps, so
            // DropUntil(() => false) drops until game over or 60 pieces.
            for (int i = 0; i < pieces && !done() && !TSHelper.isGameOver; i++) { GameHost.Tap(540, 1500); Wait(1.5f); }
        }

        /// <summary>
        /// Takes each recorded "UpdateScore" call, skips the 11-letter name and the one character
        /// after it, splits "old -&gt; new" and returns new minus old; a call ending in "5 -&gt;
        /// 14" yields 9.
        /// </summary>
        static int[] ScoreSteps() => Session.Record.Calls.Where(c => c.StartsWith("UpdateScore"))
            .Select(c => c.Substring(12).Split(" -> ")).Select(p => int.Parse(p[1]) - int.Parse(p[0])).ToArray();

        [Fact]
        public void CountdownThenFirstPieceSpawnsOverTheBoard()
        {
            GameHost.Start("ts");
            Assert.Equal("3", UI.countdownText.text);
            // The digits change once a second, so 1.05 s moves past exactly one change.
            Wait(1.05f);
            Assert.Equal("2", UI.countdownText.text);
            Wait(1f);
            Assert.Equal("1", UI.countdownText.text);
            // No piece exists while the countdown is still showing.
            Assert.Null(Puzzle.currentPattern);
            // With the earlier 2.05 s this totals 5.6 s, the same wait as ToFirstPiece.
            Wait(3.55f);
            Assert.False(UI.MainMenu.gameObject.activeSelf);
            Assert.True(UI.hud.gameObject.activeSelf && TSInputManager.Instance.canInput);
            Assert.Equal(1, TSHelper.piecesSpawned);
            var piece = Puzzle.currentPattern.transform;
            Assert.Equal(Puzzle.spawn, piece.parent);
            Assert.Equal(16f, piece.position.y, 0.5f);
            // Cubes are within ±2 on x and z, the extent of the 3×3 board with its centre at the
            // origin.
            Assert.All(piece.GetComponent<TSPattern>()._cubes, c => Assert.True(Mathf.Abs(c.position.x) <= 2.01f && Mathf.Abs(c.position.z) <= 2.01f));
            // The session's drop speeds, not the scene's.
            Assert.Equal(3f, Puzzle.currentFallingSpeed);
            // Like the starting speed, the cap of 8 comes from the session.
            Assert.Equal(8f, Puzzle.maxFallSpeed);
        }

        [Fact]
        public void PiecesAreChosenByTheDifficultyTier()
        {
            GameHost.Start("ts");
            var spawner = TSSpawnManager.Instance;
            // There are three tiers, with PerfectInterval 2, 3 and 4.
            Assert.Equal(new[] { 2, 3, 4 }, spawner.data.Data.Select(d => d.PerfectInterval));
            PositionType[] Next(int n) => Enumerable.Range(0, n).Select(_ => spawner.GetPosType()).ToArray();
            // With interval 2, every second draw is Perfect.
            Assert.Equal(new[] { PositionType.Best, PositionType.Perfect, PositionType.Best, PositionType.Perfect }, Next(4));
            // A discarded piece gives its turn back.
            spawner.GetPosType();
            spawner.DiscardPattern(new GameObject("discarded"));
            // The fifth draw was Best and was discarded; without the returned turn, this draw
            // would be Perfect.
            Assert.Equal(PositionType.Best, Next(1)[0]);
            // Past EndScore the next tier starts counting afresh; one tier per placement.
            TSHelper.score = 400;
            spawner.UpdateSpawnData();
            // With interval 3 the pattern becomes Best, Best, Perfect.
            Assert.Equal(new[] { PositionType.Best, PositionType.Best, PositionType.Perfect }, Next(3));
            // The score does not change, but a second call still advances a tier, to interval 4.
            spawner.UpdateSpawnData();
            Assert.Equal(new[] { PositionType.Best, PositionType.Best, PositionType.Best, PositionType.Perfect }, Next(4));
        }

        [Fact]
        public void SwipeRotatesTheBoardAndTapHardDrops()
        {
            GameHost.Start("ts");
            ToFirstPiece();
            Swipe(300);
            Assert.True(Puzzle.isRotating);
            // If this swipe counted, the yaw would be 180 rather than 270 after the wait.
            Swipe(300); // ignored while the board turns
            Wait(0.25f);
            Assert.False(Puzzle.isRotating);
            Assert.Equal(270f, TSGameManager.Instance.Plane.eulerAngles.y, 0.01f);
            // During a turn the shadow shows at least one child tagged "Fit".
            Assert.Contains(TSGameManager.Instance.Shadow.Cast<Transform>(), s => s.gameObject.activeSelf && s.tag == "Fit");
            Swipe(-300);
            Wait(0.25f);
            // DeltaAngle is used because eulerAngles may report 360 instead of 0.
            Assert.Equal(0f, Mathf.DeltaAngle(0f, TSGameManager.Instance.Plane.eulerAngles.y), 0.01f);

            GameHost.Tap(540, 1500);
            Assert.True(TSInputManager.Instance.isFalling);
            // A tap switches the piece to the hard-drop speed.
            Assert.Equal(Puzzle.dropSpeed, Puzzle.currentFallingSpeed);
            // A swipe while the dropped piece falls leaves the board as it stands.
            Wait(0.05f);
            Swipe(300);
            Assert.False(Puzzle.isRotating);
            Wait(0.6f);
            Assert.Equal(1, Puzzle.patternCount);
            Assert.False(TSInputManager.Instance.isFalling);
            Assert.Equal(0f, Mathf.DeltaAngle(0f, TSGameManager.Instance.Plane.eulerAngles.y), 0.01f);
            Wait(1f);
            // About a second after landing, the second piece spawns.
            Assert.Equal(2, TSHelper.piecesSpawned);
            Assert.NotNull(Puzzle.currentPattern);
        }

        [Fact]
        public void APieceFallsLandsAndScoresItsValue()
        {
            GameHost.Start("ts");
            ToFirstPiece();
            var first = Puzzle.currentPattern.GetComponent<TSPattern>();
            // At speed 3 from height 16, five seconds is enough for the piece to land without a
            // tap.
            Wait(5f);
            Assert.Equal(1, Puzzle.patternCount);
            Assert.Equal(TSGameManager.Instance.Patterns, first.transform.parent);
            // Cubes in the bottom layer sit at y = 1, the centre of a two-unit cell.
            Assert.All(first._cubes, c => Assert.Equal(1f, c.position.y, 0.01f));
            Assert.Equal(first.value, TSHelper.score);
            Assert.Equal(first.value.ToString(), UI.scoreText.text);
            Assert.Equal(first.value, Session.Record.LastScore);
            // The spawn height rises with the stack.
            Assert.Equal(16f + Puzzle.currentHeight, Puzzle.currentSpawnHeight);
            // With three placed, the fourth piece is current and only the first two placements
            // reach it, so the speed is 3 + 2 × 0.1 = 3.2.
            DropUntil(() => Puzzle.patternCount == 3);
            // Each placement adds 0.1 to the fall speed, which the piece after next falls at.
            Assert.Equal(3.2f, Puzzle.currentFallingSpeed, 0.001f);
        }

        [Fact]
        public void AFullLayerBlastsAndChainsRaiseTheMultiplier()
        {
            // With seed 26 a chain occurs within the piece limit; the message on the next assert
            // says so if it does not.
            Launch(seed: 26);
            ToFirstPiece();
            DropUntil(() => TSHelper.maxMultiplier >= 2);
            Assert.True(TSHelper.maxMultiplier >= 2, "no chain in this run");
            // Each score step that is a positive multiple of 9 (one full 3×3 layer) is counted as
            // one blast, and that count must equal blastCount.
            Assert.Equal(TSHelper.blastCount, ScoreSteps().Count(s => s % 9 == 0 && s >= 9));
            Assert.Contains(9, ScoreSteps());
            // 9 and 18 are the step for a layer at 1X and at 2X.
            Assert.Contains(18, ScoreSteps());
            Assert.Equal("2X", UI.multiplierText.text);
            Wait(2f);
            // Two seconds after the chain, the multiplier is back to 1.
            Assert.Equal(1, TSGameManager.Instance.multiplier);
            // No layer is left full, and every cube sits on a whole cell.
            for (int l = 0; l < Puzzle.height; l++)
                Assert.Contains(Enumerable.Range(0, 9), i => Puzzle._blocks[l, i / 3, i % 3] == null);
            foreach (Transform p in TSGameManager.Instance.Patterns)
                Assert.All(p.GetComponent<TSPattern>()._cubes, c => Assert.Equal(1, Mathf.RoundToInt(c.position.y) % 2));
        }

        [Fact]
        public void TurningTheBoardAsTheLayersAboveABlastSettleKeepsEveryCubeOnTheBoard()
        {
            Launch(seed: 25);
            ToFirstPiece();
            while (TSHelper.blastCount == 0 && !TSHelper.isGameOver)
            {
                GameHost.Tap(540, 1500);
                // Stepping one frame at a time, at most 90 frames per piece, stops on the frame
                // the first blast is counted, while the layers above are still settling.
                for (int f = 0; f < 90 && TSHelper.blastCount == 0; f++) Step();
            }
            int pieces = TSHelper.piecesSpawned;
            // The turn starts during that settling.
            Swipe(300);
            Wait(2f);
            // The Logs check catches exceptions the turn might throw in the settling code.
            Assert.DoesNotContain(Logs, l => l.Contains("Exception"));
            foreach (Transform p in TSGameManager.Instance.Patterns)
                Assert.All(p.GetComponent<TSPattern>()._cubes, c => Assert.True(Mathf.Abs(c.position.x) <= 2.01f && Mathf.Abs(c.position.z) <= 2.01f));
            // The layers settled on whole cells and the next piece came.
            Assert.Equal(pieces + 1, TSHelper.piecesSpawned);
        }

        [Fact]
        public void HeightWarningsThenTheStackPastTheHeightEndsTheGame()
        {
            GameHost.Start("ts");
            ToFirstPiece();
            DropUntil(() => Puzzle.currentHeight >= 3);
            Wait(0.2f);
            var shown = TSGameManager.Instance.Warnings.Cast<Transform>().Where(w => w.gameObject.activeSelf).ToList();
            Assert.NotEmpty(shown);
            foreach (var w in shown)
            {
                // Warnings are indexed by column as sibling index (col 7 is row 2, column 1).
                // `top` is the highest of layers 3–5 holding a block in that column; Last throws
                // if none does, so a warning over a lower column also fails.
                int col = w.GetSiblingIndex(), top = Enumerable.Range(3, 3).Last(l => Puzzle._blocks[l, col / 3, col % 3] != null);
                // Alpha is 0.25, 0.5 or 1 for a top block in layer 3, 4 or 5.
                Assert.Equal(new[] { 0.25f, 0.5f, 1f }[top - 3], w.GetComponent<Renderer>().material.color.a);
            }

            DropUntil(() => false);
            Assert.True(TSHelper.isGameOver);
            Assert.True(Puzzle.currentHeight >= Puzzle.height);
            Assert.Equal("MAXIMUM HEIGHT CROSSED", UI.gameOverReasonText.text);
            Assert.Equal(TSHelper.score.ToString(), UI.finalScoreText.text);
            Assert.False(TSInputManager.Instance.canInput);
            var result = Assert.IsType<TSSessionResult>(Assert.Single(Session.Record.SubmittedResults));
            // A game lost to height is reported as OUT_OF_LIVES.
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_LIVES, result.GameEndReasonType);
            Assert.Equal((TSHelper.score, TSHelper.piecesSpawned, TSHelper.blastCount), (result.Score, result.PiecesSpawned, result.BlastCount));
            // The game-over menu becomes usable after 7.2 s.
            Wait(7.2f);
            Assert.True(UI.gameOverMenu.interactable);
            // The handler left with the first submit: a later platform end sends nothing more.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "over");
            Step();
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void TurningTheBoardWhileTheWarningsAreCheckedShowsTheRestAfterTheTurn()
        {
            GameHost.Start("ts");
            ToFirstPiece();
            // The blocks of the top three layers, in the order the warning check visits them.
            GameObject[] Top() => Enumerable.Range(27, 27).Select(k => Puzzle._blocks[k / 9, k / 3 % 3, k % 3]).Where(b => b != null).ToArray();
            // Drops until the top three layers hold at least six blocks, so the warning check has
            // several blocks to visit.
            DropUntil(() => Top().Length >= 6);
            int placed = Puzzle.patternCount;
            GameHost.Tap(540, 1500);
            while (Puzzle.patternCount == placed) Step();
            Swipe(300);
            Wait(1f);
            Assert.DoesNotContain(Logs, l => l.Contains("NullReferenceException"));
            // The check retried through the turn and reached its last block, whose warning shows where the turn left it.
            Assert.True(TSGameManager.Instance.GetWarning(Top().Last().transform.position).activeSelf);
        }

        [Fact]
        public void PauseRunsTheResumeCountdown()
        {
            GameHost.Start("ts");
            // Before the HUD is up, resuming is at once.
            GameHost.Pause();
            Assert.Equal(0f, Time.timeScale);
            Assert.True(UI.pauseMenu.gameObject.activeSelf && Session.Instance.IsPaused);
            GameHost.Click("Resume");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Session.Instance.IsPaused);

            ToFirstPiece();
            GameHost.Pause();
            float y = Puzzle.currentPattern.transform.position.y;
            Wait(2f);
            // Time is stopped, so the piece does not move while paused.
            Assert.Equal(y, Puzzle.currentPattern.transform.position.y);
            Assert.Equal("Time Left : 58", UI.remainingTimeText.text);
            GameHost.Click("Resume");
            Assert.True(UI.hudCountdownText.gameObject.activeSelf && TSHelper.isPaused);
            // The countdown is a System.Timers timer: three seconds of real time.
            var clock = Stopwatch.StartNew();
            // Real sleeps let the timer thread fire, and each Step lets the game act on it; after
            // six seconds the loop gives up.
            while (TSHelper.isPaused && clock.Elapsed.TotalSeconds < 6) { System.Threading.Thread.Sleep(20); Step(); }
            Assert.InRange(clock.Elapsed.TotalSeconds, 2.9, 6);
            Assert.Equal(1f, Time.timeScale);
            Assert.False(UI.hudCountdownText.gameObject.activeSelf);
        }

        [Fact]
        public void RestartResetsTheRound()
        {
            GameHost.Start("ts");
            ToFirstPiece();
            // This drops until game over; the 7.2 s wait then makes the game-over menu clickable.
            DropUntil(() => false);
            Wait(7.2f);
            GameHost.Click("Restart");
            Assert.Equal(0, TSHelper.score);
            Assert.False(TSHelper.isGameOver);
            // 2.1 s lets the board clear and the main menu return.
            Wait(2.1f);
            Assert.Equal(0, TSGameManager.Instance.Patterns.childCount);
            Assert.Equal(0, Puzzle.spawn.childCount);
            Assert.True(UI.MainMenu.gameObject.activeSelf && UI.MainMenu.interactable);
            Assert.Equal("0", UI.scoreText.text);
            GameHost.Click("Play");
            // After Play, 2.6 s is enough for the countdown and the first spawn.
            Wait(2.6f);
            Assert.Equal(1, TSHelper.piecesSpawned);
            Assert.NotNull(Puzzle.currentPattern);
            Assert.Equal(0f, Puzzle.currentHeight);
            // The HUD went with the game over, and its timer with it: the new round counts from 3:00 once.
            Assert.Equal("3:00", TimerScript.Instance.timerText.text);
            Wait(1.05f);
            // After 1.05 s, one tick has passed.
            Assert.Equal("2:59", TimerScript.Instance.timerText.text);
            GameHost.Tap(540, 1500);
            Wait(1f);
            Assert.Equal(1, Puzzle.patternCount);
        }

        [Fact]
        public void SoundToggleIsStoredAndHonouredAtStart()
        {
            GameHost.Start("ts");
            var sound = TSSoundManager.Instance;
            Assert.True(sound.music_source.isPlaying);
            GameHost.Click("Sound");
            // A stored 1 means sound off; toggling again stores 0 and restarts the music.
            Assert.Equal(1, PlayerPrefs.GetInt("Sound"));
            Assert.False(sound.music_source.isPlaying);
            Assert.Same(sound.music_off, sound.sound_Image.sprite);
            GameHost.Click("Sound");
            Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
            Assert.True(sound.music_source.isPlaying);

            // When the game is launched with the pref already at 1, it starts muted.
            Launch(sound: 1);
            Assert.False(TSSoundManager.Instance.music_source.isPlaying);
            Assert.Same(TSSoundManager.Instance.music_off, TSSoundManager.Instance.sound_Image.sprite);
            Wait(3.1f);
            // With sound off, no effect clip is assigned during the countdown.
            Assert.Null(TSSoundManager.Instance.sfx_source.clip);
        }

        [Fact]
        public void PlatformEndSubmitsOnceEvenWhenPaused()
        {
            GameHost.Start("ts");
            ToFirstPiece();
            GameHost.Tap(540, 1500);
            Wait(1f);
            GameHost.Pause();
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament over");
            // Ending the game while paused restores the time scale and hides the pause menu.
            Assert.Equal(1f, Time.timeScale);
            Assert.False(UI.pauseMenu.gameObject.activeSelf);
            Assert.True(TSHelper.isGameOver);
            Assert.Equal("Tournament over", UI.gameOverReasonText.text);
            var result = Assert.IsType<TSSessionResult>(Assert.Single(Session.Record.SubmittedResults));
            Assert.Equal(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, result.GameEndReasonType);
            // PiecesSpawned is 2: one piece was placed and the next had spawned during the
            // one-second wait.
            Assert.Equal(("ts-local-1", TSHelper.score, 2), (result.SessionId, result.Score, result.PiecesSpawned));
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "again");
            // A second platform end adds no submission.
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void TheThreeMinuteTimerShowsMinutesAndEndsTheGame()
        {
            Launch(SlowSession, seed: 5);
            ToFirstPiece();
            Assert.Equal("3:00", TimerScript.Instance.timerText.text);
            Wait(1f);
            Assert.Equal("2:59", TimerScript.Instance.timerText.text);
            // Every round waits 6 s, taps to drop and waits 1 s more, so a slow piece never
            // lingers; Time.time < 200 bounds the loop.
            Wait(5f); GameHost.Tap(540, 1500); Wait(1f);
            while (!TSHelper.isGameOver && Time.time < 200) { Wait(6f); GameHost.Tap(540, 1500); Wait(1f); }
            Assert.Equal("OUT OF TIME", UI.gameOverReasonText.text);
            // The last text shown is 0:01; the round ends before 0:00 is displayed.
            Assert.Equal("0:01", TimerScript.Instance.timerText.text);
            // The round starts about 5.5 s in, so it ends between 185.5 s and 193.5 s, which
            // allows one more 7 s round.
            Assert.InRange(Time.time, 5.5f + 180f, 5.5f + 181f + 7f);
            // When time runs out, this test sees no submitted result.
            Assert.Empty(Session.Record.SubmittedResults);
        }
    }
}
