// Brick breaker (clusters BP and BS): the game loaded through the Player's set-up, from the menu scene to the gameplay scene.
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Games.Tests
{
    public class BrickBreakerTests : EngineTest
    {
        static LevelMag Level => Object.FindObjectOfType<LevelMag>();
        static Paddle Pad => Paddle.instance;
        static Ball[] Balls => Object.FindObjectsOfType<Ball>();
        static ScreenManager Main => GameHandler.mInstance._MainScreen;
        static string MainScreen => Main.mcurGUIItemsManager?.name;
        static DALVORIXLevelHandler Handler => DALVORIXLevelHandler.mInstance;
        static Block[] Blocks => Level._CurPattern.GetComponentsInChildren<Block>();

        // The menu hands over to the gameplay scene; the round runs once its 3-2-1 is over.
        static void Round() { GameHost.Start("brickbreaker"); Wait(4.5f); }
        static void Launch() => GameHost.Tap(384, 900);
        static bool WaitUntil(System.Func<bool> done, float seconds)
        {
            for (float t = 0; t < seconds && !done(); t += Time.unscaledDeltaTime) Step();
            return done();
        }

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
            Assert.Equal((1, 3, 3, 180), (Handler._StartLevel, Handler._Endlevel, Handler._TotalLife, Handler._TotalGamePlayTime));
            Assert.Equal(3, Pad.miLife);
            Assert.Equal(3, Session.Record.Fields["Lives"]);
            var level1 = PowerUpHandler.mInstance._PowerUP[0];
            Assert.Equal(new[] { ePowerUpType.MultiBall, ePowerUpType.BigBall, ePowerUpType.IncreaseWedge }, level1._PowerUpDetails.Select(d => d._ePowerUpType));
            Assert.Equal(new[] { 75, 50, 25, 0 }, level1._PowerUpPercentage);
        }

        [Fact]
        public void LevelOneIsBuiltFromItsXml()
        {
            Round();
            Assert.Equal(21, Level._CurPattern.childCount);
            Assert.Equal(2, Blocks.Single(b => b.name == "HardBlock")._Life);
            Assert.Equal(eCollectiblesState.Collectibles_Candy, Blocks.First()._powerUpId);
            Assert.Equal(eCollectiblesState.Collectibles_null, Blocks[1]._powerUpId);
            Assert.Equal(new Vector3(-4.5f, 5f, 0f), Blocks.First().transform.position);
            Assert.NotNull(Level._StaticPattern.Find("Bulb").GetComponent<Bulb>());
            Assert.Equal(19 * 10 + 20 + 10, (int)typeof(LevelMag).GetField("miTotalScoreInLevel", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Level));
        }

        [Fact]
        public void LevelTwoAttachesItsMotions()
        {
            Round();
            CommonClass._LevelSelectedButton = 2;
            GUIHandler._instance.SetLevel();
            Step(2);
            var pattern = Level._CurPattern;
            foreach (var t in new[] { typeof(Rotate), typeof(PingPong), typeof(RotateAround), typeof(linerMove), typeof(MoveHalfAngle), typeof(Bug), typeof(positionSamePlace) })
                Assert.True(pattern.GetComponentsInChildren(t).Length == 1, t.Name);
            Assert.NotNull(Level._StaticPattern.Find("Wall"));
            var spinner = pattern.GetComponentInChildren<Rotate>().transform;
            var mover = pattern.GetComponentInChildren<linerMove>().transform;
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
            Assert.Equal(2f, Pad.transform.position.x, 2);
            Host.PointerMove(1000, 100); Step();
            Assert.Equal(4f, Pad.transform.position.x, 2);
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
            Assert.Equal(10f, body.velocity.magnitude, 2);
            Assert.True(body.velocity.y > 0);
            Wait(1.2f);
            Assert.True(body.velocity.y < 0);
            Assert.Equal(10f, body.velocity.magnitude, 2);
        }

        [Fact]
        public void HitsScoreCountCoinsAndBreakMultiHitBlocksOnTheLastHit()
        {
            Round();
            var hard = Blocks.Single(b => b.name == "HardBlock");
            Launch();
            Assert.True(WaitUntil(() => Session.Record.LastScore == 1, 2));
            Assert.Equal(1, MPScoreManagement._TotalCoins);
            Assert.Equal("1", Level._ScoreMesh.text);
            Assert.True(WaitUntil(() => Session.Record.LastScore == 2, 3));
            Assert.True(hard.gameObject.activeSelf);
            Assert.True(WaitUntil(() => !hard.gameObject.activeSelf, 4));
            Assert.Same(Level._StaticPattern, hard.transform.parent);
            Assert.True(MPScoreManagement._TotalBrickBusted >= 2);
        }

        [Fact]
        public void BulbChangesOnEachBallHit()
        {
            Round();
            var bulb = Level._StaticPattern.Find("Bulb");
            var ball = Balls.Single();
            ball.GetComponent<Rigidbody>().isKinematic = false;
            ball._AttachedToPaddle = false;
            ball.transform.position = new Vector3(0f, 6f, 0f);
            ball.GetComponent<Rigidbody>().velocity = new Vector3(0f, 10f, 0f);
            Assert.True(WaitUntil(() => bulb.GetComponent<Renderer>().material.name.StartsWith("Bulb"), 1));
            Assert.Equal("Bulb1", bulb.GetComponent<Renderer>().material.name);
        }
    }
}
