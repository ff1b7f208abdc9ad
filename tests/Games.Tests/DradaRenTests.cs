// DradaRen (Flipster) flip runner, loaded through the Player's set-up.
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using GH = Player.GameHost;
using Reason = Session.DALVORIXGameEndReason;

namespace Games.Tests
{
    using DradaRen;

    using LevelManager = DradaRen.LevelManager;
    public class DradaRenTests : EngineTest
    {
        /// <summary>
        /// Each helper looks its object up again on every access, so after a reload or restart the
        /// tests always reach the live instance rather than one kept from an earlier scene.
        /// </summary>
        static global::DradaRen.GameManager GM => global::DradaRen.GameManager.instance;
        static DradaRen.Player P => GM.player;
        /// <summary>
        /// FindObjectOfType scans the loaded scene, so this returns whichever LevelManager is
        /// active now, or null when none is loaded.
        /// </summary>
        static LevelManager Level => Object.FindObjectOfType<LevelManager>();
        static Rigidbody2D Body => P.GetComponent<Rigidbody2D>();
        /// <summary>
        /// GameObject.Find returns null when nothing active has that name, so a missing or inactive
        /// object fails here with a NullReferenceException rather than an assertion.
        /// </summary>
        static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();

        /// <summary>
        /// Starts the game through the host and optionally writes one saved preference, then lets
        /// one second pass so the menu is up and settled before any assertion.
        /// </summary>
        static void Boot(string key = null, int value = 0)
        {
            Globals.shouldShowMenuLayer = true;   // a fresh launch: the game's statics as at start
            GH.Start("dradaren");
            // The preference is written after the host starts and before the wait; the music test
            // shows a value set here taking effect, so the game reads it during that wait.
            if (key != null) PlayerPrefs.SetInt(key, value);
            GH.Wait(1);
        }

        /// <summary>
        /// One step after the Play click lets the first gameplay frame run, so the player is
        /// already moving when a test plots anything relative to it.
        /// </summary>
        static void Run(string key = null, int value = 0) { Boot(key, value); GH.Click("PlayButton"); GH.Step(); }

        // On the floor, dx ahead of the player.
        static void PlotAhead(Transform prefab, float dx)
            => GM.plotObstacle(null, prefab, new Vector3(P.transform.position.x + dx, GM.get_Y_toTheSurfaceOfThePlatform(), 0));

        [Fact]
        public void Boot_LoadsTheBundleScene_KeepsGlobalsAcrossLoads_MenuAppliesSavedMusic()
        {
            // A saved music value of 0 has to leave the background track stopped, the toggle off
            // and its cross mark shown.
            Boot("saved_Music", 0);
            Assert.Equal(SceneLoader.SCENE_INGAME, SceneManager.GetActiveScene().name);
            Assert.False(AudioGlobal.Instance.audioComponent_Bg.isPlaying);
            Assert.False(Find<Toggle>("AudioToggle").isOn);
            Assert.True(GameObject.Find("AudioToggleX").activeSelf);

            var global = GlobalClass.Instance;
            var audio = AudioGlobal.Instance;
            // Reloading the in-game scene must keep the same GlobalClass and AudioGlobal objects,
            // and the single-instance checks show the scene's own copies do not survive beside
            // them.
            SceneLoader.LoadScene_Ingame();
            GH.Step(2);
            Assert.Same(global, GlobalClass.Instance);
            Assert.Same(audio, AudioGlobal.Instance);
            Assert.Single(Object.FindObjectsOfType<GlobalClass>());
            Assert.Single(Object.FindObjectsOfType<AudioGlobal>());

            // A plain boot that writes no preference has the music playing and the toggle on.
            Boot();
            Assert.True(AudioGlobal.Instance.audioComponent_Bg.isPlaying);
            Assert.True(Find<Toggle>("AudioToggle").isOn);
        }

