// Brick breaker: the game loaded through the Player's set-up, from the menu scene to the gameplay scene.
using System.Globalization;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Games.Tests
{
    /// <summary>
    /// Every helper property below is expression-bodied, so each read looks the object up again;
    /// after a scene load or level change they return the new instances rather than ones held from
    /// before.
    /// </summary>
    public class BrickBreakerTests : EngineTest
    {
        static LevelMag Level => Object.FindObjectOfType<LevelMag>();
        static Paddle Pad => Paddle.instance;
        static Ball[] Balls => Object.FindObjectsOfType<Ball>();
        static ScreenManager Main => GameHandler.mInstance._MainScreen;
        /// <summary>
        /// Null while no GUI items manager is loaded, instead of throwing, so comparisons against a
        /// screen name simply fail.
        /// </summary>
        static string MainScreen => Main.mcurGUIItemsManager?.name;
        static DALVORIXLevelHandler Handler => DALVORIXLevelHandler.mInstance;
        /// <summary>
        /// GetComponentsInChildren without includeInactive skips inactive objects, so deactivated
        /// blocks drop out of this array. A block moved out of _CurPattern also drops out.
        /// </summary>
        static Block[] Blocks => Level._CurPattern.GetComponentsInChildren<Block>();

        // The menu hands over to the gameplay scene; the round runs once its 3-2-1 is over.
        static void Round() { GameHost.Start("brickbreaker"); Wait(4.5f); }
        /// <summary>
        /// The position matters: the launch test shows that a tap at (100, 100) leaves the ball on
        /// the paddle.
        /// </summary>
        static void Launch() => GameHost.Tap(384, 900);
        /// <summary>
        /// Steps one frame at a time until done() holds or the time budget is used. It then checks
        /// done() once more, so a result reached on the last frame still counts. Unscaled time
        /// keeps the budget in real seconds while a power-up has slowed Time.timeScale to 0.6.
        /// </summary>
        static bool WaitUntil(System.Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += Time.unscaledDeltaTime) Step();
            return done();
        }

        /// <summary>
        /// At 1 s the gameplay scene is active, but the secondary screen still shows the countdown
        /// and the state is not yet Running. After 3 more seconds play runs at normal time scale.
        /// </summary>
        [Fact]
        public void MenuLoadsGameplayAndCountdownStartsTheRound()
        {
            GameHost.Start("brickbreaker");
            Wait(1);
            Assert.Equal("GamePlay", SceneManager.GetActiveScene().name);
            Assert.Equal("CountDown 3", GameHandler.mInstance._SecondryScreen.mcurGUIItemsManager.name);
            Assert.NotEqual(DALVORIXLevelHandler.eGameStates.Running, Handler._eGameStates);
            Wait(3);
            Assert.Equal(DALVORIXLevelHandler.eGameStates.Running, Handler._eGameStates);
            Assert.Equal("GUIGameplay", MainScreen);
            Assert.Equal(1f, Time.timeScale);
        }

        [Fact]
        public void SessionSetsLevelsLivesTimeAndPowerUpThresholds()
        {
            Round();
            // One tuple comparison checks start level, end level, lives and play seconds together,
            // in that order.
            Assert.Equal((1, 3, 3, 180), (Handler._StartLevel, Handler._Endlevel, Handler._TotalLife, Handler._TotalGamePlayTime));
            Assert.Equal(3, Pad.miLife);
            // The session record's "Lives" field mirrors the paddle's life count.
            Assert.Equal(3, Session.Record.Fields["Lives"]);
            var level1 = PowerUpHandler.mInstance._PowerUP[0];
            Assert.Equal(new[] { ePowerUpType.MultiBall, ePowerUpType.BigBall, ePowerUpType.IncreaseWedge }, level1._PowerUpDetails.Select(d => d._ePowerUpType));
            Assert.Equal(new[] { 15, 10, 5, 0 }, level1._PowerUpPercentage); // 75, 50 and 25 percent of the level's 21 blocks
        }

        [Fact]
        public void LevelOneIsBuiltFromItsXml()
        {
            // On a device whose locale writes decimals with a comma.
            var culture = CultureInfo.CurrentCulture;
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            // The culture is changed only around Round, so the level XML is read under a
            // comma-decimal locale. The finally block restores it even if Round throws, so later
            // tests are not affected.
            try { Round(); } finally { CultureInfo.CurrentCulture = culture; }
            Assert.Equal(21, Level._CurPattern.childCount);
            Assert.Equal(2, Blocks.Single(b => b.name == "HardBlock")._Life);
            Assert.Equal(eCollectiblesState.Collectibles_Candy, Blocks.First()._powerUpId);
            Assert.Equal(eCollectiblesState.Collectibles_null, Blocks[1]._powerUpId);
            // The exact -4.5 shows the block coordinates were read with a decimal point despite
            // the comma locale.
            Assert.Equal(new Vector3(-4.5f, 5f, 0f), Blocks.First().transform.position);
            Assert.NotNull(Level._StaticPattern.Find("Bulb").GetComponent<Bulb>());
            // The level's total score is a private field, so it is read through reflection. The
            // expected value is 190 + 20 + 10 = 220.
            Assert.Equal(19 * 10 + 20 + 10, (int)typeof(LevelMag).GetField("miTotalScoreInLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Level));
        }

        [Fact]
        public void LevelTwoAttachesItsMotions()
        {
            Round();
            CommonClass._LevelSelectedButton = 2;
            // Picking level 2 and calling SetLevel swaps the pattern in place; two frames let the
            // new pattern build.
            GUIHandler._instance.SetLevel();
            Step(2);
            var pattern = Level._CurPattern;
            foreach (var t in new[] { typeof(Rotate), typeof(PingPong), typeof(RotateAround), typeof(linerMove), typeof(MoveHalfAngle), typeof(Bug), typeof(positionSamePlace) })
                Assert.True(pattern.GetComponentsInChildren(t).Length == 1, t.Name);
            Assert.NotNull(Level._StaticPattern.Find("Wall"));
            var spinner = pattern.GetComponentInChildren<Rotate>().transform;
            var mover = pattern.GetComponentInChildren<linerMove>().transform;
            // The angle and x are captured before the half-second wait, so a change proves the
            // motions run every frame.
            var (angle, x) = (spinner.eulerAngles.z, mover.position.x);
            Wait(0.5f);
            Assert.NotEqual(angle, spinner.eulerAngles.z);
            Assert.NotEqual(x, mover.position.x);
        }

        [Fact]
        public void PaddleFollowsThePointer()
        {
            Round();
            Host.PointerDown(384, 100); Step();
            Host.PointerMove(494, 100); Step();
            // The paddle lands at x = 2 after the pointer moves right. The far move to pixel 1000
            // only reaches 4, so the paddle is held at x = 4 on that side.
            Assert.Equal(2f, Pad.transform.position.x, 2);
            Host.PointerMove(1000, 100); Step();
            Assert.Equal(4f, Pad.transform.position.x, 2);
            // Releasing the pointer leaves no drag open when the test ends.
            Host.PointerUp(1000, 100); Step();
        }

        [Fact]
        public void TapLaunchesTheBallWhichKeepsItsSpeedAndBounces()
        {
            Round();
            var ball = Balls.Single();
            Assert.True(ball.isAttachedToPaddle());
            GameHost.Tap(100, 100);
            Assert.True(ball.isAttachedToPaddle());
            Launch();
            var body = ball.GetComponent<Rigidbody>();
            Step();
            Assert.False(ball.isAttachedToPaddle());
            // Launch speed is 10 units per second, upward.
            Assert.Equal(10f, body.velocity.magnitude, 2);
            Assert.True(body.velocity.y > 0);
            Wait(1.2f);
            Assert.True(body.velocity.y < 0);
            // After 1.2 s the ball is moving down again at the same speed of 10, so the bounce
            // kept its magnitude.
            Assert.Equal(10f, body.velocity.magnitude, 2);
        }

        [Fact]
        public void HitsScoreCountCoinsAndBreakMultiHitBlocksOnTheLastHit()
        {
            Round();
            // Captured before the launch, because Blocks no longer lists this block once it is
            // deactivated or moved.
            var hard = Blocks.Single(b => b.name == "HardBlock");
            Launch();
            Assert.True(WaitUntil(() => Session.Record.LastScore == 1, 2));
            Assert.Equal(1, MPScoreManagement._TotalCoins);
            Assert.Equal("1", Level._ScoreMesh.text);
            Assert.True(WaitUntil(() => Session.Record.LastScore == 2, 3));
            // The level test shows this block starts with _Life 2, so after the second scored hit
            // it can still be standing.
            Assert.True(hard.gameObject.activeSelf);
            Assert.True(WaitUntil(() => !hard.gameObject.activeSelf, 4));
            // The broken block ends up under _StaticPattern rather than being destroyed.
            Assert.Same(Level._StaticPattern, hard.transform.parent);
            Assert.True(MPScoreManagement._TotalBrickBusted >= 2);
        }

        [Fact]
        public void BulbChangesOnEachBallHit()
        {
            Round();
            var bulb = Level._StaticPattern.Find("Bulb");
            var ball = Balls.Single();
            // The launch is bypassed: the ball is freed by hand and put at (0, 6) moving straight
            // up at 10.
            ball.GetComponent<Rigidbody>().isKinematic = false;
            ball._AttachedToPaddle = false;
            ball.transform.position = new Vector3(0f, 6f, 0f);
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0f, 10f, 0f);
            // The material name starts with "Bulb" only after a hit; the first hit gives "Bulb1".
            Assert.True(WaitUntil(() => bulb.GetComponent<Renderer>().material.name.StartsWith("Bulb"), 1));
            Assert.Equal("Bulb1", bulb.GetComponent<Renderer>().material.name);
        }
    
        /// <summary>
        /// Spawns the pickup at the paddle's own x, so the paddle catches it without moving.
        /// </summary>
        static void Drop(eCollectiblesState pickup) => Level.SetPowerUp(pickup, new Vector3(Pad.transform.position.x, -4f, 0f));
        /// <summary>
        /// The cast throws unless the current main screen is the failed-level one, so it is read
        /// only after checking for GUILevelFailed.
        /// </summary>
        static string FailText => ((LevelFailedMag)Main.mcurGUIItemsManager)._GameOverText.text;
        /// <summary>
        /// Null while no result has been recorded; a result of another type would make the cast
        /// throw.
        /// </summary>
        static string Reason => ((BrickBusterSessionResult)Session.Record.LastResult)?.GameEndReasonType.ToString();

        [Fact]
        public void PickupsCaughtByThePaddleApplyTheirPowerUpsForTheirTime()
        {
            Round();
            var ball = Balls.Single();
            Drop(eCollectiblesState.Collectibles_Ball_Slow);
            Assert.True(WaitUntil(() => Time.timeScale == 0.6f, 2));
            // Slow sets the time scale to 0.6 and halves the ball's _Speed from 10 to 5.
            Assert.Equal(5f, ball._Speed);
            Drop(eCollectiblesState.Collectibles_Ball_Heavy);
            Assert.True(WaitUntil(() => ball.GetHeavyBall(), 2));
            Wait(2f);
            Assert.Equal(0.75f, ball.transform.localScale.x, 2);
            Drop(eCollectiblesState.Collectibles_Paddle_Expand);
            Assert.True(WaitUntil(() => Pad.GetComponent<CapsuleCollider>().height == 3.45f, 2));
            Assert.Equal(3, MPScoreManagement._TotalNoOfPowerUpUsed);
            // The unscaled budget of 20 s holds even while time runs at 0.6. A Step follows
            // because _Speed reads 10 only one frame after the time scale is back to 1.
            Assert.True(WaitUntil(() => Time.timeScale == 1f, 20));
            Step();
            Assert.Equal(10f, ball._Speed);
            // The expanded collider height of 3.45 returns to 2.53 within 12 seconds, and the
            // heavy ball's 0.75 scale goes back to 0.5.
            Assert.True(WaitUntil(() => Pad.GetComponent<CapsuleCollider>().height == 2.53f, 12));
            Assert.Equal(0.5f, ball.transform.localScale.x, 3);
            Launch();
            Drop(eCollectiblesState.Collectibles_Ball_Multiple);
            // A multi-ball pickup, caught after the launch, leaves three balls in play.
            Assert.True(WaitUntil(() => Balls.Length == 3, 2));
            Drop(eCollectiblesState.Collectibles_Danger); // the session's "Freeze" power-up
            // The danger pickup counts as the fifth power-up used.
            Assert.True(WaitUntil(() => MPScoreManagement._TotalNoOfPowerUpUsed == 5, 2));
        }

        [Fact]
        public void HitsBlastAndPopUpTheirScore()
        {
            Round();
            Launch();
            Assert.True(WaitUntil(() => Session.Record.LastScore == 1, 2));
            // One more frame after the first point lets the "+1" pop-up and the blast appear.
            Step();
            Assert.Contains(Object.FindObjectsOfType<TextMesh>(), t => t.name == "ScorePopUp(Clone)" && t.text == "+1");
            Assert.Contains(Object.FindObjectsOfType<Blast>(), b => b.transform.position.x < 50f);
        }

        [Fact]
        public void EnemyFireHitsThePaddleAndShakesIt()
        {
            Round();
            // An enemy fire drop is built by hand: the fireBlast tag, a trigger collider,
            // parenting under the level, fire type 0 and speed 8, started at (0, -3).
            var fire = new GameObject("Fire") { tag = "fireBlast" };
            fire.AddComponent<BoxCollider>().isTrigger = true;
            fire.transform.SetParent(Level.transform);
            var drop = fire.AddComponent<FireDrop>();
            drop._FireType[0] = true;
            drop._Speed = 8f;
            drop.StartFire(new Vector3(0f, -3f, 0f));
            // Unity's overloaded == makes a destroyed object compare equal to null. This waits
            // until the fire has been used up.
            Assert.True(WaitUntil(() => fire == null, 1));
            var xs = Enumerable.Range(0, 20).Select(_ => { Step(); return Pad.transform.position.x; }).ToArray();
            // Twenty frames of paddle x must span more than 0.3, which shows the paddle shaking.
            Assert.True(xs.Max() - xs.Min() > 0.3f);
        }

        [Fact]
        public void ClearingTheLevelCountsItSavesTheNextAndGoesOn()
        {
            Round();
            // Every block is destroyed at once, with a delay of 0, to clear level 1.
            foreach (var b in Blocks) b.ImideteDestroyGameObject(0);
            Assert.True(WaitUntil(() => Object.FindObjectOfType<Chop>() != null, 2));
            var chop = Object.FindObjectOfType<Chop>();
            Step();
            // One frame after the Chop appears, it shows level "1" of "3".
            Assert.Equal(("1", "3"), (chop._LevelUpdate.text, chop._TotalLevelCount.text));
            Assert.True(WaitUntil(() => CommonClass._LevelSelectedButton == 2, 10));
            // Clearing a level saves the next one as unlocked under levelStatus2.
            Assert.Equal(1, PlayerPrefs.GetInt("levelStatus2"));
            Assert.Equal("CountDown 3", GameHandler.mInstance._SecondryScreen.mcurGUIItemsManager.name);
            Assert.NotNull(Level._CurPattern.GetComponentInChildren<Rotate>());
            Assert.True(WaitUntil(() => Handler._eGameStates == DALVORIXLevelHandler.eGameStates.Running, 4));
            // No result is submitted, since level 1 is not the last level.
            Assert.Empty(Session.Record.SubmittedResults);
        }

        [Fact]
        public void ClearingTheLastLevelSubmitsAllLevelsCompleted()
        {
            Round();
            // Level 3 is the last one (_Endlevel is 3).
            CommonClass._LevelSelectedButton = 3;
            GUIHandler._instance.SetLevel();
            Step();
            // The score is set to 130 before the clear. At 62 points a star, 130 / 62 gives 2
            // whole stars, as asserted below.
            Level.SetScore(130);
            foreach (var b in Blocks) b.ImideteDestroyGameObject(0);
            var pickups = Object.FindObjectOfType<CollectibleHandler>().transform;
            // More than five pickups under CollectibleHandler must become active within 3 s of the
            // clear.
            Assert.True(WaitUntil(() => pickups.Cast<Transform>().Count(p => p.gameObject.activeSelf) > 5, 3));
            Assert.True(WaitUntil(() => Session.Record.SubmittedResults.Count > 0, 10));
            Assert.Equal("ALL_LEVELS_COMPLETED", Reason);
            Assert.Equal("GUILevelCompletes", MainScreen);
            // A level's total of 50 gives a star per 62 points.
            Assert.Equal(2, PlayerPrefs.GetInt("StarCount3"));
            Wait(1);
            // A second later there is still one submission, so the end of the game is not sent
            // twice.
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void LosingTheLastBallCostsALifeAndWithNoneLeftTheLevelFails()
        {
            Round();
            // Each pass drops the only ball to y = -9, below play, and checks that a life is lost
            // (3 → 2 → 1 → 0). The record's "Lives" field tracks the same count, and a fresh ball
            // waits on the paddle.
            for (int life = 2; life >= 0; life--)
            {
                Balls.Single().transform.position = new Vector3(0f, -9f, 0f);
                Step(2);
                Assert.Equal(life, Pad.miLife);
                Assert.Equal(life, Session.Record.Fields["Lives"]);
                Assert.True(Balls.Single().isAttachedToPaddle());
            }
            // The fourth loss, with no life left, ends the game instead of serving a new ball.
            Balls.Single().transform.position = new Vector3(0f, -9f, 0f);
            Step(3);
            Assert.True(Pad._GameOver);
            Assert.Equal("GUILevelFailed", MainScreen);
            Wait(2);
            Assert.Single(Session.Record.SubmittedResults);
            Assert.Equal("OUT_OF_LIVES", Reason);
            Assert.Equal("NO MORE LIFE", FailText);
            // A failed level adds one to the saved ContinueCount.
            Assert.Equal(1, PlayerPrefs.GetInt("ContinueCount"));
        }

        [Fact]
        public void TheTimerCountsDownColoursAndFailsTheLevelAtZero()
        {
            Round();
            var timer = GameTimerHandler.mInstance;
            var text = timer._ScoreObject.GetComponent<TextMesh>();
            Wait(1);
            // One second into the 180-second clock, the record shows 177 to 179, and the text
            // reads 02:5x.
            Assert.InRange(Session.Record.Fields["Timer"], 177, 179);
            Assert.StartsWith("02:5", text.text);
            // Writing the remaining time directly skips the wait. Two frames let the colour
            // follow: 50 s left gives yellow and 15 s gives red.
            timer._TotalRemainningTime = 50;
            Step(2);
            Assert.Equal(Color.yellow, text.color);
            timer._TotalRemainningTime = 15;
            Step(2);
            Assert.Equal(Color.red, text.color);
            // With half a second left, one more second runs the clock out.
            timer._TotalRemainningTime = 0.5f;
            Wait(1);
            Assert.Equal("GUILevelFailed", MainScreen);
            Assert.Single(Session.Record.SubmittedResults);
            Assert.Equal("OUT_OF_TIME", Reason);
            Assert.Equal("TIME OVER", FailText);
        }

        [Fact]
        public void PauseButtonPausesAndResumeCountsBackIn()
        {
            Round();
            Assert.True(GameHost.Click("Pause"));
            Assert.Equal(("GUIPause", 0f, 1), (MainScreen, Time.timeScale, Session.Record.PauseCount));
            Assert.Equal(DALVORIXLevelHandler.eGameStates.Pause, Handler._eGameStates);
            var remaining = GameTimerHandler.mInstance._TotalRemainningTime;
            Wait(1);
            // While paused at time scale 0, the remaining time does not move.
            Assert.Equal(remaining, GameTimerHandler.mInstance._TotalRemainningTime);
            Assert.True(GameHost.Click("Resume"));
            // Resume goes through a countdown screen first, not straight back to play.
            Assert.Equal(("GUICountDown", 1), (MainScreen, Session.Record.ResumeCount));
            Assert.True(WaitUntil(() => MainScreen == "GUIGameplay", 4));
            Assert.Equal(1f, Time.timeScale);
            Step();
            // Escape pauses the same way as the button; the pause count reaches 2.
            GameHost.Key(KeyCode.Escape);
            Assert.Equal(("GUIPause", 2), (MainScreen, Session.Record.PauseCount));
            GameHost.Click("Resume");
            Assert.True(WaitUntil(() => MainScreen == "GUIGameplay", 4));
            Step();
            // The platform's pause also opens the pause screen and stops time.
            GameHost.Pause();
            Assert.Equal(("GUIPause", 0f), (MainScreen, Time.timeScale));
        }

        [Fact]
        public void ContinueIsPricedByLevelAndCountFirstEverForTenAtMostThree()
        {
            Round();
            // Loads the continue screen and gives it one frame to fill in its text before reading
            // it.
            string Offer()
            {
                Main.LoadScreen("GUIContinue");
                var text = ((GUIContinue)Main.mcurGUIItemsManager)._TextItem.GetComponent<GUIText>();
                Step();
                return text.text;
            }
            Assert.StartsWith("Oh on!!!", Offer());
            // With ContinueCount at 2 and level 3 chosen, the offer ends in a price of 300.
            PlayerPrefs.SetInt("ContinueCount", 2);
            CommonClass._LevelSelectedButton = 3;
            Assert.EndsWith(" 300", Offer());
            // At ContinueCount 4 no continue is offered.
            PlayerPrefs.SetInt("ContinueCount", 4);
            Assert.StartsWith("Oops!! You can't", Offer());
        }

        [Fact]
        public void ThePlatformsEndFailsTheLevelAndSubmits()
        {
            Round();
            // The platform's own end reason and message go through to the failed-level screen, the
            // game handler and the submitted result.
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament over");
            Step(2);
            Assert.Equal("GUILevelFailed", MainScreen);
            Assert.Equal("Tournament over", GameHandler.mInstance._GameOverText);
            Assert.Single(Session.Record.SubmittedResults);
            Assert.Equal("TOURNAMENT_ENDED", Reason);
            Assert.Equal("Tournament over", FailText);
        }
    
        [Fact]
        public void GameOverSummaryShowsTheScoreAndKeepsTheHighScore()
        {
            Round();
            // The stored best of 40 beats the current 30, so both values are shown and the
            // new-high-score badge stays hidden.
            PlayerPrefs.SetInt("levelScore1", 40);
            CommonClass._CurrentLevelScore = 30;
            Main.LoadScreen("GameOver");
            var over = (GameOverMag)Main.mcurGUIItemsManager;
            Step();
            Assert.Equal(("30", "40"), (over._Score.text, over._HighScore.text));
            Assert.False(over._NewHighScore.activeSelf);
            Assert.EndsWith("1", over._LevlNum.text);
        }

        // ---- the menu scene, reached back from the pause screen's level page (its main menu plays on by itself) ----
        static ScreenManager Menu()
        {
            Round();
            return BackToMenu();
        }

        /// <summary>
        /// Pause, then the pause screen's LevelPage, loads the menu scene (build index 1, as a
        /// later test checks). The Step lets that load finish. The ScreenManager returned is the
        /// menu scene's own, not GameHandler's _MainScreen.
        /// </summary>
        static ScreenManager BackToMenu()
        {
            GameHost.Click("Pause");
            GameHost.Click("LevelPage");
            Step();
            MenuHandler._instance.SetPage(1, 0);
            return Object.FindObjectOfType<ScreenManager>();
        }

        /// <summary>
        /// Gives a newly loaded screen two frames before it is read or clicked.
        /// </summary>
        static void Show(ScreenManager screens, string name) { screens.LoadScreen(name); Step(2); }

        [Fact]
        public void UnlockingTwentyOrFortyLevelsCosts4500Or9000CandiesOrOpensTheStore()
        {
            var screens = Menu();
            Assert.Equal("GuiLevelSelection", screens.mcurGUIItemsManager.name);
            // 4499 is one short of the 4500 price, so the unlock button opens the store instead of
            // asking.
            CurrencyHandler.Instance.AddCurrency(4499);
            GameHost.Click("UnlockLevel20");
            Step();
            Assert.Equal("GuiStore", screens.mcurGUIItemsManager.name);
            Assert.Equal(new[] { "$0.99", "$1.99", "$2.99", "$3.99", "$4.99", "$9.99" }, ((GuiStore)screens.mcurGUIItemsManager)._MoneyValuse.Select(m => m.text));
            CurrencyHandler.Instance.AddCurrency(1);
            Show(screens, "GuiLevelSelection");
            GameHost.Click("UnlockLevel20");
            Step();
            Assert.Equal("GuiAreusure", screens.mcurGUIItemsManager.name);
            GameHost.Click("Yes");
            // The balance falls from exactly 4500 to 0, so unlocking twenty levels costs 4500. It
            // opens level 20 but not 21.
            Assert.Equal((0, 1, 1, 0), (CurrencyHandler.Instance.Currency, PlayerPrefs.GetInt("unlock20Levels"), PlayerPrefs.GetInt("levelStatus20"), PlayerPrefs.GetInt("levelStatus21")));
            Assert.Equal("GuiLevelSelection", screens.mcurGUIItemsManager.name);
            CurrencyHandler.Instance.AddCurrency(9000);
            Step(2);
            GameHost.Click("UnlockLevel40");
            Step();
            GameHost.Click("Yes");
            // Likewise 9000 spent down to 0 for forty levels.
            Assert.Equal((0, 1, 1), (CurrencyHandler.Instance.Currency, PlayerPrefs.GetInt("unlock40Levels"), PlayerPrefs.GetInt("levelStatus40")));
        }

        [Fact]
        public void TheHourlyGiftIsCollectedPaidAndSpedUpForTenCoinsAMinute()
        {
            var screens = Menu();
            var timerText = Object.FindObjectOfType<BonusTimer>()._TextMesh;
            Assert.Equal("COLLECT", timerText.text);
            GameHost.Tap(384, 512);
            Step();
            Assert.Equal("GuiGift", screens.mcurGUIItemsManager.name);
            Step();
            GameHost.Click("Play");
            int paid = CurrencyHandler.Instance.Currency;
            // The gift pays one of 50, 100, 150 or 200 coins, starting from an empty balance.
            Assert.Contains(paid, new[] { 50, 100, 150, 200 });
            Assert.True(WaitUntil(() => Handler._eGameStates == DALVORIXLevelHandler.eGameStates.Running, 6));
            Step(2);
            screens = BackToMenu();
            timerText = Object.FindObjectOfType<BonusTimer>()._TextMesh;
            Wait(1.1f);
            // Right after collecting, the hourly timer reads 59 minutes and some seconds.
            Assert.Matches("^59 : 5[0-9]$", timerText.text);
            GameHost.Tap(384, 512);
            Step(2);
            Assert.Equal("GUIDeliverySpeedUp", screens.mcurGUIItemsManager.name);
            var offer = ((GUISpeedUpDelivery)screens.mcurGUIItemsManager)._TextItem.GetComponent<GUIText>();
            // 59 whole minutes at 10 coins a minute gives 590.
            Assert.EndsWith("now for 590 coins", offer.text);
            // Tops the balance up to exactly 590, whatever the gift paid, so paying leaves 0.
            CurrencyHandler.Instance.AddCurrency(590 - CurrencyHandler.Instance.Currency);
            GameHost.Click("OkButton");
            Assert.Equal(0, CurrencyHandler.Instance.Currency);
            Assert.Equal("COLLECT", timerText.text);
        }

        [Fact]
        public void FreeCoinsLikePaysFiveHundredOnce()
        {
            var screens = Menu();
            Show(screens, "GuiFreeCoins");
            GameHost.Click("like");
            Assert.Equal(500, CurrencyHandler.Instance.Currency);
            Assert.Equal(1, PlayerPrefs.GetInt("firstlike"));
            Show(screens, "GuiFreeCoins");
            GameHost.Click("like");
            // A second like pays nothing more, since the firstlike flag is already set.
            Assert.Equal(500, CurrencyHandler.Instance.Currency);
        }
    
        [Fact]
        public void UnlockingOneLevelCosts650UpToLevelTwentyAnd1000Above()
        {
            var screens = Menu();
            CommonClass._LevelSelectedButton = 21;
            Show(screens, "GUIUnlockPerLevel");
            var text = ((GUIUnlockPerticularLevel)screens.mcurGUIItemsManager)._TextItem.GetComponent<GUIText>();
            Assert.Equal("Unlock level 21\nnow for\n1000 coins", text.text);
            CurrencyHandler.Instance.AddCurrency(999);
            GameHost.Click("OkButton");
            // 999 is one short of 1000, so the purchase is refused and the coins are kept.
            Assert.StartsWith("You don't have", text.text);
            CommonClass._LevelSelectedButton = 20;
            Show(screens, "GUIUnlockPerLevel");
            GameHost.Click("OkButton");
            // Level 20 is in the cheaper range: 999 − 650 = 349.
            Assert.Equal(349, CurrencyHandler.Instance.Currency);
            Assert.Equal("GuiLevelSelection", screens.mcurGUIItemsManager.name);
        }

        [Fact]
        public void TutorialStepsOnAndSkipMarksItDone()
        {
            var screens = Menu();
            // Clearing the Tutorial flag lets the tutorial screen open again.
            PlayerPrefs.SetInt("Tutorial", 0);
            Show(screens, "GUITutorial1");
            var text = ((GUITutorial1)screens.mcurGUIItemsManager)._TextItem.GetComponent<GUIText>();
            Assert.StartsWith("Hi There", text.text);
            GameHost.Click("NextButton");
            Assert.StartsWith("You look like", text.text);
            GameHost.Click("SkipButton");
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
            Assert.Equal("GuiMainMenu", screens.mcurGUIItemsManager.name);
            PlayerPrefs.SetInt("Tutorial", 0);
            Show(screens, "GUITutorial1");
            // Escape also marks the tutorial as done.
            GameHost.Key(KeyCode.Escape);
            Assert.Equal(1, PlayerPrefs.GetInt("Tutorial"));
        }

        [Fact]
        public void SessionPowerUpsWaitTillTheBlocksThinOutAlsoAfterTheMenu()
        {
            Round();
            BackToMenu();
            Step(2);
            GameHost.Click("Home");
            Assert.True(WaitUntil(() => Handler._eGameStates == DALVORIXLevelHandler.eGameStates.Running, 6));
            var table = PowerUpHandler.mInstance._PowerUP;
            // The thresholds are unchanged after the round trip through the menu.
            Assert.Equal(new[] { 15, 10, 5, 0 }, table[0]._PowerUpPercentage);
            Launch();
            Wait(3);
            // At least 20 of the 21 blocks are left, so none of the thresholds (15, 10, 5 blocks)
            // is reached, and level one still lists all three power-ups.
            Assert.True(Blocks.Length >= 20);
            Assert.Equal(3, table[0]._PowerUpDetails.Count);
            CommonClass._LevelSelectedButton = 3;
            GUIHandler._instance.SetLevel();
            Step();
            Assert.Equal(2, table[2]._PowerUpDetails.Count);
        }

        [Fact]
        public void PausesLevelPageReturnsToTheMenusLevelSelectionAndHomePlaysOnFromThere()
        {
            Round();
            GameHost.Click("Pause");
            Assert.True(GameHost.Click("LevelPage"));
            Step();
            Assert.Equal(("MainMenu", 1), (SceneManager.GetActiveScene().name, SceneManager.GetActiveScene().buildIndex));
            var screens = Object.FindObjectOfType<ScreenManager>();
            Assert.Equal("GuiLevelSelection", screens.mcurGUIItemsManager.name);
            // The menu resets the open-screen index and restores time scale 1 after the pause had
            // set it to 0.
            Assert.Equal((0, 1f), (CommonClass._OpenGUIScreenMagInt, Time.timeScale));
            Step(2);
            Assert.True(GameHost.Click("Home"));
            Assert.True(WaitUntil(() => SceneManager.GetActiveScene().name == "GamePlay", 1));
            Assert.True(WaitUntil(() => Handler._eGameStates == DALVORIXLevelHandler.eGameStates.Running, 5));
            // Home from the menu plays level 1.
            Assert.Equal(1, CommonClass._LevelSelectedButton);
        }

        [Fact]
        public void TheLevelsLeaderboardRowsAndStarsComeFromTheSocialReply()
        {
            var screens = Menu();
            var social = OnlineSocialHandler.Instance;
            // The friends list as the social service gives it: players of the game are "installed".
            const string friends = "{\"friends\":{\"data\":[" +
                "{\"id\":\"a\",\"first_name\":\"Ann\",\"installed\":true,\"picture\":{\"data\":{\"url\":\"u\"}}}," +
                "{\"id\":\"b\",\"first_name\":\"Bob\",\"installed\":true,\"picture\":{\"data\":{\"url\":\"u\"}}}," +
                "{\"id\":\"c\",\"first_name\":\"Cy\",\"picture\":{\"data\":{\"url\":\"u\"}}}]}}";
            // Feeds the friends JSON to a private method through reflection. Ann and Bob are
            // marked installed; Cy is not.
            typeof(OnlineSocialHandler).GetMethod("SetFriendsCategorization", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(social, new object[] { friends });
            Assert.Equal(("Cy", 2), (social.GetNonAppFriendsData().Single()._UserName, social.GetAppFriendsData().Count));
            social.Current_User_Data._UserId = "me";
            social.Current_User_Data._UserName = "Me";
            screens.LoadScreen("GuiCurrentRank");
            var rank = (LSAfter)screens.mcurGUIItemsManager;
            var stars = rank._PlayerData.Select(r => new[] { r._Star1, r._Star2, r._Star3 }.Select(st =>
            {
                // With zero duration, each star's entry animation finishes at once. A Shown
                // component on the star records when it does.
                st.GetComponent<MenuItemEntryAnim>()._Duration = 0;
                return st.gameObject.AddComponent<Shown>();
            }).ToArray()).ToArray();
            // The scores come back in the frame the screen starts; "x" is no friend.
            string[] names = null, scores = null;
            // Run on MenuHandler, the reply waits one frame, so the sorted scores arrive after the
            // screen has started.
            MenuHandler._instance.StartCoroutine(Reply());
            System.Collections.IEnumerator Reply()
            {
                yield return null;
                social.SetSortedListofAppFriends(new[] { ("me", 900), ("a", 600), ("x", 400), ("b", 300) }.Select(x => new ScoreData { _ScoreUserId = x.Item1, _Score = x.Item2 }).ToList());
                names = rank._PlayerData.Select(r => r._TextName.GetComponent<GUIText>().text).ToArray();
                scores = rank._PlayerData.Select(r => r._TextScore.GetComponent<GUIText>().text).ToArray();
            }
            Step();
            Assert.Same(rank, screens.mcurGUIItemsManager);
            // "x" is not a friend and gets no row, but it still takes rank 3, so Bob is listed as
            // 4. Unused rows are empty.
            Assert.Equal(new[] { "1. Me", "2. Ann", "4. Bob", "", "", "" }, names);
            Assert.Equal(new[] { "900", "600", "300" }, scores.Take(3));
            // A level's total of 220 gives a star per 275 points, three at most.
            Assert.Equal(new[] { 3, 2, 1, 0 }, stars.Take(4).Select(r => r.Count(st => st.Done)));
            Assert.All(rank._NoRank, n => Assert.False(n.activeSelf));
        }

        /// <summary>
        /// Done turns true once OnEntryAnimationDone reaches the star's object; the leaderboard
        /// test counts these per row.
        /// </summary>
        class Shown : MonoBehaviour { public bool Done; void OnEntryAnimationDone() => Done = true; }

        [Fact]
        public void SleighsCrossWithTheirDeerBobbingAndLeave()
        {
            Round();
            var sleigh = Object.FindObjectOfType<SantaRainDeer>();
            // The gameplay sleigh starts 5 to 10 units to one side of x = 0, and is inactive
            // within 25 s.
            Assert.InRange(System.Math.Abs(sleigh.transform.position.x), 5f, 10f);
            Assert.True(WaitUntil(() => !sleigh.gameObject.activeSelf, 25));
            BackToMenu();
            var menuSleigh = Object.FindObjectOfType<SantaRainDeerMenu>();
            Assert.Same(Camera.main.transform, menuSleigh.transform.parent);
            // The menu sleigh hangs from the camera, 5 units to one side of it.
            Assert.Equal(5f, System.Math.Abs(menuSleigh.transform.position.x - Camera.main.transform.position.x), 1);
            var deer = menuSleigh._Deer.Select(d => d.transform.localPosition.y).ToArray();
            Wait(3);
            // The product of the two deer's height changes is negative only when one moved up and
            // the other down.
            Assert.True((menuSleigh._Deer[0].transform.localPosition.y - deer[0]) * (menuSleigh._Deer[1].transform.localPosition.y - deer[1]) < 0);
            Wait(4);
            // After 4 more seconds the menu sleigh has been destroyed, so it compares equal to
            // null.
            Assert.True(menuSleigh == null);
        }

        [Fact]
        public void TappingAllTwentyTitleLettersGivesTheAchievement()
        {
            Menu();
            for (int i = 0; i < 20; i++)
            {
                Assert.False(PlayerPrefs.HasKey("Ach7"));
                // Letter i sits at 384 + (−4.75 + 0.5i) × 64 pixels across and 512 + 384 up. For
                // example, i = 0 gives x = 80 and i = 19 gives x = 688. The achievement key must
                // stay unset until the last letter is tapped.
                GameHost.Tap(384 + (-4.75f + 0.5f * i) * 64f, 512 + 6f * 64f);
            }
            Assert.Equal(1, PlayerPrefs.GetInt("TT20"));
            Assert.Equal(1, PlayerPrefs.GetInt("Ach7"));
        }

        [Fact]
        public void EachLoadingScreenShowsTheNextTip()
        {
            Round();
            // The first round's loading does not write the tip counter.
            Assert.False(PlayerPrefs.HasKey("instructionCount"));
            var tips = GUIHandler._instance._LoadgScreen.GetComponent<loading>()._Instructions;
            BackToMenu();
            Assert.Equal(1, PlayerPrefs.GetInt("instructionCount"));
            // After one return to the menu the counter is 1, and only the second of the three tips
            // shows.
            Assert.Equal(new[] { false, true, false }, tips.Select(t => t.activeSelf));
        }
    }
}
