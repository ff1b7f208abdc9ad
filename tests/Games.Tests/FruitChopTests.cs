// Fruit chop: the round as the Player joins it. The spawner and blade are not in src, so the tests
// make their calls into GameManager (a cut, a miss, a bomb) the way those callers would.
using System;
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using Reason = Session.DALVORIXGameEndReason;

namespace Games.Tests
{
    using FruitSalad.Gameplay.Spawnables;

    public class FruitChopTests : EngineTest, IDisposable
    {
        /// <summary>
        /// These lists record what the game's static events report, in the order it raised them, so
        /// each test can check both counts and order.
        /// </summary>
        readonly List<(Vector3 pos, int count, int bonus)> combos = new List<(Vector3, int, int)>();
        readonly List<GameOverCondition> gameOvers = new List<GameOverCondition>();
        readonly List<Transform> gameOverObjects = new List<Transform>();
        readonly List<int> pauseTicks = new List<int>(), resumeTicks = new List<int>();
        int bombsGrounded;

        /// <summary>
        /// Each test gets a new instance, so every test starts the game fresh and subscribes before
        /// any action of its own.
        /// </summary>
        public FruitChopTests()
        {
            GameHost.Start("fruitchop");
            GameManager.OnComboEnd += OnCombo;
            GameManager.OnGameOver += OnGameOver;
            GameManager.OnPauseTimer += pauseTicks.Add;
            GameManager.OnResumeTimer += resumeTicks.Add;
            GameManager.OnBombReachedGround += OnBomb;
        }

        /// <summary>
        /// The game's events are static, so the handlers are detached here to stop a finished
        /// test's lists from receiving later tests' events.
        /// </summary>
        void IDisposable.Dispose()
        {
            GameManager.OnComboEnd -= OnCombo;
            GameManager.OnGameOver -= OnGameOver;
            GameManager.OnPauseTimer -= pauseTicks.Add;
            GameManager.OnResumeTimer -= resumeTicks.Add;
            GameManager.OnBombReachedGround -= OnBomb;
            // The unqualified call reaches the inherited EngineTest Dispose, not this explicit
            // interface method, so there is no recursion.
            Dispose();
        }

        void OnCombo(Vector3 pos, int count, int bonus) => combos.Add((pos, count, bonus));
        void OnGameOver(GameOverCondition c, Transform t, string m) { gameOvers.Add(c); gameOverObjects.Add(t); }
        void OnBomb() => bombsGrounded++;

        static GameManager GM => GameManager.Instance;
        /// <summary>
        /// Keeps the session calls in the order made, so an index picks out a particular score
        /// change.
        /// </summary>
        static List<string> Scores => Session.Record.Calls.Where(c => c.StartsWith("UpdateScore")).ToList();
        /// <summary>
        /// Fails unless exactly one result has been submitted and it is a FNSessionResult.
        /// </summary>
        static FNSessionResult Result => Assert.IsType<FNSessionResult>(Assert.Single(Session.Record.SubmittedResults));
        /// <summary>
        /// Indexes into all AudioSource components on the named object, in component order.
        /// </summary>
        static AudioSource[] Bank(string name) => GameObject.Find(name).GetComponents<AudioSource>();

        [Fact]
        public void ReadsTheConfigReportsMissesAndStartsTheRound()
        {
            Assert.Equal("fc-session-1", GM.SessionConfig.SessionId);
            Assert.Equal(2, GM.SessionConfig.BombDropTableEntries.Length);
            Assert.Equal(new[] { 2, 3, 4 }, GM.SessionConfig.ElementsTableEntries[1].NumElements);
            Assert.Contains("Watermelon", GM.ScoreData.ObjectGenerationData);
            Assert.Contains("Session ID: fc-session-1", Logs);
            // The miss count is reported as 0 when the round starts.
            Assert.Contains("UpdateField Fruit Miss Count 0 -> 0", Session.Record.Calls);
            Assert.True(GM.IsGameStarted);
            Assert.Equal("fc-session-1", GM.ScoreData.SessionID);
        }