        [Fact]
        public void StartFromMenu_PlotsLayersAhead_RecyclesThemBehindTheCamera()
        {
            Boot();
            // Before Play the menu holds the game: it is not started and the HUD is hidden, yet
            // four platform layers are already plotted.
            Assert.False(GM.isGameStarted);
            Assert.False(GM.hudLayer.gameObject.activeSelf);
            // Layer n sits at x = -15 + (n - 1) * 30, so -15, 15, 45 and 75 are levels 1 to 4,
            // which is why the level number reads 4.
            Assert.Equal(new[] { -15f, 15f, 45f, 75f }, Platforms());
            Assert.Equal(4, Level.currentlevelNumber);

            GH.Click("PlayButton");
            Assert.True(GM.isGameStarted);
            Assert.True(GM.hudLayer.gameObject.activeSelf);
            Assert.False(GM.menuLayer.activeSelf);
            Assert.Equal(GAME_STATE.INGAME, GlobalClass.currentGameState);

            GH.Tap(400, 540);   // onto the ceiling, clear until level 5
            GH.Wait(5);
            Assert.True(P.gameObject.activeSelf);
            // Once the camera is past x = 50 the layer at -15 has been left behind and is reused
            // at 105 as level 5, so four layers remain in play.
            Assert.True(Camera.main.transform.position.x > 50);
            Assert.Equal(new[] { 15f, 45f, 75f, 105f }, Platforms());
            Assert.Equal(5, Level.currentlevelNumber);
        }

        [Fact]
        public void Track_PickupsAndFireballsFollowTheLevelNumber()
        {
            Boot();
            // Moving the camera's parent rig jumps the track forward without running there; the
            // twenty steps let the level manager recycle layers up to the new position.
            var rig = Camera.main.transform.parent;
            rig.position = new Vector3(430, 0, 0);   // keeps levels 15 to 18 (centres 405 to 495)
            GH.Step(20);
            Assert.Equal(18, Level.currentlevelNumber);
            // Picks one layer by its x position using the same 30-unit spacing; for example level
            // 15 is at -15 + 14 * 30 = 405, and Single fails if two layers share that spot.
            Transform Layer(int n) => Object.FindObjectsOfType<Transform>().Single(t => t.name == "Platform(Clone)" && t.position.x == -15 + (n - 1) * 30);
            Assert.Equal(PowerUpType.SHIELD, Layer(15).GetComponentInChildren<PowerUp>().powerUpType);
            // Coins are expected on levels 15 and 18 only, one on each.
            Assert.Equal(new[] { 1, 0, 0, 1 }, new[] { 15, 16, 17, 18 }.Select(n => Layer(n).GetComponentsInChildren<Coin>().Length));
            Assert.Null(Layer(18).GetComponentInChildren<PowerUp>());

            rig.position = new Vector3(1300, 0, 0);  // levels 44 to 47: fireball levels, no pickups
            GH.Step(60);
            // At x = 1300 the four layers kept are levels 44 to 47, which lie between 1275 and
            // 1365.
            Assert.Equal(47, Level.currentlevelNumber);
            var layers = Object.FindObjectsOfType<Transform>().Where(t => t.name == "Platform(Clone)").ToArray();
            // Every obstacle on these layers must be a fireball, and the next check ensures at
            // least one exists so this cannot pass on empty layers.
            Assert.All(layers, l => Assert.All(l.GetComponentsInChildren<Obstacle>(), o => Assert.IsType<ObstacleFireBall>(o)));
            Assert.NotEmpty(layers.SelectMany(l => l.GetComponentsInChildren<ObstacleFireBall>()));
            Assert.Empty(layers.SelectMany(l => l.GetComponentsInChildren<Coin>()));
        }

        /// <summary>
        /// Returns the x of each plotted platform layer, sorted, so the comparison does not depend
        /// on the order the objects were created in.
        /// </summary>
        static float[] Platforms() => GameObject.FindObjectsOfType<Transform>().Where(t => t.name == "Platform(Clone)")
            .Select(t => t.position.x).OrderBy(x => x).ToArray();

        [Fact]
        public void Run_TapOnOneHalfFlips_OnTheOtherJumps_SavedLeftFlipSwapsThem()
        {
            Run();
            float x = P.transform.position.x;
            GH.Wait(0.5f);
            // The run covers about 5 units in half a second; the assertion compares to whole units
            // only.
            Assert.Equal(x + 5, P.transform.position.x, 0);

            GH.Tap(1500, 540);  // right half: jump
            Assert.True(Body.velocity.y > 0);
            // A jump starts from the floor at y = -3 and leaves it upward, and one second later
            // the player is back on the floor.
            Assert.True(P.transform.position.y > -3);
            GH.Wait(1);
            Assert.Equal(-3, P.transform.position.y, 1);

            GH.Tap(400, 540);   // left half: flip
            Assert.Equal(3, P.transform.position.y, 1);
            // A flip moves the player to the ceiling at y = 3 and inverts both gravity and the
            // sprite's vertical scale.
            Assert.True(Body.gravityScale < 0 && P.transform.localScale.y < 0);
            GH.Tap(1500, 540);  // jump away from the ceiling
            // With gravity inverted a jump pushes down, away from the ceiling.
            Assert.True(Body.velocity.y < 0);

            // With saved_LeftFlip at 0 the halves swap: a left tap now jumps with gravity
            // unchanged, and a right tap flips.
            Run("saved_LeftFlip", 0);
            GH.Tap(400, 540);
            Assert.True(Body.gravityScale > 0 && Body.velocity.y > 0);
            GH.Wait(1);
            GH.Tap(1500, 540);
            Assert.True(Body.gravityScale < 0);
        }

