// Tests of the endless road runner, loaded through the Player's set-up. RoadController.Start stops at
// initRoads' integrity check (Application.genuine is false in the stand-in); every test of the jobs behind it goes on
// from behind the check the way Start would (the tunnel pool and the first theme's pools), and says so by calling
// BehindIntegrityCheck.
using System;
using System.Linq;
using System.Reflection;
using Player;
using UnityEngine;
using Xunit;

namespace Games.Tests
{
    public class RunnerTests : EngineTest
    {
        static readonly BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        RoadController road => RoadController.GetInstance();
        GameController game => GameController.GetInstance();
        PlayerController player => GameController.GetInstance().playerController;

        static object Call(object target, string method, params object[] args) => target.GetType().GetMethod(method, Any).Invoke(target, args);

        static readonly Type[] GameTypes = { typeof(GameController), typeof(PlayerController), typeof(RoadController), typeof(CoinController), typeof(CoinsController),
            typeof(PowerupsController), typeof(InputController), typeof(RoadTutorialController), typeof(PlayerData), typeof(GlobalSettings), typeof(UIHandler) };

        // What RoadController.Start does after initRoads' check.
        void BehindIntegrityCheck()
        {
            Call(road, "initTunnels");
            road.roadThemes[road.roadThemesIndex].createPools(false);
        }

        // Loads the game (the tutorial off unless asked), goes on behind the check and waits for the countdown to start the run.
        void StartRun(bool tutorial = false)
        {
            ResetStatics(GameTypes);
            GameHost.Start("runner");
            UIHandler.Instance.tutorialEnabled = road.tutorialEnabled = tutorial;
            BehindIntegrityCheck();
            WaitUntil(() => game.currentGameState == GameController.gameState.playing, 8f);
        }

        static void WaitUntil(Func<bool> condition, float seconds)
        {
            float end = Time.unscaledTime + seconds;
            while (!condition() && Time.unscaledTime < end) Step();
            Assert.True(condition(), "condition not reached in " + seconds + " s");
        }

        // Swipes by dragging the pointer a fifth of the screen from its centre.
        static void Swipe(float dx, float dy)
        {
            Host.PointerDown(540, 960); Step();
            Host.PointerMove(540 + dx, 960 + dy); Step();
            Host.PointerUp(540 + dx, 960 + dy); Step();
        }

        // A cell placed right after the opening straight (cells 1..10), which the player reaches some 7 s into the run.
        RoadCell Ahead(RoadCell.cellType type, RoadCell.cellDirection dir)
        {
            road.createCell(type, dir);
            Assert.Equal(type, road.lastCreatedCell.type);
            return road.lastCreatedCell;
        }

        [Fact]
        public void Start_ShowsCountdownAndStopsAtIntegrityCheck()
        {
            ResetStatics(GameTypes);
            GameHost.Start("runner");
            Wait(6f);
            Assert.Contains(Logs, l => l.StartsWith("Exception") && l.Contains("NullReferenceException"));
            Assert.False(RoadController.GetInstance().initialized);
            Assert.Contains(Logs, l => l == "tap start");
            Assert.Contains(Logs, l => l.Contains("CreateCell FAIL"));
        }