        [Fact]
        public void CutsInsideTheComboWindowScoreCombosShownInsideTheirBounds()
        {
            // Converts a world point to screen space and compares it with the position the combo
            // reported, within 0.001.
            bool At(int i, float x, float y) => Vector3.Distance(Camera.main.WorldToScreenPoint(new Vector3(x, y, 0)), combos[i].pos) < 1e-3f;
            GM.AddScore(new Vector2(2, 1)); Step(3);
            GM.AddScore(new Vector2(4, 3));
            // The combo is only reported once its window closes, not at the second cut.
            Assert.Empty(combos);
            Wait(0.25f);
            Assert.Equal((2, 25), (combos[0].count, combos[0].bonus));
            // The combo is shown at the centre of its cuts' bounds: cuts at (2,1) and (4,3) give
            // (3,2).
            Assert.True(At(0, 3, 2));
            // Still inside the window (0.5 s from the first cut): the combo goes on over all three.
            GM.AddScore(new Vector2(6, 1));
            // A cut on its own scores 10, the second cut of a combo 25 and the third 40, so the
            // running totals are 10, 35 and 75.
            Assert.Equal(new[] { "UpdateScore 0 -> 10", "UpdateScore 10 -> 35", "UpdateScore 35 -> 75" }, Scores);
            Wait(0.25f);
            Assert.Equal((3, 40), (combos[1].count, combos[1].bonus));
            // The bounds of (2,1), (4,3) and (6,1) span x 2 to 6 and y 1 to 3, so the centre is
            // (4,2), not the mean of the points.
            Assert.True(At(1, 4, 2));

            // The window has closed: the next cut scores the base again.
            GM.AddScore(new Vector2(-3, -2)); Step(6);
            GM.AddScore(new Vector2(-1, -1));
            // After six steps the window has closed, so this cut scores 10 and the next one,
            // inside a new window, scores 25.
            Assert.Equal("UpdateScore 75 -> 85", Scores[3]);
            Assert.Equal("UpdateScore 85 -> 110", Scores[4]);
            Wait(0.25f);
            Assert.True(At(2, -2, -1.5f));
            Assert.Equal(110, Session.Record.LastScore);
        }