        [Fact]
        public void Menu_SwapsControls_TurnsMusicOffAndOn()
        {
            Boot();
            GH.Click("SettingsButton");
            Assert.True(Object.FindObjectOfType<MenuLayer>().settingsPanel.gameObject.activeSelf);
            GH.Click("SwapControlsButton");
            // GetInt falls back to 1 here, so reading 0 proves the swap button really stored a
            // value; the settings panel also closes on that click.
            Assert.Equal(0, PlayerPrefs.GetInt("saved_LeftFlip", 1));
            Assert.False(Object.FindObjectOfType<MenuLayer>().settingsPanel.gameObject.activeSelf);
            GH.Click("SettingsButton");
            GH.Click("SwapControlsButton");
            // A second swap restores 1, so the button toggles the stored value rather than always
            // writing 0.
            Assert.Equal(1, PlayerPrefs.GetInt("saved_LeftFlip", 1));

            var bg = AudioGlobal.Instance.audioComponent_Bg;
            GH.Click("AudioToggle");
            // The fallback is 1, so 0 proves the toggle saved the change; turning music off also
            // mutes the effects source.
            Assert.Equal(0, PlayerPrefs.GetInt("saved_Music", 1));
            Assert.True(!bg.isPlaying && bg.mute && AudioGlobal.Instance.audioComponent_Fx.mute);
            Assert.True(GameObject.Find("AudioToggleX").activeSelf);
            GH.Click("AudioToggle");
            // Here the fallback is 0, so reading 1 proves that turning music back on was saved.
            Assert.Equal(1, PlayerPrefs.GetInt("saved_Music", 0));
            Assert.True(bg.isPlaying && !bg.mute);
        }

        [Fact]
        public void Star_AddsTheBonusToTheScore_CameraFollows_DistanceCounts()
        {
            Run();
            float camX = Camera.main.transform.position.x, x = P.transform.position.x;
            // The star is placed 3 units ahead on the floor, well within one second of running at
            // about 10 units a second.
            GM.plotCoin(null, new Vector3(x + 3, GM.get_Y_toTheSurfaceOfThePlatform(), 0));
            GH.Wait(1);
            float moved = P.transform.position.x - x;
            // The camera keeps pace with the player: both move by the same amount to two decimal
            // places.
            Assert.Equal(moved, Camera.main.transform.position.x - camX, 2);
            Assert.Equal(1, GM.mpl_numberOfStarsCollected);
            // The star adds its bonus to the travelled distance, so the total is the ground
            // covered plus starCollectedBonus.
            Assert.Equal(moved + GM.starCollectedBonus, P.totalDistanceTravelled, 0);
            Assert.Empty(Object.FindObjectsOfType<Coin>());
            // The score is the total distance truncated to an int, and the same value appears on
            // the HUD and in the session record.
            int score = (int)P.totalDistanceTravelled;
            Assert.Equal(score.ToString(), GM.hudLayer.textScore.text);
            Assert.Equal(score, Session.Record.LastScore);
        }

        [Fact]
        public void AnObstacle_KillsOnContact()
        {
            Run();
            // A spike 3 units ahead is reached well inside half a second.
            PlotAhead(Level.obstacle_Spike, 3);
            GH.Wait(0.5f);
            Assert.False(P.gameObject.activeSelf);
        }

        [Fact]
        public void PowerUps_Shield_SpeedBoost_Invincibility_SaveFromAHit()
        {
            foreach (var type in new[] { PowerUpType.SHIELD, PowerUpType.SPEED_BOOST, PowerUpType.INVINCIBILITY })
            {
                Run();
                // The power-up sits 1.5 units ahead and the spike 8 units ahead, so after 0.2 s
                // the pickup has happened and the spike has not yet been reached.
                GM.plotPowerUp(null, new Vector3(P.transform.position.x + 1.5f, GM.get_Y_toTheSurfaceOfThePlatform(), 0), type);
                PlotAhead(Level.obstacle_Spike, 8);
                GH.Wait(0.2f);
                // Only the speed boost raises the speed to 1500 and turns on camera shake; the
                // other two types must leave all three of these unset.
                Assert.Equal(type == PowerUpType.SPEED_BOOST, P.isSpeedBoostOn && P.getSpeed() == 1500 && Find<CameraShake>("Main Camera").enabled);
                Assert.Equal(type == PowerUpType.SHIELD, P.isShieldOn);
                GH.Wait(1);
                Assert.True(P.gameObject.activeSelf, type.ToString());
                // Each type lets the player survive the spike, and after the hit no shield is left
                // on, for any of the three types.
                Assert.False(P.isShieldOn);
            }
            GH.Wait(6);   // the boost and the invincibility end
            // After six more seconds the boosted run is back at speed 600.
            Assert.True(P.getSpeed() == 600 && !P.isSpeedBoostOn);
        }

