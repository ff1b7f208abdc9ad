// NJ tower jumper: the jobs through the Player's set-up, then the rules they rest on.
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Games.Tests
{
    using TORRORIX;

    /// <summary>
    /// Each fact starts the "nj" game through GameHost, advances the engine with Step and Wait, and
    /// reads the game's state through the singleton shortcuts below; most facts begin with Run so
    /// the runner meets no laid spike or pick-up by chance.
    /// </summary>
    public class NJTests : EngineTest
    {
        static NJPlayerManager P => NJPlayerManager.Instance;
        static NJHUDManager Hud => NJHUDManager.Instance;
        static NJPlatformManager Pm => NJPlatformManager.Instance;
        static Rigidbody2D Rb => P.GetComponent<Rigidbody2D>();
        /// <summary>
        /// Floors are children of the platform container named by their number, so floor -3 is
        /// found as "-3"; the result is null once recycling has taken a floor out, which the
        /// recycling facts assert directly.
        /// </summary>
        static Transform Floor(int n) => Pm.platform.Find(n.ToString());
        /// <summary>
        /// Calls Find on the result of Floor, so it throws rather than returning null when floor n
        /// is not laid at the moment.
        /// </summary>
        static Transform Spikes(int n) => Floor(n).Find("SpikeParent");

        // Starts the game, clears the laid spikes and pick-ups out of the way, and waits out the 3-2-1 countdown.
        static void Run()
        {
            GameHost.Start("nj");
            // Only the floors laid at this point lose their spikes; floors laid later as the
            // runner climbs come with their own, which the rotating-floor fact relies on.
            foreach (Transform f in Pm.platform) foreach (Transform s in f.Find("SpikeParent")) s.gameObject.SetActive(false);
            foreach (var pool in new[] { FloorData.Instance.shield_pool, FloorData.Instance.boost_pool })
                foreach (Transform p in pool) p.position = new Vector3(0f, -100f, 0f);
            // The countdown shows 3, 2 and 1 for about a second each, so 3.1 s is just past its
            // end, as the countdown fact checks with "2" at 1.1 s and an empty text at 3.1 s.
            Wait(3.1f);
        }

        // Puts the runner on floor n (each floor is 4 units up) and lets the floor change run.
        static void OnFloor(int n)
        {
            // Floors are 4 units apart with floor n at local y n*4, so the runner is put 0.6 above
            // its floor: floor 1 gives y 4.6. The single Step lets the game notice the new floor
            // and score, recycle and relabel before the caller asserts.
            P.transform.position = new Vector3(0f, n * 4 + 0.6f, 0f);
            Step();
        }

        // Moves a spike of the runner's floor onto the runner.
        static void HitSpike()
        {
            // Takes the first spike of the runner's current floor, whether or not Run hid it, and
            // turns it on at the runner's position; Step(2) gives the physics two frames to report
            // the overlap.
            var spike = Spikes(P.floor).GetChild(0);
            spike.gameObject.SetActive(true);
            spike.position = P.transform.position;
            Step(2);
        }

        /// <summary>
        /// Moves the first pooled item onto the runner, then steps twice so the pick-up is counted
        /// before the caller checks.
        /// </summary>
        static void Pick(Transform pool)
        {
            pool.GetChild(0).position = P.transform.position;
            Step(2);
        }

        [Fact]
        public void StartSizesTheCameraReadsTheStatsAndLaysTheFloors()
        {
            GameHost.Start("nj");
            // 9.6 at the start, and 12 after the 1080 by 2400 screen and the restart, so the
            // camera size follows the screen on each start.
            Assert.Equal(9.6f, Camera.main.orthographicSize);
            // Written after the start, so the stats only show once Restart reads them again: the
            // average is cumulativeScore over gamesPlayed, 60 / 3 = 20.
            PlayerPrefs.SetInt("Hiscore", 50); PlayerPrefs.SetInt("cumulativeScore", 60);
            PlayerPrefs.SetInt("gamesPlayed", 3); PlayerPrefs.SetInt("PreviousScore", 30);
            Host.SetScreen(1080, 2400);
            Hud.Restart(UI.GameOver); Step(2);
            Assert.Equal(12f, Camera.main.orthographicSize);
            Assert.Contains("Best : 50", Logs); Assert.Contains("Average : 20", Logs); Assert.Contains("Previous : 30", Logs);
            // Eight floors from -3 to 4, each at local y four times its number.
            Assert.Equal(new[] { "-3", "-2", "-1", "0", "1", "2", "3", "4" }, Pm.platform.Cast<Transform>().Select(t => t.name));
            Assert.Equal(new[] { -12f, -8f, -4f, 0f, 4f, 8f, 12f, 16f }, Pm.platform.Cast<Transform>().Select(t => t.localPosition.y));
            // 300 table levels plus the 7 rotating floors; floors up to 0 use the "100" start pattern (all five tiles).
            Assert.Equal(307, Pm.platformSpawner.keys.Count);
            Assert.Equal(7, Pm.platformSpawner.keys.Count(k => k.StartsWith("Rotating_")));
            Assert.All(new[] { -3, 0 }, n => Assert.Equal(5, Floor(n).Find("PlatformParent/Sprites").Cast<Transform>().Count(t => t.gameObject.activeSelf)));
            // The start alone has spawned one shield; this count goes into the submitted result,
            // as the game-over fact checks.
            Assert.Equal(1, NJHelper.shieldSpawned);
        }

        [Fact]
        public void FloorKeysSpreadEachTablesLasersAndSpikesWithinItsLimits()
        {
            GameHost.Start("nj");
            var info = Session.Instance.GetSessionInfo<BHSessionInfo>();
            // Keys of the pattern data read "L<lasers>P<tiles>S<spikes>_<n>".
            var keys = Pm.platformSpawner.keys.Where(k => !k.StartsWith("Rotating_")).ToList();
            for (int r = 0; r < info.ObstacleTableEntries.Length; r++)
            {
                var row = info.ObstacleTableEntries[r];
                // Table levels are 1-based and inclusive, so a row from level 1 to 4 takes keys 0
                // to 3: Skip(0), Take(4 - 1 + 1). Rotating keys were filtered out first, so the
                // indices count table levels only.
                var rowKeys = keys.Skip(row.StartLevel - 1).Take(row.EndLevel - row.StartLevel + 1).ToList();
                // Each count is one digit read as a character offset from '0', at index 1 for
                // lasers, 3 for tiles and 5 for spikes; a row's keys together must use exactly its
                // lasers and spikes.
                Assert.Equal(row.TotalLasers, rowKeys.Sum(k => k[1] - '0'));
                Assert.Equal(row.TotalSpikes, rowKeys.Sum(k => k[5] - '0'));
                // The tile limit table is read with the same r, so it needs at least as many rows
                // as the obstacle table.
                Assert.All(rowKeys, k => Assert.True(k[1] - '0' <= row.MaxLasersPerLevel && k[5] - '0' <= row.MaxSpikesPerLevel
                    && k[3] - '0' >= info.TileLimitTableEntries[r].MinTiles));
            }
            // The first rotating row (levels 5 to 10, one floor, difficulty 1) lands at keys 4 to 9.
            Assert.Single(Pm.platformSpawner.keys.Skip(4).Take(6), k => k.StartsWith("Rotating_0_"));
        }

        [Fact]
        public void CountdownHoldsTheRunnerThenItRunsAndTurnsAtWalls()
        {
            GameHost.Start("nj");
            Assert.Equal("3", Hud.countdownText.text);
            Assert.False(Hud.pauseBtn.interactable);
            Wait(1.1f);
            Assert.Equal("2", Hud.countdownText.text);
            // Still at x 0 after 1.1 s: the runner doesn't move during the countdown.
            Assert.Equal(0f, P.transform.position.x);
            Wait(2f);
            Assert.Equal("", Hud.countdownText.text);
            Assert.True(Hud.pauseBtn.interactable && !NJHelper.isPaused);
            float x = P.transform.position.x;
            Wait(0.2f);
            // About 1 unit in 0.2 s, to one decimal, so the runner moves at about 5 units a
            // second.
            Assert.Equal(1f, P.transform.position.x - x, 1);
            // Steps up to 120 frames, stopping as soon as the y rotation leaves 0; facing 180
            // means the runner has turned at the right wall.
            for (int i = 0; i < 120 && P.transform.eulerAngles.y == 0f; i++) Step();
            Assert.Equal(180f, P.transform.eulerAngles.y);
            // The side ray (0.4 long) meets the right wall's face at 4.6.
            x = P.transform.position.x;
            Assert.True(x > 4.1f && x < 4.3f);
            Wait(0.2f);
            Assert.True(P.transform.position.x < x);
        }

        [Fact]
        public void TapJumpsAndASecondTapWithinHalfASecondDoubleJumps()
        {
            Run();
            GameHost.Tap(540, 1500);
            // The first tap sets the vertical speed to 9.4 at once and starts the Jump animation
            // state.
            Assert.Equal(9.4f, Rb.velocity.y, 1);
            Assert.True(P.Character_Anim.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Jump"));
            Wait(0.2f);
            GameHost.Tap(540, 1500);
            // 0.2 s after the first tap, inside the half second, the second tap lifts the speed
            // above 10, more than a plain jump.
            Assert.True(Rb.velocity.y > 10f);
            Wait(1f);
            // A second later the double jump has carried the runner onto floor 1, resting between
            // y 4 and 5.
            Assert.Equal(1, P.floor);
            Assert.True(P.transform.position.y > 4f && P.transform.position.y < 5f);
        }

        [Fact]
        public void SecondTapAfterHalfASecondGetsAPlainJumpAndAThirdTapNone()
        {
            Run();
            GameHost.Tap(540, 1500);
            Wait(0.55f);
            GameHost.Tap(540, 1500);
            // At 0.55 s the window has passed, so this tap is a plain jump again at 9.4.
            Assert.Equal(9.4f, Rb.velocity.y, 1);
            // The peak is only tracked over the 60 frames after the third tap; staying under 4 and
            // on floor 0 shows the third tap gave no lift.
            float peak = 0f;
            Wait(0.1f);
            GameHost.Tap(540, 1500);
            for (int i = 0; i < 60; i++) { Step(); peak = Mathf.Max(peak, P.transform.position.y); }
            Assert.True(peak < 4f);
            Assert.Equal(0, P.floor);
        }

        [Fact]
        public void ReachingAFloorScoresAndRecyclesTheFloors()
        {
            Run();
            OnFloor(1);
            // Each floor gained adds 10, so floor 1 gives 10.
            Assert.Equal((1, 10), (P.floor, P.score));
            Assert.Equal(("Score: 10", "Floor: 1"), (Hud.hud_scoreText.text, Hud.hud_floorText.text));
            Assert.Contains("UpdateField Floor 0 -> 1", Session.Record.Calls);
            // Floors are kept from three below to four above the runner: on floor 1 the set runs
            // -2 to 5, so floor 5 is laid at y 20 and floor -3 is removed.
            Assert.Equal(20f, Floor(5).localPosition.y);
            Assert.Null(Floor(-3));
            Assert.Equal(1, NJBGScript.Instance.value);
            // Going back down takes the 10 away again and relays floor -3 at y -12, while floor 5
            // is dropped; the background value stays at 1.
            OnFloor(0);
            Assert.Equal(0, P.score);
            Assert.Equal(-12f, Floor(-3).localPosition.y);
            Assert.Null(Floor(5));
            Assert.Equal(new[] { "UpdateScore 0 -> 10", "UpdateScore 10 -> 0" }, Session.Record.Calls.Where(c => c.StartsWith("UpdateScore")));
            Assert.Equal(1, NJBGScript.Instance.value);
        }

        [Fact]
        public void FloorsRelaidAtOrBelowZeroGetTheStartPattern()
        {
            Run();
            // Giving key 0 spikes and three tiles lets the checks below tell a start-pattern floor
            // from one laid from this key.
            Pm.platformSpawner.keys[0] = "L0P3S2_0";
            // Climbing to 4 moves the set to floors 1 to 8, and stepping back to 3 and 2 relays
            // floors 0 and -1.
            for (int n = 1; n <= 4; n++) OnFloor(n);
            OnFloor(3); OnFloor(2);
            Assert.Equal(new[] { "-1", "0", "1" }, Pm.platform.Cast<Transform>().Take(3).Select(t => t.name));
            // Both relaid floors come back with no active spike, and floor 0 with all five tiles,
            // despite the changed key.
            Assert.All(new[] { -1, 0 }, n => Assert.Equal(0, Spikes(n).Cast<Transform>().Count(s => s.gameObject.activeSelf)));
            Assert.Equal(5, Floor(0).Find("PlatformParent/Sprites").Cast<Transform>().Count(t => t.gameObject.activeSelf));
        }

        [Fact]
        public void RotatingFloorsScoreFifteenEitherWay()
        {
            Run();
            Pm.platformSpawner.keys[5] = "Rotating_0_0";
            for (int n = 1; n <= 5; n++) OnFloor(n);
            // Four floors at 10 plus the rotating floor 5 at 15: 40 + 15 = 55.
            Assert.Equal(55, P.score);
            Assert.True(Floor(5).GetComponent<NJFloorScript>().isRotatingLevel());
            OnFloor(4);
            // Dropping from 5 to 4 takes the 15 away, 55 - 15 = 40, and the next drop takes 10.
            Assert.Equal(40, P.score);
            OnFloor(3);
            Assert.Equal(30, P.score);
        }

        [Fact]
        public void FloorLabelsShowTheNumberOnAlternateSidesAndLightTheCurrentFloor()
        {
            Run();
            Transform Label(int n) => Floor(n).Find("Text");
            // Odd floors put their label at x 3 and even floors at x -3, both 2 above the floor.
            Assert.Equal(new Vector3(3f, 2f, 0f), Label(3).localPosition);
            Assert.Equal(new Vector3(-3f, 2f, 0f), Label(2).localPosition);
            // A one-digit floor uses only its first digit child, named after the digit; the second
            // stays off, and floor 0 shows no digit at all.
            Assert.Equal("Num_2", Label(2).GetChild(0).name);
            Assert.False(Label(2).GetChild(1).gameObject.activeSelf);
            Assert.False(Label(0).GetChild(0).gameObject.activeSelf);
            for (int n = 1; n <= 6; n++) OnFloor(n);
            // Floor 10 was laid when the runner reached 6: "1" and "0" 0.7 apart, the "1" nudged 0.1 toward the centre.
            Assert.Equal(new[] { "Num_1", "Num_0" }, Label(10).Cast<Transform>().Take(2).Select(t => t.name));
            Assert.Equal(-0.25f, Label(10).GetChild(0).localPosition.x, 3);
            Assert.Equal(0.35f, Label(10).GetChild(1).localPosition.x, 3);
            // After 0.3 s the current floor's label is fully opaque and the one just left has
            // faded to 0.2.
            Wait(0.3f);
            Assert.Equal(1f, Label(6).GetChild(0).GetComponent<SpriteRenderer>().color.a, 2);
            Assert.Equal(0.2f, Label(5).GetChild(0).GetComponent<SpriteRenderer>().color.a, 2);
        }

        [Fact]
        public void RotatingFloorsBlinkSlideTheirTilesAndRetractTheirSpikes()
        {
            Run();
            var keys = Pm.platformSpawner.keys;
            // Keys 5 to 7 make floors 5, 6 and 7 rotating floors of three kinds, all laid by the
            // time the runner reaches floor 3.
            keys[5] = "Rotating_0_0"; keys[6] = "Rotating_1_0"; keys[7] = "Rotating_2_0";
            for (int n = 1; n <= 3; n++) OnFloor(n);
            var blink = Floor(5).Find("PlatformParent");
            var tiles = Floor(6).Find("PlatformParent");
            var spikes = Spikes(7);
            // Floor 7 was laid after Run, so its spikes were not hidden: two are active, the
            // second at (-1.75, 0.44).
            Assert.Equal(2, spikes.Cast<Transform>().Count(s => s.gameObject.activeSelf));
            Assert.Equal(new Vector3(-1.75f, 0.44f, 0f), spikes.GetChild(1).localPosition);
            bool blinkedOff = false, spikesOff = false;
            float slide = 0f, squash = 1f;
            // Over 400 frames each effect is kept at its extreme: whether the blinking tiles or
            // the spikes were ever switched off, the furthest slide of floor 6's tiles and the
            // smallest height scale of floor 7's spikes.
            for (int i = 0; i < 400; i++)
            {
                Step();
                blinkedOff |= !blink.gameObject.activeSelf;
                spikesOff |= !spikes.gameObject.activeSelf;
                slide = Mathf.Max(slide, tiles.localPosition.x);
                squash = Mathf.Min(squash, spikes.localScale.y);
            }
            Assert.True(blinkedOff && spikesOff);
            // The tiles slide out as far as 3.5 on x, and the spikes squash to under a tenth of
            // their height.
            Assert.Equal(3.5f, slide, 2);
            Assert.True(squash < 0.1f);
            // Held while paused.
            Hud.Pause();
            float x = tiles.localPosition.x;
            Wait(1f);
            Assert.Equal(x, tiles.localPosition.x);
        }

        [Fact]
        public void ShieldAbsorbsOneHitAndClearsTheSpikes()
        {
            Run();
            Pick(FloorData.Instance.shield_pool);
            // Collecting a shield counts it and adds 2 to the score.
            Assert.Equal((1, 2), (NJHelper.shieldCollected, P.score));
            Assert.True(NJHelper.isShieldActive && Hud.shieldTimer.gameObject.activeSelf);
            // A spike on floor 1 is turned on too, so the check below shows the shield clears more
            // than the spike that was hit.
            Spikes(1).GetChild(0).gameObject.SetActive(true);
            HitSpike();
            Assert.False(NJHelper.isGameOver || NJHelper.isShieldActive);
            // The hit is absorbed and the shield used up; the spikes on both floors are off, with
            // one Spike_FX burst each.
            Assert.False(Spikes(0).GetChild(0).gameObject.activeSelf || Spikes(1).GetChild(0).gameObject.activeSelf);
            Assert.Equal(2, Object.FindObjectsOfType<ParticleSystem>().Count(p => p.name.StartsWith("Spike_FX")));
            // With the shield gone, a second hit 0.4 s later ends the game.
            Wait(0.4f);
            HitSpike();
            Assert.True(NJHelper.isGameOver);
        }

        [Fact]
        public void ShieldRunsOutAfterTenSeconds()
        {
            Run();
            Pick(FloorData.Instance.shield_pool);
            Hud.Pause();
            // Paused time doesn't count against the shield: 11 s paused leave it on.
            Wait(11f);
            Assert.True(NJHelper.isShieldActive);
            P.Resume();
            // After Resume the shield holds for 9.5 s with its timer nearly empty, and by 10.1 s
            // it is gone with its timer hidden.
            Wait(9.5f);
            Assert.True(NJHelper.isShieldActive && Hud.shieldTimer.fillAmount < 0.1f);
            Wait(0.6f);
            Assert.False(NJHelper.isShieldActive || Hud.shieldTimer.gameObject.activeSelf);
        }

        [Fact]
        public void BoosterLiftsFiveFloorsAndLeavesTheRunnerImmuneForAWhile()
        {
            Run();
            Pick(FloorData.Instance.boost_pool);
            Assert.True(NJHelper.isBoosting);
            // The booster is counted like the shield, with 2 points for the pick-up.
            Assert.Equal((1, 2), (NJHelper.boostCollected, P.score));
            Wait(0.6f);
            Assert.False(NJHelper.isBoosting);
            // In 0.6 s the boost carries the runner up five floors: 2 + 5 × 10 = 52, with "+50"
            // popped as one sum.
            Assert.Equal(5, P.floor);
            Assert.Equal(52, P.score);
            Assert.Equal("+50", Hud.ScorePopParent.GetChild(1).GetComponent<TextMesh>().text);
            // A hit right after the boost does nothing; 2.5 s later the immunity is over and the
            // next hit ends the game.
            HitSpike();
            Assert.False(NJHelper.isGameOver);
            Wait(2.5f);
            HitSpike();
            Assert.True(NJHelper.isGameOver);
        }

        [Fact]
        public void HitWithoutShieldEndsTheGameWritesTheStatsAndSubmits()
        {
            Run();
            OnFloor(1);
            HitSpike();
            Assert.True(NJHelper.isGameOver);
            var result = Assert.IsType<BHSessionResult>(Session.Record.LastResult);
            // The result carries the end reason, score 10, floor 1 and the one shield spawned at
            // the start; the session id is the game name followed by "-local-1".
            Assert.Equal((Session.DALVORIXGameEndReason.OUT_OF_LIVES, 10, 1, 1), (result.GameEndReasonType, result.Score, result.Floor, result.ShieldSpawned));
            Assert.Equal("nj-local-1", result.SessionId);
            Wait(1.1f);
            // About a second after the hit the game-over menu and score panel are up and the
            // runner is hidden.
            Assert.True(Hud.gameOverMenu.activeSelf && Hud.scorePanel.activeSelf);
            Assert.False(P.gameObject.activeSelf);
            // With no earlier best, 10 is a new best, and all four stats are written: best,
            // previous and running total 10, one game played.
            Assert.Equal(("10", "New Best"), (Hud.scoreText.text, Hud.hiscoreText.text));
            Assert.Equal((10, 10, 10, 1), (PlayerPrefs.GetInt("Hiscore"), PlayerPrefs.GetInt("PreviousScore"), PlayerPrefs.GetInt("cumulativeScore"), PlayerPrefs.GetInt("gamesPlayed")));
            // A platform end after the game-over sends nothing more.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Time up");
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void RestartReloadsTheGameAndALowerScoreKeepsTheBest()
        {
            Run();
            OnFloor(1); OnFloor(2);
            // The first game ends at 20 after two floors; the extra 1.6 s lets the game-over menu
            // with Restart appear.
            HitSpike(); Wait(1.6f);
            Assert.True(GameHost.Click("Restart"));
            Step();
            // One frame after Restart the score and floor are back at 0 and the countdown shows 3
            // again.
            Assert.Equal((0, 0), (P.score, P.floor));
            Assert.Equal("3", Hud.countdownText.text);
            Wait(3.1f);
            OnFloor(1);
            HitSpike(); Wait(1.1f);
            // The second game's 10 is below the best, so the best stays 20 and shows as "Best -
            // 20"; the total becomes 20 + 10 = 30 over 2 games.
            Assert.Equal("Best - 20", Hud.hiscoreText.text);
            Assert.Equal((20, 10, 30, 2), (PlayerPrefs.GetInt("Hiscore"), PlayerPrefs.GetInt("PreviousScore"), PlayerPrefs.GetInt("cumulativeScore"), PlayerPrefs.GetInt("gamesPlayed")));
        }

        [Fact]
        public void PauseShowsTheTimeLeftAndResumeCountsDownAgain()
        {
            Run();
            GameHost.Pause();
            Assert.True(Hud.pauseMenu.activeSelf && NJHelper.isPaused);
            // Music drops to 0.1 while paused and is back at 0.2 once play goes on.
            Assert.Equal(0.1f, NJSoundManager.Instance.music_source.volume, 3);
            Assert.True(Session.Record.PauseCount > 0);
            float x = P.transform.position.x;
            Wait(5f);
            Assert.Equal(x, P.transform.position.x);
            // The pause allowance runs down while paused: 5 s taken leave 55.
            Assert.Equal("Time Left : 55", Hud.pauseCountdownTimerText.text);
            Assert.True(GameHost.Click("Resume"));
            Assert.Equal(1, Session.Record.ResumeCount);
            // Resume closes the pause menu within 0.7 s and runs the 3-2-1 countdown again before
            // the runner moves.
            Wait(0.7f);
            Assert.False(Hud.pauseMenu.activeSelf);
            Assert.Equal("3", Hud.countdownText.text);
            Wait(3f);
            Assert.False(NJHelper.isPaused);
            Assert.Equal(0.2f, NJSoundManager.Instance.music_source.volume, 3);
            Assert.True(P.transform.position.x != x);
            GameHost.Key(KeyCode.Escape);
            Assert.True(Hud.pauseMenu.activeSelf);
            Assert.True(GameHost.Click("Quit"));
            Assert.Equal(1, Session.Record.QuitCount);
        }

        [Fact]
        public void SoundTogglesStoreZeroForOn()
        {
            Run();
            var sound = NJSoundManager.Instance;
            Assert.True(sound.music_source.isPlaying);
            Hud.Pause(); Step();
            GameHost.Click("SFX");
            // The stored flag is 1 when off and 0 when on, and the button sprite follows it.
            Assert.Equal((1, "sfx_off"), (PlayerPrefs.GetInt("sfxOn"), sound.sfx_btn.image.sprite.name));
            GameHost.Click("Music");
            Assert.Equal(1, PlayerPrefs.GetInt("musicOn"));
            // Turning music off stops the music source; turning both back on stores 0 for each and
            // starts it again.
            Assert.False(sound.music_source.isPlaying);
            GameHost.Click("Music"); GameHost.Click("SFX");
            Assert.Equal((0, 0, "music_on"), (PlayerPrefs.GetInt("musicOn"), PlayerPrefs.GetInt("sfxOn"), sound.music_btn.image.sprite.name));
            Assert.True(sound.music_source.isPlaying);
        }

        [Fact]
        public void PlatformEndEndsTheRunAndSubmitsOnce()
        {
            Run();
            OnFloor(1);
            GameHost.Pause();
            // The end arrives while paused: it ends the game, hides the pause panel and submits
            // the score of 10 with the platform's reason.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Time up");
            Assert.True(NJHelper.isGameOver);
            Assert.False(Hud.pausePanel.activeSelf);
            var result = Assert.IsType<BHSessionResult>(Session.Record.LastResult);
            Assert.Equal((Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, 10), (result.GameEndReasonType, result.Score));
            Wait(0.2f);
            // The message passed with the end is shown on the score panel, and a second end leaves
            // one submitted result.
            Assert.Equal("Time up", Hud.scorePanelMessageText.text);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "again");
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void TheRKeyEndsTheTournament()
        {
            Run();
            GameHost.Key(KeyCode.R);
            Assert.Equal(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, Session.Record.LastResult.GameEndReasonType);
            Assert.True(NJHelper.isGameOver);
        }

        [Fact]
        public void FocusLossAfterGameOverDoesNotPause()
        {
            Run();
            HitSpike();
            // Once the game is over, losing focus calls no pause on the session.
            GameHost.Pause();
            Assert.Equal(0, Session.Record.PauseCount);
        }
    }
}