        [Fact]
        public void RoadCells_PositionRotationDirectionAlongCellsAndTurns()
        {
            StartRun();
            road.numITileConvertChance = 0f;
            // Past the cells the road forces plain or introduces a new type on (13 to 15 since the reset).
            for (int i = 0; i < 4; i++) road.createCell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
            var straight = road.lastCreatedCell;
            Assert.Equal(new Vector3(0, 0, 84), straight.position);
            Assert.Equal(new Vector3(0, 0, 81), straight.getCellProgressPosition(0f, RoadCell.cellDirection.north, RoadCell.cellDirection.north));
            var corner = Ahead(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north_east);
            Assert.Equal(new Vector3(0, 0, 90), corner.position);
            Assert.Same(corner, straight.getNext(RoadCell.cellDirection.north));
            Assert.Same(straight, corner.neighbourS);
            Assert.True(corner.isValidTurnDirection(RoadCell.cellDirection.east));
            Assert.False(corner.isValidTurnDirection(RoadCell.cellDirection.north));
            Assert.Equal(RoadCell.cellDirection.north, corner.getCellProgressDirection(0.25f, RoadCell.cellDirection.north, RoadCell.cellDirection.east));
            Assert.Equal(RoadCell.cellDirection.east, corner.getCellProgressDirection(0.75f, RoadCell.cellDirection.north, RoadCell.cellDirection.north));
            Assert.Equal(new Vector3(0, 0, 88.5f), corner.getCellProgressPosition(0.25f, RoadCell.cellDirection.north, RoadCell.cellDirection.east));
            Assert.Equal(new Vector3(3, 0, 90), corner.getCellProgressPosition(1f, RoadCell.cellDirection.east, RoadCell.cellDirection.east));
            // Without the turn the runner goes on straight into the wall.
            Assert.Equal(new Vector3(0, 0, 93), corner.getCellProgressPosition(1f, RoadCell.cellDirection.north, RoadCell.cellDirection.north));
            Assert.True(Vector3.Angle(Vector3.right, corner.getCellProgressRotation(0.75f, RoadCell.cellDirection.east, RoadCell.cellDirection.east) * Vector3.forward) < 0.01f);
            Assert.Equal(0f, corner.mesh.transform.rotation.eulerAngles.y, 2);
            Assert.Equal(90f, RoadCell.GetMeshOrientation(RoadCell.cellDirection.north_west, RoadCell.cellType.L_Tile, RoadTheme.roadThemeSubSet.A).eulerAngles.y, 2);

            var next = Ahead(RoadCell.cellType.I_Tile, RoadCell.cellDirection.east);
            Assert.Equal(new Vector3(6, 0, 90), next.position);
            Assert.Same(next, corner.getNext(RoadCell.cellDirection.east));
            Assert.True(next.isNeighbourOf(corner) && !next.isNeighbourOf(straight));

            // A T junction builds both arms at once; choosing one moves the road's end to it and marks the other visited.
            var junction = Ahead(RoadCell.cellType.T_Tile, RoadCell.cellDirection.east_T);
            Assert.Equal(new Vector3(12, 0, 90), junction.position);
            Assert.True(road.hasTCell);
            Assert.Equal(new Vector3(12, 0, 96), junction.neighbourN.position);
            Assert.Equal(new Vector3(12, 0, 84), junction.neighbourS.position);
            Assert.True(junction.isValidTurnDirection(RoadCell.cellDirection.north) && junction.isValidTurnDirection(RoadCell.cellDirection.south));
            Assert.False(junction.isValidTurnDirection(RoadCell.cellDirection.east));
            Assert.Equal(new Vector3(12, 0, 93), junction.getCellProgressPosition(1f, RoadCell.cellDirection.north, RoadCell.cellDirection.north));
            road.markBranchVisited(junction, RoadCell.cellDirection.north);
            Assert.False(road.hasTCell);
            Assert.Equal(new Vector3(12, 0, 120), road.lastCreatedCell.position);
            Assert.True(junction.neighbourS.visited && junction.neighbourS.neighbourS.visited);
            Assert.False(junction.neighbourN.visited);
        }

        [Fact]
        public void Player_RunsAlongCellsAndTurnsOnASwipeHeldForTheCorner()
        {
            StartRun();
            var corner = Ahead(RoadCell.cellType.L_Tile, RoadCell.cellDirection.north_east);
            WaitUntil(() => player.currentCell == corner.neighbourS && player.cellProgress > 0.3f, 10f);
            Assert.Equal(100 + (int)(player.cellProgress * 10), player.distanceTravelled);
            Assert.Equal(0f, player.transform.position.x, 3);
            Assert.Equal(0.8f, player.transform.position.y, 3);
            Swipe(216, 0);
            // The straight cannot take the turn; the corner after it can, so the turn waits for it.
            Assert.Equal(RoadCell.cellDirection.north, player.pendingDirection);
            WaitUntil(() => player.currentCell == corner, 2f);
            Assert.Equal(RoadCell.cellDirection.east, player.pendingDirection);
            WaitUntil(() => player.currentCell == corner.neighbourE, 2f);
            Assert.Equal(RoadCell.cellDirection.east, player.currentDirection);
            Assert.Equal(PlayerController.playerAction.running, player.currentAction);
            Assert.True(player.transform.position.x > 3f && Mathf.Abs(player.transform.position.z - 66f) < 0.01f);
        }