        [Fact]
        public void Shield_AbsorbsOneHitOnly()
        {
            Run();
            GM.plotPowerUp(null, new Vector3(P.transform.position.x + 1.5f, GM.get_Y_toTheSurfaceOfThePlatform(), 0), PowerUpType.SHIELD);
            // The first spike, at 5, uses up the shield; the second, at 30, arrives with no
            // protection left and kills the player within 3.5 s.
            PlotAhead(Level.obstacle_Spike, 5);
            PlotAhead(Level.obstacle_Spike, 30);
            GH.Wait(3.5f);
            Assert.False(P.gameObject.activeSelf);
            GH.Wait(0.5f);
            // The extra half second gives the game time to record the result after the death.
            var result = (FlipsterSessionResult)Session.Record.LastResult;
            Assert.Equal(1, result.ShieldsUsed);
        }

        [Fact]
        public void Invincibility_PickedWhileTheShieldBreakBlinks_LastsItsTime()
        {
            Run();
            GM.plotPowerUp(null, new Vector3(P.transform.position.x + 1.5f, GM.get_Y_toTheSurfaceOfThePlatform(), 0), PowerUpType.SHIELD);
            GM.plotPowerUp(null, new Vector3(P.transform.position.x + 15, GM.get_Y_toTheSurfaceOfThePlatform(), 0), PowerUpType.INVINCIBILITY);
            PlotAhead(Level.obstacle_Spike, 5);
            // Invincibility is picked up 15 units ahead, after the shield has broken on the spike
            // at 5.
            PlotAhead(Level.obstacle_Spike, 35);   // met after the blink, inside the invincibility
            GH.Wait(4);
            Assert.True(P.gameObject.activeSelf);
        }

        [Fact]
        public void Hit_DeathSequence_GameOverBreakdown_SubmitsOnce_RestartAndHome()
        {
            Run();
            GM.plotCoin(null, new Vector3(P.transform.position.x + 2, GM.get_Y_toTheSurfaceOfThePlatform(), 0));
            PlotAhead(Level.obstacle_Spike, 6);
            // In 0.7 s the player collects the star at 2 and dies on the spike at 6.
            GH.Wait(0.7f);
            Assert.False(P.gameObject.activeSelf);
            Assert.Equal(ColorConvertor.HexToColor("7DA42E"), GameObject.Find("PlayerDeathBlast(Clone)").GetComponent<SpriteRenderer>().color);
            // The death plays out first: nothing is submitted at the moment of the hit, and the
            // game-over screen shows 0.4 s later.
            Assert.Empty(Session.Record.SubmittedResults);
            GH.Wait(0.4f);

            Assert.True(GM.gameOverLayer.gameObject.activeSelf);
            Assert.False(GM.hudLayer.gameObject.activeSelf);
            Assert.Equal(GAME_STATE.GAME_OVER, GlobalClass.currentGameState);
            int total = (int)P.totalDistanceTravelled;
            // The breakdown takes the 50-point star bonus off the total to show the distance: for
            // a total of 120 it reads Distance : 70 M and Star Bonus : 50.
            Assert.Equal("Distance : " + (total - 50) + " M", GM.gameOverLayer.txt_distance.text);
            Assert.Equal("Star Bonus : 50", GM.gameOverLayer.txt_starBonus.text);
            Assert.Equal("Total : " + total, GM.gameOverLayer.txt_total.text);
            var result = (FlipsterSessionResult)Session.Record.LastResult;
            Assert.Equal(total, result.Score);
            Assert.Equal(1, result.StarsCollected);
            Assert.Equal(Reason.OUT_OF_LIVES, result.GameEndReasonType);

            // A platform end arriving after game over leaves exactly one result submitted, not a
            // second one.
            GH.End(Reason.TOURNAMENT_ENDED, "over");
            Assert.Single(Session.Record.SubmittedResults);

            GH.Click("RestartButton");
            GH.Step();
            Assert.True(GM.isGameStarted);
            Assert.False(GM.menuLayer.activeSelf);
            // Restart begins a new run straight away with the distance back at zero and the menu
            // skipped.
            Assert.Equal(0, P.totalDistanceTravelled, 0);

            // The restarted run dies on a spike 3 ahead, so the Home button is clicked from a
            // second game-over screen.
            PlotAhead(Level.obstacle_Spike, 3);
            GH.Wait(1);
            GH.Click("HomeButton");
            GH.Step();
            Assert.False(GM.isGameStarted);
            Assert.True(GM.menuLayer.activeSelf);
        }