        [Fact]
        public void TheThirdMissEndsTheGameOutOfLives()
        {
            GM.MissedFruit(new Vector2(1, -6), SpawnableTags.Apple);
            Assert.Equal(1, Session.Record.Fields["Fruit Miss Count"]);
            // FruitSFX source 7 is the fruit-missed sound.
            Assert.True(Bank("FruitSFX")[7].isPlaying);
            GM.MissedFruit(new Vector2(2, -6), SpawnableTags.Banana);
            Assert.Contains("UpdateField Fruit Miss Count 1 -> 2", Session.Record.Calls);
            Assert.Empty(Session.Record.SubmittedResults);
            GM.MissedFruit(new Vector2(3, -6), SpawnableTags.Orange);
            Assert.Equal(Reason.OUT_OF_LIVES, Result.GameEndReasonType);
            Assert.True(GM.IsGameOver);
            Assert.Equal(new[] { GameOverCondition.Fruit }, gameOvers);
            // A miss after game over is neither counted past 3 nor submitted again.
            GM.MissedFruit(new Vector2(3, -6), SpawnableTags.Orange);
            Assert.Equal(3, GM.FruitMissCount);
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void ABombOnTheGroundIsReportedABombCutEndsTheGame()
        {
            GM.AddScore(Vector2.zero);
            GM.BombReachedGround();
            // A bomb reaching the ground is only reported; it does not end the game.
            Assert.Equal(1, bombsGrounded);
            Assert.False(GM.IsGameOver);
            var bomb = new GameObject("Bomb").transform;
            GM.GameOverViaBomb(bomb);
            Assert.Equal(Reason.OUT_OF_LIVES, Result.GameEndReasonType);
            Assert.Equal(10, Result.Score);
            Assert.Equal(2, Result.ElementsCombinationsTableEntries.Length);
            Assert.Equal(new[] { GameOverCondition.Bomb }, gameOvers);
            Assert.Same(bomb, gameOverObjects[0]);
            // After game over a cut no longer changes the score, so the one UpdateScore call stays
            // the only one.
            GM.AddScore(Vector2.zero);
            Assert.Single(Scores);
        }

        [Fact]
        public void PauseUsesTheAllowanceAndResumeCountsDown()
        {
            GameHost.Pause();
            Assert.True(GM.IsGamePaused);
            Wait(3f);
            // The pause allowance counts down once a second from 20, with the clock tick playing.
            Assert.Equal(new[] { 20, 19, 18 }, pauseTicks);
            Assert.True(Bank("UISFX")[2].isPlaying);
            // Focus back keeps the pause menu up, counting on from what is left.
            GameHost.Resume();
            Assert.True(GM.IsGamePaused);
            Assert.True(GameHost.Click("Resume"));
            Assert.Equal(1, Session.Record.ResumeCount);
            // Resuming runs a countdown of about two seconds, ticking 3 and 2, before play
            // continues.
            Wait(1.9f);
            Assert.True(GM.IsGamePaused);
            Wait(0.2f);
            Assert.False(GM.IsGamePaused);
            Assert.Equal(new[] { 3, 2 }, resumeTicks);
            Wait(30f);
            // Thirty seconds of play after resume submit nothing.
            Assert.Empty(Session.Record.SubmittedResults);

            // A pause during the resume countdown cancels it; the 17 s left then run out.
            GameHost.Pause();
            Assert.True(GameHost.Click("Resume"));
            // Six steps into the countdown, a second pause cancels it; 3 s used earlier leave 17 s
            // of the 20.
            Step(6);
            GameHost.Pause();
            Wait(3f);
            Assert.True(GM.IsGamePaused);
            // 3 s plus 14.5 s passes the 17 s left, so the pause time limit ends the game.
            Wait(14.5f);
            Assert.Equal(Reason.PAUSE_TIME_LIMIT_EXCEEDED, Result.GameEndReasonType);
            Assert.Equal(new[] { GameOverCondition.PauseTimer }, gameOvers);
            Assert.False(GM.IsGamePaused);
        }

        [Fact]
        public void BackKeyWithNoAllowanceLeftEndsAtOnce()
        {
            // With no pause allowance, the back key ends the game at once.
            Session.SetSessionJson("{\"MaxPauseDuration\": 0}");
            GameHost.Key(KeyCode.Escape);
            Assert.Equal(Reason.PAUSE_TIME_LIMIT_EXCEEDED, Result.GameEndReasonType);
            Assert.Equal(new[] { GameOverCondition.PauseTimer }, gameOvers);
        }

        [Theory]
        [InlineData(Reason.TOURNAMENT_ENDED, true)]
        [InlineData(Reason.PAUSE_TIME_LIMIT_EXCEEDED, false)]
        public void PlatformEndSubmitsOnce(Reason reason, bool showsGameOver)
        {
            GM.AddScore(Vector2.zero);
            Wait(1f);
            GameHost.End(reason, "over");
            Assert.Equal(reason, Result.GameEndReasonType);
            Assert.Equal(10, Result.Score);
            Assert.Equal("fc-session-1", Result.SessionId);
            Assert.InRange(Result.GameplayDuration, 0, 60000);
            Assert.True(GM.IsGameOver);
            Assert.Contains("over", Logs);
            Step();
            // A tournament end shows the game-over event with condition None; a pause-limit end
            // from the platform raises no game-over event.
            Assert.Equal(showsGameOver, gameOvers.SequenceEqual(new[] { GameOverCondition.None }));
            Wait(30f);
            // Thirty more seconds bring no second submission.
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void PlayRoutesEachSoundToItsSource()
        {
            AudioSource[] ui = Bank("UISFX"), fruit = Bank("FruitSFX"), bomb = Bank("BombSFX");
            var all = ui.Concat(fruit).Concat(bomb).ToList();
            var routes = new (FC_SFX sfx, AudioSource source)[]
            {
                (FC_SFX.Click1, ui[0]), (FC_SFX.Click2, ui[1]), (FC_SFX.ClockTick1, ui[2]), (FC_SFX.ClockTick2, ui[3]),
                (FC_SFX.BgMusic1, ui[4]), (FC_SFX.FruitSpawn, fruit[0]), (FC_SFX.FruitMissed, fruit[7]),
                (FC_SFX.BombHit, bomb[6]), (FC_SFX.BombExplode, bomb[7]), (FC_SFX.BombSpawn, bomb[0]),
            };
            foreach (var (sfx, source) in routes)
            {
                // All sources are stopped each time, so exactly the routed source is playing after
                // each sound.
                all.ForEach(s => s.Stop());
                AudioManager.Play(sfx);
                Assert.Equal(new[] { source }, all.Where(s => s.isPlaying));
            }

            // A bomb spawn takes the first idle voice; a chop waits for an idle one at random.
            all.ForEach(s => s.Stop());
            bomb[0].Play(); bomb[1].Play();
            AudioManager.Play(FC_SFX.BombSpawn);
            // With bomb sources 0 and 1 busy, the spawn sound takes source 2.
            Assert.Equal(bomb.Take(3), bomb.Where(s => s.isPlaying));
            for (int i = 1; i < 7; i++) if (i != 4) fruit[i].Play();
            AudioManager.Play(FC_SFX.FruitChop);
            Wait(0.5f);
            Assert.True(fruit[4].isPlaying);
            // Fruit source 4 is the only idle chop voice among sources 1 to 6, and sources 0 and 7
            // are not used for the chop.
            Assert.False(fruit[0].isPlaying || fruit[7].isPlaying);
        }
    }
}