        [Fact]
        public void Player_JumpsAndDucksObstaclesAndTiltStrafes()
        {
            StartRun();
            var jump = Ahead(RoadCell.cellType.I_Tile_Jump, RoadCell.cellDirection.north);
            for (int i = 0; i < 3; i++) road.createCell(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
            var duck = Ahead(RoadCell.cellType.I_Tile_Duck, RoadCell.cellDirection.north);
            WaitUntil(() => player.currentCell == jump.neighbourS && player.cellProgress > 0.85f, 10f);
            Swipe(0, 300);
            Assert.Equal(PlayerController.playerAction.jumping, player.currentAction);
            WaitUntil(() => player.currentCell == jump && player.cellProgress > 0.5f, 1f);
            Assert.True(player.transform.position.y > 1.5f);
            WaitUntil(() => player.currentCell == duck && player.cellProgress > 0.3f, 5f);
            Assert.Equal(PlayerController.playerAction.running, player.currentAction);
            Swipe(0, -300);
            Assert.Equal(PlayerController.playerAction.sliding, player.currentAction);
            WaitUntil(() => player.currentCell == duck.neighbourN, 2f);
            Assert.NotEqual(PlayerController.playerAction.dying, player.currentAction);
            // Tilting the device moves the runner across the road, up to 0.4 either side.
            Host.SetAcceleration(new Vector3(0.15f, 0f, 0f));
            Wait(1.5f);
            Assert.Equal(0.4f, player.tilt, 2);
            Assert.Equal(player.currentCell.getCellProgressPosition(player.cellProgress, player.currentDirection, player.pendingDirection).x + player.tilt, player.transform.position.x, 3);
        }

        [Theory]
        [InlineData(RoadCell.cellType.L_Tile, 0f, PlayerController.playerCollisionResult.noTurn)]
        [InlineData(RoadCell.cellType.I_Tile_Jump, 0f, PlayerController.playerCollisionResult.noJumpObstacle)]
        [InlineData(RoadCell.cellType.I_Tile_Duck, 0f, PlayerController.playerCollisionResult.noDuck)]
        [InlineData(RoadCell.cellType.I_Tile_Broken, 0f, PlayerController.playerCollisionResult.noJumpGap)]
        [InlineData(RoadCell.cellType.I_Tile_Half_R, 0.075f, PlayerController.playerCollisionResult.noJumpGap)]
        public void Player_MissedTurnObstacleOrGapKills(RoadCell.cellType type, float tilt, PlayerController.playerCollisionResult reason)
        {
            StartRun();
            var cell = Ahead(type, type == RoadCell.cellType.L_Tile ? RoadCell.cellDirection.north_east : RoadCell.cellDirection.north);
            Host.SetAcceleration(new Vector3(tilt, 0f, 0f));
            WaitUntil(() => player.currentAction == PlayerController.playerAction.dying, 10f);
            Assert.Same(cell, player.currentCell);
            Assert.Equal(reason, player.deathReason);
        }

        [Fact]
        public void Player_StumblesAtTheEdgeOfAGap()
        {
            StartRun();
            GlobalSettings.GetInstance().noChaserDeaths = true;
            var cell = Ahead(RoadCell.cellType.I_Tile_Half_L, RoadCell.cellDirection.north);
            Host.SetAcceleration(new Vector3(-0.15f, 0f, 0f));
            WaitUntil(() => player.currentCell == cell.neighbourN, 10f);
            Assert.Equal(1, game.numStumbles);
            Assert.True(cell.cellCollider.hasStumbled1);
            Assert.Equal(PlayerController.playerAction.running, player.currentAction);
        }

        [Fact]
        public void Coins_ShowTheValueForTheDistanceAndLevel()
        {
            StartRun();
            var cell = Ahead(RoadCell.cellType.I_Tile_Jump, RoadCell.cellDirection.north);
            var coins = CoinsController.GetInstance();
            GameController.PowerupCoinsValue = 4;
            player.GetType().GetField("_cellsTraversed", Any).SetValue(player, 250);
            while (cell.coinObject == null) coins.attachCoinsToCell(cell);
            var set = cell.coinObject.transform;
            Assert.Equal(cell.mesh.transform.position, set.position);
            Assert.Equal(set.position, set.Find("THREE").position);
            Assert.Equal(set.position.y - 100, set.Find("ONE").position.y, 3);
            Assert.Equal(set.position.y - 100, set.Find("TWO").position.y, 3);
            GameController.PowerupCoinsValue = 1;
            player.GetType().GetField("_cellsTraversed", Any).SetValue(player, 120);
            coins.releaseCoins(cell);
            cell.coinObject = null;
            while (cell.coinObject == null) coins.attachCoinsToCell(cell);
            Assert.Equal(cell.coinObject.transform.position, cell.coinObject.transform.Find("ONE").position);
        }

        [Fact]
        public void Coins_CollectedWithPitchStreakAndMagnet_ReleasedWithTheirCell()
        {
            StartRun();
            var first = Ahead(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
            var second = Ahead(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
            var coins = CoinsController.GetInstance();
            while (first.coinObject == null) coins.attachCoinsToCell(first);
            while (second.coinObject == null) coins.attachCoinsToCell(second);
            var firstSet = first.coinObject;
            // Steer onto the first set's line (it may sit 0.35 to a side).
            Host.SetAcceleration(new Vector3(firstSet.transform.position.x / 0.4f * 0.15f, 0f, 0f));
            WaitUntil(() => player.currentCell == second, 10f);
            Assert.Equal(3, game.currentCoins);
            Assert.Equal(3, Session.Record.Fields["Coins"]);
            Assert.Equal(1.15f, coins.GetComponent<AudioSource>().pitch, 3);
            // With the magnet the second set comes to the runner from across the road.
            Host.SetAcceleration(new Vector3(second.coinObject.transform.position.x > 0 ? -0.15f : 0.15f, 0f, 0f));
            PowerupsController.GetInstance().powerupCollected(PowerupsController.PowerupType.Magnet, Vector3.zero, 0f);
            Assert.True(player.magnetActive);
            WaitUntil(() => game.currentCoins >= 6, 2f);
            Assert.True(coins.GetComponent<AudioSource>().pitch >= 1.3f - 1e-4f);
            WaitUntil(() => !first.inUse, 3f);
            Assert.False(coins.coinTiles_I.items.Find(i => i.prefabInstance == firstSet).inUse);
            Assert.Equal(1000f, firstSet.transform.position.y);
        }

        [Fact]
        public void Bombs_KillTheRunner()
        {
            StartRun();
            var cell = Ahead(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
            BombsController.GetInstance().fetchTile(RoadCell.cellType.I_Tile).prefabInstance.transform.position = cell.mesh.transform.position;
            WaitUntil(() => player.currentAction == PlayerController.playerAction.dying, 10f);
            Assert.Same(cell, player.currentCell);
            Assert.Equal(PlayerController.playerCollisionResult.hitBomb, player.deathReason);
        }

        [Fact]
        public void Themes_PoolsFetchAndReleaseTilesArchesAndDecorations()
        {
            StartRun();
            var theme = road.roadThemes[road.roadThemesIndex];
            Assert.True(theme.themeReady);
            // The opening straight holds 10 of the 30 plain tiles.
            int tiles = 0;
            while (theme.canFetchTile(RoadCell.cellType.I_Tile)) { Assert.NotNull(theme.fetchTile(RoadCell.cellType.I_Tile)); tiles++; }
            Assert.Equal(20, tiles);
            Assert.Null(theme.fetchTile(RoadCell.cellType.I_Tile));
            var cell = road.roadCells[3];
            var mesh = cell.mesh;
            theme.releaseTile(cell);
            Assert.True(theme.canFetchTile(RoadCell.cellType.I_Tile));
            Assert.Same(mesh, theme.fetchTile(RoadCell.cellType.I_Tile).prefabInstance);
            int arches = 0;
            while (theme.canFetchArch()) { Assert.True(theme.fetchArch().prefabInstance.activeSelf); arches++; }
            Assert.Equal(3, arches);
            int deco = theme.getRandomDecoPoolIndex();
            Assert.InRange(deco, 0, 1);
            Assert.NotNull(theme.fetchDeco(deco));
            Assert.Null(theme.fetchDeco(2));
            theme.releaseAllTiles();
            Assert.True(theme.canFetchArch());
            theme.cleanUp();
            Assert.False(theme.themeReady);
            Assert.False(theme.canFetchTile(RoadCell.cellType.I_Tile));
        }

        [Fact]
        public void Themes_ChangeAfterTheTunnel()
        {
            StartRun();
            player.auto = true;
            GlobalSettings.GetInstance().numCellsToSwitchTheme = 15;
            RoadTheme completed = null;
            RoadController.OnThemeChangeCompleted += t => completed = t;
            WaitUntil(() => road.themeChangeState == RoadController.themeChangeStates.createTunnelInterior, 10f);
            Assert.Equal(RoadCell.cellType.I_Tile_Tunnel, road.lastCreatedCell.type);
            Assert.Equal(0, road.roadThemesIndex);
            WaitUntil(() => completed != null, 30f);
            Assert.Same(road.roadThemes[1], completed);
            Assert.Equal(1, road.roadThemesIndex);
            Assert.False(road.roadThemes[0].themeReady);
            Assert.True(road.roadThemes[1].themeReady);
            Assert.True(road.roadCells.Where(c => c.inUse).All(c => c.isTunnelInterior || c.type == RoadCell.cellType.I_Tile_Tunnel));
            WaitUntil(() => road.themeChangeState == RoadController.themeChangeStates.NONE, 5f);
            Assert.Equal(RoadCell.cellType.I_Tile_Tunnel, road.lastCreatedCell.type);
            Assert.Equal(1, road.lastCreatedCell.roadThemesIndex);
            WaitUntil(() => player.currentCell.roadThemesIndex == 1 && !player.currentCell.isTunnelInterior, 15f);
            Assert.False(game.floor.activeSelf);
        }

        [Fact]
        public void Chaser_FallsBackAndCatchesAStumblingRunner()
        {
            StartRun();
            var chaser = game.chaserController;
            Wait(1f);
            Assert.Same(player.currentCell, chaser.currentCell);
            float early = player.cellProgress - chaser.cellProgress;
            Wait(5.5f);
            float later = player.cellProgress - chaser.cellProgress;
            Assert.True(later > early + 0.1f, early + " then " + later);
            Assert.Equal(player.currentCell.getCellProgressPosition(chaser.cellProgress, chaser.currentDirection, chaser.pendingDirection).z, chaser.transform.position.z, 3);
            // A swipe the road cannot take is a stumble; the chaser, now far enough back, closes in but does not catch.
            Swipe(-216, 0);
            Assert.Equal(1, game.numStumbles);
            Step(2);
            Assert.Equal(PlayerController.playerAction.running, player.currentAction);
            Swipe(-216, 0);
            Assert.Equal(PlayerController.playerAction.dying, player.currentAction);
            Assert.Equal(PlayerController.playerCollisionResult.caughtByMonster, player.deathReason);
        }

        [Fact]
        public void PowerUps_SpawnFromTheSessionTable()
        {
            StartRun();
            player.auto = true;
            GlobalSettings.GetInstance().numCellsToSwitchTheme = 1000;
            WaitUntil(() => game.numPowerupsProduced == 2, 35f);
            var spawned = road.powerUpTableEntries;
            Assert.Equal(2, spawned.Count);
            Assert.Equal(1, spawned.Sum(e => e.HeartCount));
            Assert.Equal(1, spawned.Sum(e => e.RocketCount));
            Assert.All(spawned, e => { Assert.Equal(e.StartTime, e.EndTime); Assert.InRange(e.StartTime, 0, 30); });
            Assert.Contains("Spawn time", UIHandler.Instance.powerupCollectedText.text);
            WaitUntil(() => game.numPowerupsProduced == 4, 60f);
            Assert.Equal(1, spawned.Sum(e => e.MagnetCount));
            Assert.Equal(1, spawned.Sum(e => e.X2BoosterCount));
        }

        [Fact]
        public void PowerUps_PickedUpByJumpingThrough_RunTheirDistances()
        {
            StartRun();
            var cell = Ahead(RoadCell.cellType.I_Tile, RoadCell.cellDirection.north);
            var powerups = PowerupsController.GetInstance();
            powerups.attachPowerupToCell(cell, PowerupsController.PowerupType.Magnet);
            Assert.Equal(PowerupsController.PowerupType.Magnet, cell.powerupType);
            WaitUntil(() => player.currentCell == cell.neighbourS && player.cellProgress > 0.83f, 10f);
            Swipe(0, 300);
            WaitUntil(() => player.magnetActive, 1f);
            Assert.Equal(1, game.numPowerupsCollected);
            int start = player.distanceTravelled;
            player.auto = true;
            powerups.powerupCollected(PowerupsController.PowerupType.X2XBooster, Vector3.zero, 0f);
            Assert.True(player.is2xBoosting);
            Assert.Equal(player.playerSpeed * 1.5f, GlobalSettings.GetInstance().playerBoostingSpeed, 3);
            Step();
            // The HUD's bars show what is left of each power-up's distance.
            Assert.InRange(GameObject.Find("Fill1").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.9f, 1f);
            Assert.InRange(GameObject.Find("Fill2").GetComponent<UnityEngine.UI.Image>().fillAmount, 0.9f, 1f);
            WaitUntil(() => !player.magnetActive, 10f);
            Assert.InRange(player.distanceTravelled - start, 118, 122);
            // The rocket ends the 2x boost and puts out its trail; landing gives a short invisibility of the last 50 distance.
            powerups.powerupCollected(PowerupsController.PowerupType.Rocket, Vector3.zero, 0f);
            Assert.True(player.isBoosting && !player.is2xBoosting);
            Assert.True(Emitting("fx_boost") && !Emitting("fx_x2x"));
            start = player.distanceTravelled;
            Step();
            Assert.InRange(PlayerController.rocketDuration, 195, 200);
            WaitUntil(() => !player.isBoosting, 15f);
            Assert.InRange(player.distanceTravelled - start, 200, 202);
            Assert.True(player.isInvisible);
            start = player.distanceTravelled;
            WaitUntil(() => !player.isInvisible, 5f);
            Assert.InRange(player.distanceTravelled - start, 49, 52);
            Assert.Equal(4, game.numPowerupsCollected);
            // A 2x boost that runs its whole distance puts out its trail.
            powerups.powerupCollected(PowerupsController.PowerupType.X2XBooster, Vector3.zero, 0f);
            Assert.True(Emitting("fx_x2x"));
            WaitUntil(() => !player.is2xBoosting, 15f);
            Assert.False(Emitting("fx_x2x"));
        }

        bool Emitting(string effect) => player.GetComponentsInChildren<EffectParticle>().Any(e => e.name.StartsWith(effect) && e.GetComponent<ParticleSystem>().enableEmission);

        [Fact]
        public void Resurrect_SpendsOneAndRunsOnFromTheNextCell()
        {
            StartRun();
            PlayerData.utilsResurrect = 2;
            var cell = Ahead(RoadCell.cellType.I_Tile_Jump, RoadCell.cellDirection.north);
            WaitUntil(() => player.currentAction == PlayerController.playerAction.dying, 10f);
            game.resurrect();
            player.resurrect();
            Assert.Equal(1, PlayerData.utilsResurrect);
            Assert.Equal(1, game.numResurrectUsed);
            Assert.Same(cell.neighbourN, player.currentCell);
            Assert.Equal(PlayerController.playerAction.running, player.currentAction);
            Assert.Equal(0f, player.cellProgress);
        }

        [Fact]
        public void Score_IsDistancePlusCoinsEachFrame_CoinsGoToTheirField()
        {
            StartRun();
            Wait(3f);
            game.coinEvent(CoinController.CoinValue.Three, Vector3.zero);
            game.coinEvent(CoinController.CoinValue.One, Vector3.zero);
            Assert.Equal(2, Session.Record.Fields["Coins"]);
            Step();
            int distance = int.Parse(GameObject.Find("distanceText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.InRange(distance, 40, 50);
            Assert.Equal(distance + 2, game.currentScore);
            Assert.Equal(game.currentScore, Session.Record.LastScore);
            Assert.Equal("2", GameObject.Find("coinsText").GetComponent<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void Pause_FreezesTheRunUntilResumeCountsDown()
        {
            StartRun();
            Wait(2f);
            GameHost.Pause();
            Assert.Equal(GameController.gameState.pauseMenu, game.currentGameState);
            Assert.Equal(1, Session.Record.PauseCount);
            Assert.Equal(0f, Time.timeScale);
            float progress = player.cellProgress;
            Wait(2f);
            Assert.Equal(progress, player.cellProgress);
            Assert.True(GameHost.Click("Resume"));
            Assert.Equal(1, Session.Record.ResumeCount);
            Wait(2.5f);
            Assert.Equal(GameController.gameState.pauseMenu, game.currentGameState);
            Wait(1f);
            Assert.Equal(GameController.gameState.playing, game.currentGameState);
            Assert.Equal(1f, Time.timeScale);
            Wait(0.5f);
            Assert.NotEqual(progress, player.cellProgress);
        }

        [Fact]
        public void Pause_InTheCountdownAfterTheStart_ResumesIntoTheOpening()
        {
            ResetStatics(GameTypes);
            GameHost.Start("runner");
            UIHandler.Instance.tutorialEnabled = road.tutorialEnabled = false;
            BehindIntegrityCheck();
            WaitUntil(() => Logs.Contains("tap start"), 8f);
            GameHost.Pause();
            Assert.Equal(GameController.gameState.pauseMenu, game.currentGameState);
            Assert.True(GameHost.Click("Resume"));
            // Not paused, and not playing before the run is prepared (1.2 s after the start).
            Assert.Equal(GameController.gameState.opening, game.currentGameState);
            WaitUntil(() => game.currentGameState == GameController.gameState.playing, 1.2f);
        }

        [Fact]
        public void Tutorial_ShowsHintsAndMovesOnWhenTheyAreDone()
        {
            StartRun(tutorial: true);
            var panel = GameObject.Find("InGameTutorialPanel");
            Assert.Null(panel);
            Wait(4.2f);
            panel = GameObject.Find("InGameTutorialPanel");
            Assert.Equal("Tilt your device Left to move the player Left", GameObject.Find("TutorialText").GetComponent<UnityEngine.UI.Text>().text);
            Assert.Equal("tut_tilt_left", GameObject.Find("TutorialImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
            Assert.Equal(0f, Time.timeScale);
            Host.SetAcceleration(new Vector3(-0.15f, 0f, 0f));
            Wait(2.2f);
            Assert.True(PlayerController.isTiltedLeft);
            Assert.False(panel.activeSelf);
            Assert.Equal(1f, Time.timeScale);
            Host.SetAcceleration(new Vector3(0.15f, 0f, 0f));
            Wait(3.2f);
            Assert.True(panel.activeSelf);
            Assert.Equal("tut_tilt_right", GameObject.Find("TutorialImage").GetComponent<UnityEngine.UI.Image>().sprite.name);
        }

        [Fact]
        public void GameOver_SubmitsOneResult_EvenWhenThePlatformEndsAfter()
        {
            StartRun();
            game.coinEvent(CoinController.CoinValue.One, Vector3.zero);
            PowerupsController.GetInstance().powerupCollected(PowerupsController.PowerupType.Magnet, Vector3.zero, 0f);
            Ahead(RoadCell.cellType.I_Tile_Jump, RoadCell.cellDirection.north);
            WaitUntil(() => player.currentAction == PlayerController.playerAction.dying, 10f);
            int distance = player.distanceTravelled;
            Wait(0.9f);
            Assert.Empty(Session.Record.SubmittedResults);
            Wait(0.2f);
            var result = Assert.IsType<RunnerSessionResult>(Assert.Single(Session.Record.SubmittedResults));
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_LIVES, result.GameEndReasonType);
            Assert.Equal("runner-session-1", result.SessionId);
            Assert.Equal(distance, result.Distance);
            // The coin given and two that the magnet draws from the set on the next cell, 8 ahead; the second comes on the
            // frame the runner dies, when the score has stopped.
            Assert.Equal(3, result.CoinsCollected);
            Assert.Equal(distance + 2, result.Score);
            Assert.Equal(game.numPowerupsProduced, result.NumPowerUpProduced);
            Assert.Equal(1, result.NumPowerUpCollected);
            Assert.Equal(Math.Max(1, road.powerUpTableEntries.Count), result.RunnerPowerUpTableEntries.Length);
            Assert.True(GameObject.Find("GameOverPanel").activeSelf);
            Assert.Equal("Distance Run : " + distance, GameObject.Find("DistanceTextInGameOver").GetComponent<UnityEngine.UI.Text>().text);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "Tournament over");
            Assert.Single(Session.Record.SubmittedResults);
        }

        [Fact]
        public void PlatformEnd_EndsTheRunAndSubmitsWithItsReason()
        {
            StartRun();
            Wait(2f);
            GameHost.End(Session.DALVORIXGameEndReason.OUT_OF_TIME, "Time is up");
            Assert.Equal(PlayerController.playerCollisionResult.timeOut, player.deathReason);
            var result = Assert.IsType<RunnerSessionResult>(Assert.Single(Session.Record.SubmittedResults));
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_TIME, result.GameEndReasonType);
            Assert.Equal(player.distanceTravelled, result.Distance);
            Assert.Equal("Time is up", GameObject.Find("messageText").GetComponent<UnityEngine.UI.Text>().text);
        }
    }
}