        [Fact]
        public void SavedCharacter_MapsToItsSprite()
        {
            Run("saved_selectedCharacter", 2);
            Assert.Equal("Bruno", P.rendererComp.sprite.name);
            Assert.Equal(2, P.animatorComp.GetInteger("CharacterType"));
        }

        [Fact]
        public void PlatformEnd_EndsTheRunAndSubmits()
        {
            Run();
            GH.Wait(1);
            GH.End(Reason.TOURNAMENT_ENDED, "Tournament over");
            float x = P.transform.position.x;
            GH.Wait(1);
            // After the platform ends the run the player stops moving, and the game-over screen
            // shows the platform's message.
            Assert.Equal(x, P.transform.position.x, 1);
            Assert.True(GM.gameOverLayer.gameObject.activeSelf);
            Assert.Equal("Tournament over", GM.gameOverLayer.txt_mplMessage.text);
            var result = Assert.Single(Session.Record.SubmittedResults);
            Assert.Equal(Reason.TOURNAMENT_ENDED, result.GameEndReasonType);
            Assert.Equal((int)P.totalDistanceTravelled, result.Score);

            // Ended from the menu, before any run: a zero result.
            Boot();
            // Ending while still on the menu submits a score of 0 with the reason passed in.
            GH.End(Reason.OUT_OF_TIME, "");
            Assert.Equal(0, Session.Record.LastResult.Score);
            Assert.Equal(Reason.OUT_OF_TIME, Session.Record.LastResult.GameEndReasonType);
        }

        [Fact]
        public void PauseAndResume_GoThroughThePlatform_NoPauseOnceTheAllowanceIsUsed()
        {
            Run();
            GH.Pause();
            // A host pause opens the pause layer and is counted once by the session.
            Assert.True(GM.isGamePaused && GameObject.Find("PauseLayer").activeSelf);
            Assert.Equal(1, Session.Record.PauseCount);
            float x = P.transform.position.x;
            GH.Wait(61);
            // The player does not move during a 61-second pause, and the run is not ended by its
            // length.
            Assert.Equal(x, P.transform.position.x, 1);
            GH.Click("ResumeButton");
            Assert.False(GM.isGamePaused);
            Assert.Equal(1, Session.Record.ResumeCount);
            GH.Wait(0.5f);
            // After resume the run moves again, about 5 units in half a second.
            Assert.True(P.transform.position.x > x + 4);

            GH.Click("PauseButton");
            // With the one pause already used, the pause button does nothing and the pause count
            // stays at 1.
            Assert.False(GM.isGamePaused);
            Assert.Equal(1, Session.Record.PauseCount);
        }

        [Fact]
        public void Pause_FreezesTheRun_AFireballAheadKillsOnlyAfterResume()
        {
            Run();
            // The fireball is placed 6 units ahead; a one-second wait after resume is enough to
            // reach it.
            PlotAhead(Level.obstacle_FireBall, 6);
            GH.Pause();
            GH.Wait(5);
            Assert.True(P.gameObject.activeSelf);
            // Five seconds of pause neither moves the player nor ends the run.
            Assert.Empty(Session.Record.SubmittedResults);
            GH.Click("ResumeButton");
            GH.Wait(1);
            Assert.False(P.gameObject.activeSelf);
            Assert.Equal(Reason.OUT_OF_LIVES, Assert.Single(Session.Record.SubmittedResults).GameEndReasonType);

            // The platform's end during a pause leaves the next run unfrozen.
            Run();
            GH.Pause();
            GH.End(Reason.TOURNAMENT_ENDED, "over");
            GH.Click("RestartButton");
            float x = P.transform.position.x;
            GH.Wait(0.5f);
            // After a platform end during a pause and a restart, the new run moves as usual, about
            // 5 units in half a second.
            Assert.True(P.transform.position.x > x + 4);
        }
    }
}
