// FruitSalad: the round as the Player joins it, driven by taps that throw knives at fruit, bombs
// and power-ups held still where the test puts them.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    using FruitSalad.Gameplay;
    using FruitSalad.Gameplay.Spawnables;
    using FruitSalad.Managers;

    /// <summary>
    /// xUnit builds a new instance of this class for each Fact, so the constructor starts the
    /// fruitsalad host again before every test, and each test begins at the start screen.
    /// </summary>
    public class FruitSaladTests : EngineTest
    {
        public FruitSaladTests() { GameHost.Start("fruitsalad"); }

        static FS_GameManager Game => FS_GameManager.Instance;
        static Transform Spawn => FS_SpawnManager.Instance.transform;
        static string Text(string name) => Object.FindObjectsOfType<Text>(true).Single(t => t.name == name).text;
        /// <summary>
        /// The gameTimer field counts down from 60, so this gives seconds played: a gameTimer of 57
        /// gives 3.
        /// </summary>
        static int Elapsed => 60 - Session.Record.Fields["gameTimer"];
        /// <summary>
        /// Fails unless exactly one result was submitted and it is an FSSessionResult, so reading
        /// it also checks that the game submitted once.
        /// </summary>
        static FSSessionResult Result => Assert.IsType<FSSessionResult>(Assert.Single(Session.Record.SubmittedResults));
        /// <summary>
        /// Throws are counted from log lines holding " thrown from "; the text before that names
        /// the projectile, which later tests check with StartsWith.
        /// </summary>
        static List<string> Thrown(List<string> logs) => logs.Where(l => l.Contains(" thrown from ")).ToList();

        // Past the 3-2-1 countdown, into play.
        static void Play()
        {
            // 5.5 s lies inside the 4.5 to 6 s window in which the first test sees the round
            // start; the assertion fails at once if the countdown ran longer.
            Wait(5.5f);
            Assert.True(Game.IsGameStarted);
        }

        // A free pooled object (a fruit from its pool, a bomb, a power-up), held still at (x, y).
        static T Place<T>(Transform pool, float x, float y) where T : FS_Spawnables
        {
            // Only inactive objects marked IsFree are taken, and the item is marked IsUsed at
            // once, so repeated calls pick different pool members; First throws when none is free.
            var item = pool.GetComponentsInChildren<T>(true).First(s => !s.gameObject.activeSelf && s.State == ObjectState.IsFree);
            item.State = ObjectState.IsUsed;
            item.transform.position = new Vector3(x, y, 50);
            item.gameObject.SetActive(true);
            return item;
        }

        /// <summary>
        /// Every test fruit comes from ApplePool; y defaults to 4, the same height Throw aims at by
        /// default.
        /// </summary>
        static FS_Fruit Fruit(float x, float y = 4f) => Place<FS_Fruit>(Spawn.Find("ApplePool"), x, y);

        // A tap just below (x, y): the knife flies up through it.
        static void Throw(float x, float y = 4f)
        {
            // The tap lands 0.6 world units below the target so the rising knife crosses it:
            // Throw(1.5f) taps the screen point of (1.5, 3.4).
            var p = Camera.main.WorldToScreenPoint(new Vector3(x, y - 0.6f));
            GameHost.Tap(p.x, p.y);
            // Six frames are stepped so the throw and any hit have happened before the caller
            // asserts.
            Step(6);
        }

        static void Catch(PowerUpType type, float x = -1.5f)
        {
            Place<FS_PowerUp>(Spawn.Find(type.ToString()), x, 4f);
            Throw(x);
            // Checking CurrentPowerUp makes sure the catch took effect before the test goes on.
            Assert.Equal(type, Game.CurrentPowerUp);
        }

        [Fact]
        public void ConfigLoadsAndRoundStartsAfterTheCountdown()
        {
            // The start screen's dummy throw takes one fruit from the pools, no more.
            Assert.Single(Spawn.GetComponentsInChildren<FS_Fruit>(true), f => f.State == ObjectState.IsUsed);
            // The session info call, the 60 s limit and the power-up table inside
            // ObjectGenerationData show the configuration reached the game manager.
            Assert.Contains("GetSessionInfo FSSessionInfo", Session.Record.Calls);
            Assert.Equal(60, Game.SessionConfig.MaxGameplayTime);
            Assert.Contains("\"PowerUpDropTableEntries\"", Game.ScoreData.ObjectGenerationData);

            var shown = new List<string>();
            // The loop stops at the start or at 8 s, so a stuck countdown fails instead of
            // hanging; only changes of text are recorded, so each label appears once, in order.
            while (!Game.IsGameStarted && Time.time < 8f)
            {
                Step();
                var text = Text("CountDown");
                if (text != "" && (shown.Count == 0 || shown.Last() != text)) shown.Add(text);
            }
            Assert.Equal(new[] { "3", "2", "1", "START" }, shown);
            Assert.InRange(Time.time, 4.5f, 6f);
            Assert.Equal(0, Game.PlayerScore);
        }

        [Fact]
        public void ClockShowsTimeLeftAndTimeUpEndsTheGame()
        {
            Play();
            Wait(2f);
            // The clock label shows the gameTimer value with the "Time: " prefix.
            Assert.Equal(57, Session.Record.Fields["gameTimer"]);
            Assert.Equal("Time: 57", Text("GameTime"));

            // 58 s more runs past the 60 s mark; the label shows two digits, 00, and the round
            // ends with the out-of-time reason and the manager's score.
            Wait(58f);
            Assert.Equal("Time: 00", Text("GameTime"));
            Assert.True(Game.IsGameOver);
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_TIME, Result.GameEndReasonType);
            Assert.Equal(Game.PlayerScore, Result.Score);
            Assert.Equal("Game Play Time Ended", Text("Info"));
        }

        [Fact]
        public void BatchesComeFromTheTablesWithBombWindowsAndASpeedRamp()
        {
            Play();
            var bombs = Spawn.Find("BombPool").GetComponentsInChildren<FS_Bomb>(true);
            var seen = new HashSet<FS_Bomb>();
            int firstBomb = 0, mostAtOnce = 0, mostObjects = 0;
            // Sampled every frame for the first 25 s of play: the second the first new bomb
            // appears, the most bombs live at once, and the most spawnables alive.
            while (Elapsed < 25)
            {
                Step();
                var live = bombs.Where(b => b.gameObject.activeSelf).ToList();
                foreach (var b in live)
                    if (seen.Add(b) && firstBomb == 0) firstBomb = Elapsed;
                mostAtOnce = Mathf.Max(mostAtOnce, live.Count);
                // FindObjectsOfType without true counts only active objects, so this is the peak
                // on screen.
                mostObjects = Mathf.Max(mostObjects, Object.FindObjectsOfType<FS_Spawnables>().Length);
            }
            // First window: bombs only after the 5 s delay, at most 1 at once and 2 in all.
            Assert.InRange(firstBomb, 6, 25);
            Assert.Equal(1, mostAtOnce);
            Assert.InRange(seen.Count, 1, 2);
            Assert.InRange(mostObjects, 2, 12);
            // _spawnDelay is private and read by reflection; after 25 s of the speed ramp it must
            // lie within 0.35 to 0.95 s.
            var delay = (float)typeof(FS_SpawnManager).GetField("_spawnDelay", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FS_SpawnManager.Instance);
            Assert.InRange(delay, 0.35f, 0.95f);
        }

        [Fact]
        public void TheClockRunsOnPastTheLastBombWindow()
        {
            // A bomb table whose one window ends at 20 s, in a 60 s round.
            Game.SessionConfig.BombDropTableEntries = Game.SessionConfig.BombDropTableEntries.Take(1).ToArray();
            Play();
            Wait(30f);
            // Elapsed near 30 shows the clock keeps counting after the only bomb window closes at
            // 20 s.
            Assert.InRange(Elapsed, 29, 31);
        }

        [Fact]
        public void TapThrowsAKnifeAfterTheCooldownThatSplitsAFruitAndScores()
        {
            Play();
            var fruit = Fruit(1.5f);
            Throw(1.5f);
            Assert.Single(Thrown(Logs));
            // The split fruit's collider is off, and the 10 points reach the session as
            // UpdateScore 0 -> 10.
            Assert.False(fruit.GetComponent<Collider2D>().enabled);
            Assert.Equal(10, Game.PlayerScore);
            Assert.Contains("UpdateScore 0 -> 10", Session.Record.Calls);

            // A tap straight after falls inside the cooldown and throws nothing; after 0.3 s a tap
            // throws again, so the cooldown is shorter than that.
            Throw(0f);
            Assert.Single(Thrown(Logs));
            Wait(0.3f);
            Throw(0f);
            Assert.Equal(2, Thrown(Logs).Count);
        }

        [Fact]
        public void CombosWithinTheWindowAddTheBonusAndShowTheCount()
        {
            Play();
            // Hits 0.3 s apart make one combo: the first scores 10, the second 25 and the third
            // 40, the amounts the Combo2 and Combo3 labels show; 75 in all.
            foreach (var x in new[] { -1.5f, 0f, 1.5f }) { Fruit(x); Throw(x); Wait(0.3f); }
            Assert.Equal(10 + 25 + 40, Game.PlayerScore);
            Assert.Equal("3 FRUIT\nCOMBO\n+ 40", Text("Combo3"));
            Assert.Equal("2 FRUIT\nCOMBO\n+ 25", Text("Combo2"));

            // 1.5 s later the combo window has closed, so the next hit scores a plain 10, giving
            // 85.
            Wait(1.5f);
            Fruit(0f);
            Throw(0f);
            Assert.Equal(75 + 10, Game.PlayerScore);
        }

        [Fact]
        public void ComboPopUpShowsBetweenItsHits()
        {
            Play();
            foreach (var x in new[] { 1f, 2f }) { Fruit(x); Throw(x); Wait(0.3f); }
            Vector2 shown = Object.FindObjectsOfType<Text>(true).Single(t => t.name == "Combo2").transform.position;
            // Combo2 sits at the screen point midway between its two hits: fruits at x 1 and 2 put
            // it at (1.5, 4), checked to within 0.001.
            Assert.True(Vector2.Distance(Camera.main.WorldToScreenPoint(new Vector3(1.5f, 4f)), shown) < 1e-3f, shown.ToString());
        }

        [Fact]
        public void PowerUpsComeOnTheirSchedule()
        {
            Play();
            var firstSeen = new Dictionary<PowerUpType, int>();
            // Records the elapsed second at which each power-up object first shows active.
            while (Elapsed < 20)
            {
                Step();
                foreach (var p in new[] { PowerUpType.LongKnife, PowerUpType.SmallKnife })
                    if (Spawn.Find(p.ToString()).gameObject.activeSelf && !firstSeen.ContainsKey(p)) firstSeen[p] = Elapsed;
            }
            Assert.InRange(firstSeen[PowerUpType.LongKnife], 8, 13);
            Assert.InRange(firstSeen[PowerUpType.SmallKnife], 14, 19);
        }

        [Fact]
        public void MultiKnifeThrowsThreeForTenSeconds()
        {
            Play();
            Catch(PowerUpType.MultiKnife);
            // With MultiKnife a throw at (0, 0) logs four throws; the three after the first all
            // start with Shuriken and differ from one another.
            Throw(0f, 0f);
            var shots = Thrown(Logs);
            Assert.Equal(4, shots.Count);
            Assert.All(shots.Skip(1), s => Assert.StartsWith("Shuriken", s));
            Assert.Equal(3, shots.Skip(1).Distinct().Count());

            // After 10 s the power-up has lapsed and a throw is a plain Knife again.
            Wait(10f);
            Assert.Equal(PowerUpType.None, Game.CurrentPowerUp);
            Throw(0f, 0f);
            Assert.StartsWith("Knife", Thrown(Logs).Last());
        }

        [Fact]
        public void DoubleSpeedIsReplacedByTheNextPowerUp()
        {
            Play();
            Catch(PowerUpType.DoubleSpeed);
            // DoubleSpeed sets timeScale to 1.4, and it still holds 4 s later.
            Assert.Equal(1.4f, Time.timeScale);
            Wait(4f);
            Assert.Equal(1.4f, Time.timeScale);

            // Catching LongKnife puts timeScale back to 1, and the next throw is a LongKnife.
            Catch(PowerUpType.LongKnife, 1.5f);
            Assert.Equal(1f, Time.timeScale);
            Throw(0f, 0f);
            Assert.StartsWith("LongKnife", Thrown(Logs).Last());
            // The speed-up's own 10 s would have run out here; the long knife keeps its full 10 s.
            Wait(8f);
            Assert.Equal(PowerUpType.LongKnife, Game.CurrentPowerUp);
            // 2.5 s more passes the long knife's 10 s, so the power-up is None.
            Wait(2.5f);
            Assert.Equal(PowerUpType.None, Game.CurrentPowerUp);
        }

        [Fact]
        public void ShieldIgnoresABomb()
        {
            Play();
            Catch(PowerUpType.Shield);
            // Waiting 0.3 s after placing the bomb lets the knife cooldown from the shield catch
            // pass before the throw at it.
            Place<FS_Bomb>(Spawn.Find("BombPool"), 1.5f, 4f);
            Wait(0.3f);
            Throw(1.5f);
            // No game over and no submitted result show the shield took the hit.
            Assert.False(Game.IsGameOver);
            Assert.Empty(Session.Record.SubmittedResults);
        }

        [Fact]
        public void KnifeOnABombEndsTheGameWithTheBombSequence()
        {
            Play();
            var bomb = Place<FS_Bomb>(Spawn.Find("BombPool"), 1.5f, 4f);
            Throw(1.5f);
            // A knife on a bomb ends the game at once with the out-of-lives reason, and the game
            // is paused.
            Assert.True(Game.IsGameOver);
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_LIVES, Result.GameEndReasonType);
            Assert.Equal("You Struck a Bomb", Text("Info"));
            Assert.True(Game.IsGamePaused);

            // After 3.5 s the bomb is hidden, the game-over panel has faded fully in and
            // LeftWindow sits at local x -3; still only one result is submitted.
            Wait(3.5f);
            Assert.False(bomb.gameObject.activeSelf);
            Assert.Equal(1f, GameObject.Find("GameOverPanel").GetComponent<CanvasGroup>().alpha, 2);
            Assert.Equal(-3f, GameObject.Find("LeftWindow").transform.localPosition.x, 2);
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void PauseUsesTheAllowanceAndResumesAfterTheCountdown()
        {
            Play();
            var fruit = Fruit(1.5f);
            // One pause is counted; 3 s later the pause allowance reads 16 to 18 and the
            // PauseTimer label shows the same number.
            GameHost.Pause();
            Assert.True(Game.IsGamePaused);
            Assert.Equal(1, Session.Record.PauseCount);
            Wait(3f);
            Assert.InRange(Session.Record.Fields["pauseTimer"], 16, 18);
            Assert.Equal(Session.Record.Fields["pauseTimer"].ToString(), Text("PauseTimer"));
            // Taps while paused throw nothing.
            Throw(1.5f);
            Assert.Empty(Thrown(Logs));

            // The host resume alone does not unpause: the Resume button starts a countdown, and
            // the game stays paused through its first second.
            GameHost.Resume();
            GameHost.Click("Resume");
            Assert.True(Session.Record.ResumeCount >= 1);
            Wait(1f);
            Assert.Equal("Resuming In...", Text("PauseTimerInfo"));
            Assert.True(Game.IsGamePaused);
            // A pause during the resume countdown cancels it.
            GameHost.Pause();
            // 2.1 s after the new pause the game is still paused, so the cancelled countdown did
            // not finish.
            Wait(2.1f);
            Assert.True(Game.IsGamePaused);
            GameHost.Resume();
            GameHost.Click("Resume");
            // After a fresh resume, 3.1 s lets the countdown finish; the fruit placed before the
            // pause is still there to score 10.
            Wait(3.1f);
            Assert.False(Game.IsGamePaused);
            Throw(1.5f);
            Assert.Equal(10, Game.PlayerScore);
        }

        [Fact]
        public void SpawnSpeedUpStandsWhilePaused()
        {
            Play();
            GameHost.Pause();
            Wait(1f);
            // Reads both private ramp fields by reflection and joins them into one string, so a
            // single Equal checks that 15 s of pause left both unchanged.
            object Speed() => string.Join(" ", new[] { "_velocityIncreaseRateOverTime", "_spawnDelay" }.Select(f =>
                typeof(FS_SpawnManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FS_SpawnManager.Instance)));
            var before = Speed();
            Wait(15f);
            Assert.Equal(before, Speed());
        }

        [Fact]
        public void PauseAllowanceUsedUpEndsTheGame()
        {
            Play();
            GameHost.Pause();
            // 21 s of pause uses up the allowance (16 to 18 was left after 3 s) and ends the game
            // with the pause-limit reason.
            Wait(21f);
            Assert.True(Game.IsGameOver);
            Assert.Equal(Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED, Result.GameEndReasonType);
        }

        [Fact]
        public void PlatformEndSubmitsOnce()
        {
            Play();
            Fruit(1.5f);
            Throw(1.5f);
            // A platform end after one 10-point hit; two frames later the single result carries
            // that reason and the score 10, and Info shows the message.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament over");
            Step(2);
            Assert.True(Game.IsGameOver);
            Assert.Equal(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, Result.GameEndReasonType);
            Assert.Equal(10, Result.Score);
            Assert.Equal("Tournament over", Text("Info"));
        }

        [Fact]
        public void RestartReloadsTheSceneAndQuitCallsSessionQuit()
        {
            Play();
            // The manager from before the restart is kept, to check that the reloaded scene makes
            // a new one.
            var first = Game;
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "");
            Wait(1f);
            // Click must report that it pressed a Restart control; one Step lets the reload take
            // place.
            Assert.True(GameHost.Click("Restart"));
            Step();
            Assert.NotSame(first, Game);
            Assert.False(Game.IsGameStarted);
            Play();

            // The first round's manager is gone and submits nothing more.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "");
            // Two results in all: one from each round, and none more from the first round's
            // manager.
            Assert.Equal(2, Session.Record.SubmittedResults.Count);

            Wait(1f);
            // Quit reaches the session once, as a QuitCount of 1.
            GameHost.Click("Quit");
            Assert.Equal(1, Session.Record.QuitCount);
        }
    }
}
