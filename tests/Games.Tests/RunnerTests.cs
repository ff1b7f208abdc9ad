// Tests of the endless road runner (cluster RN), loaded through the Player's set-up. RoadController.Start stops at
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
        static T Get<T>(object target, string field) => (T)target.GetType().GetField(field, Any).GetValue(target);

        // The game's static events outlive a test's world; start each game with none, as a fresh process would.
        static void ClearStaticState()
        {
            foreach (var t in typeof(RoadController).Assembly.GetTypes().Where(t => !t.IsGenericTypeDefinition))
                foreach (var f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly) f.SetValue(null, null);
            RoadTutorialController.LatestTutorialTriggered = 0;
            UIHandler.canSpawnJumpTile = UIHandler.canSpawnDuckTile = false;
            UIHandler.isWaitingForSwipeUp = UIHandler.isWaitingForSwipeDown = UIHandler.isWaitingForTiltLeft = UIHandler.isWaitingForTiltRight = false;
            PlayerController.isTiltedLeft = PlayerController.isTiltedRight = PlayerController.isSwipedUp = PlayerController.isSwipedDown = false;
        }

        // What RoadController.Start does after initRoads' check.
        void BehindIntegrityCheck()
        {
            Call(road, "initTunnels");
            road.roadThemes[road.roadThemesIndex].createPools(false);
        }

        // Loads the game (the tutorial off unless asked), goes on behind the check and waits for the countdown to start the run.
        void StartRun(bool tutorial = false)
        {
            ClearStaticState();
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
    }
}
