// Match3: the round as the Player joins it, driven by drags between pieces.
using System.Collections.Generic;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;
using GM = Match3.GameManager;
using ItemType = Match3.ItemData.ItemType;

namespace Games.Tests
{
    using Match3;

    /// <summary>
    /// Tests of Match3. A 9×7 board is driven with pointer drags between pieces, and score, glass,
    /// pause and timer changes are checked through the session record.
    /// </summary>
    public class Match3Tests : EngineTest
    {
        /// <summary>
        /// A and D are the types that tests place by hand on top of the background pattern laid by
        /// Arrange.
        /// </summary>
        const ItemType A = ItemType.Item6, D = ItemType.Item5;

        /// <summary>
        /// Each test gets a freshly started game, so level 0's board already exists when the test
        /// body runs.
        /// </summary>
        public Match3Tests() { GameHost.Start("match3"); }

        static LevelManager Level => LevelManager.Instance;
        /// <summary>
        /// Items is indexed [row, column]; a locked cell such as (4, 3) holds null.
        /// </summary>
        static GameObject At(int r, int c) => Level.Items[r, c];
        static ItemData Data(int r, int c) => At(r, c).GetComponent<ItemData>();

        // A board with no run of three and no move (types 0..3); then the given cells.
        static void Arrange(params (int r, int c, ItemType type)[] cells)
        {
            // The pattern (r + 2c) % 4 makes row 0 read 0,2,0,2,… and row 1 read 1,3,1,3,…, while
            // each column cycles 0,1,2,3, so no three neighbours match either way. Cells with no
            // item are skipped.
            for (int r = 0; r < 9; r++)
                for (int c = 0; c < 7; c++)
                    if (At(r, c) != null) Data(r, c).Type = (ItemType)((r + 2 * c) % 4);
            // The given cells are applied last, overriding the pattern.
            foreach (var (r, c, type) in cells) Data(r, c).Type = type;
        }

        static Vector3 Screen(int r, int c) => Camera.main.WorldToScreenPoint(At(r, c).transform.position);

        static void Drag(int r1, int c1, int r2, int c2, float settle = 3f)
        {
            var from = Screen(r1, c1); var to = Screen(r2, c2);
            // Each pointer event gets its own frame. The final wait, 3 s by default, lets the
            // swap, clearing, refill and any cascade finish before the caller asserts.
            Host.PointerDown(from.x, from.y); Step();
            Host.PointerMove(to.x, to.y); Step();
            Host.PointerUp(to.x, to.y); Step();
            Wait(settle);
        }

        // A swap that makes a run of three A through (r, c): two A beside it in the row, a third
        // swapped in from the row above or below.
        static void MatchThrough(int r, int c)
        {
            // c0 picks a three-wide window [c0, c0+2] that contains c and stays inside columns
            // 0..6. g is the window column whose A comes from row pr. Example: r=2, c=5 first
            // tries c0=3, g=3, pr=3, so (2,4), (2,5) and (3,3) are set to A and (3,3) is dragged
            // up.
            for (int c0 = System.Math.Max(0, c - 2); c0 <= System.Math.Min(c, 4); c0++)
                for (int g = c0; g < c0 + 3; g++)
                    foreach (int pr in new[] { r + 1, r - 1 })
                    {
                        // g == c is skipped so that the cell (r, c) itself is one of the two A set
                        // in place. Windows touching a null cell, and rows off the board, are
                        // skipped too.
                        if (g == c || pr < 0 || pr > 8 || At(pr, g) == null || Enumerable.Range(c0, 3).Any(x => At(r, x) == null)) continue;
                        Arrange(Enumerable.Range(c0, 3).Where(x => x != g).Select(x => (r, x, A)).Append((pr, g, A)).ToArray());
                        Drag(pr, g, r, g);
                        // Only the first window that fits is used, and one drag is made per call.
                        return;
                    }
        }

        /// <summary>
        /// Glass cells are those whose type lies after Normal in the enum. The list is rebuilt on
        /// every access.
        /// </summary>
        static List<CellData> Glass => Level.BoardInfo.Cells.Cast<CellData>().Where(c => c.Type > CellData.CellType.Normal).ToList();

        static void ClearAllGlass()
        {
            // A cell that takes two hits gets MatchThrough twice, because the loop repeats until
            // its type is Normal.
            foreach (var cell in Glass)
                while (cell.Type != CellData.CellType.Normal) MatchThrough(cell.Row, cell.Column);
        }

        static bool Near(Vector3 a, Vector3 b) => Vector3.Distance(a, b) < 1e-3f;

        /// <summary>
        /// Each entry reads "UpdateScore old -&gt; new", in call order.
        /// </summary>
        static List<string> Scores => Session.Record.Calls.Where(c => c.StartsWith("UpdateScore")).ToList();
        /// <summary>
        /// Fails unless exactly one Match3 result has been submitted.
        /// </summary>
        static Match3SessionResult Result => Assert.IsType<Match3SessionResult>(Assert.Single(Session.Record.SubmittedResults));

        static bool HasRunOfThree()
        {
            // Same checks that a cell and the next two along (dr, dc) all exist and share one
            // type. The bounds c < 5 and r < 7 keep the third cell on the board.
            bool Same(int r, int c, int dr, int dc) => At(r, c) != null && Enumerable.Range(1, 2)
                .All(i => At(r + i * dr, c + i * dc) != null && Data(r + i * dr, c + i * dc).Type == Data(r, c).Type);
            for (int r = 0; r < 9; r++)
                for (int c = 0; c < 7; c++)
                    if ((c < 5 && Same(r, c, 0, 1)) || (r < 7 && Same(r, c, 1, 0))) return true;
            return false;
        }

        [Fact]
        public void BuildsTheBoardFromTheLevel()
        {
            var cells = Level.BoardInfo.Cells.Cast<CellData>().ToList();
            // 9 rows × 7 columns gives 63 cells. The locked cell (4, 3) has no item, so 62 items
            // remain.
            Assert.Equal(63, cells.Count);
            Assert.Equal(CellData.CellType.Locked, Level.BoardInfo[4, 3].Type);
            Assert.Null(At(4, 3));
            Assert.Equal(62, Level.Items.GetItems().Cast<GameObject>().Count(g => g != null));
            Assert.Equal("Cell-2,5", Level.BoardInfo[2, 5].name);
            Assert.Equal("2,5", At(2, 5).name);
            Assert.False(HasRunOfThree());
            // Two single-hit glass cells and one two-hit cell make the totalObstacle of 3.
            Assert.Equal(2, cells.Count(c => c.Type == CellData.CellType.BreakableType1));
            Assert.Equal(1, cells.Count(c => c.Type == CellData.CellType.BreakableType2));
            Assert.Equal(3, Session.Record.Fields["totalObstacle"]);
            Assert.True(Level.ItemContainer.activeSelf);
        }

        [Fact]
        public void SwapWithoutMatchIsUndoneAndNonNeighbourCancels()
        {
            // On the plain pattern, swapping (0,0) and (0,1) makes no run, so the pieces go back.
            // (0,0) sits at BottomRight.
            Arrange();
            var first = At(0, 0); var second = At(0, 1);
            Drag(0, 0, 0, 1);
            Assert.Same(first, At(0, 0));
            Assert.Same(second, At(0, 1));
            Assert.True(Near(first.transform.position, Level.BottomRight));
            Assert.Equal(GameplayState.None, GM.Instance.CurrentGameState);

            // A diagonal neighbour would make A A A in row 0: it cancels instead.
            Arrange((0, 1, A), (0, 2, A), (1, 1, A));
            // (1,1) and (0,0) touch only diagonally, so the drag is not a swap, even though it
            // would make A A A in row 0.
            Drag(1, 1, 0, 0, 0.5f);
            Assert.Same(first, At(0, 0));
            Assert.Equal(A, Data(1, 1).Type);
            Assert.Equal(GameplayState.None, GM.Instance.CurrentGameState);
            Assert.Empty(Scores);
        }

        [Fact]
        public void MatchClearsScoresRefillsAndCascades()
        {
            // Column 3 rows 0,1 are A and (2,4) is A: swapping it in makes three. Row 3 of column 3
            // is D and falls beside the D pair of row 0: a second match.
            Arrange((0, 3, A), (1, 3, A), (2, 4, A), (0, 1, D), (0, 2, D), (3, 3, D));
            // The pieces are captured before the drag; after clearing, Unity's == reports
            // destroyed objects as null.
            var cleared = new[] { At(0, 3), At(1, 3), At(2, 4) };
            // (2,4)'s A moves to (2,3) and completes the run in column 3, rows 0..2. Three pieces
            // at 10 each give 30. The cascade's amount is only checked to start from 30.
            Drag(2, 3, 2, 4);
            Assert.All(cleared, g => Assert.True(g == null));
            Assert.Equal("UpdateScore 0 -> 30", Scores[0]);
            Assert.StartsWith("UpdateScore 30 -> ", Scores[1]);
            Assert.Equal(GM.Instance.PlayerScore, Session.Record.LastScore);
            // Refilling brings the board back to 62 items.
            Assert.Equal(62, Level.Items.GetItems().Cast<GameObject>().Count(g => g != null));
            for (int r = 0; r < 9; r++)
                for (int c = 0; c < 7; c++)
                    if (At(r, c) != null)
                    {
                        Assert.Equal((r, c), (Data(r, c).Row, Data(r, c).Column));
                        // Each item keeps its own row and column, and sits at BottomRight + (c, r)
                        // × 0.79. For example, (2, 5) sits at BottomRight + (3.95, 1.58).
                        Assert.True(Near(Level.BottomRight + new Vector2(c, r) * 0.79f, At(r, c).transform.position));
                    }
        }

        [Theory]
        [InlineData(4, BonusType.Bomb)]
        [InlineData(5, BonusType.ColorBuster)]
        public void FourMakeABombFiveAColourBuster(int count, BonusType expected)
        {
            // Row 0: A A _ A (A), the gap filled from (1,2).
            var cells = new List<(int, int, ItemType)> { (0, 0, A), (0, 1, A), (0, 3, A), (1, 2, A) };
            if (count == 5) cells.Add((0, 4, A));
            Arrange(cells.ToArray());
            // Filling the gap at (0,2) gives a row-0 run of 4 or 5 A, scoring 40 or 50. A single
            // bonus of the expected kind must remain, typed A, in row 0.
            Drag(1, 2, 0, 2);
            Assert.Equal("UpdateScore 0 -> " + count * 10, Scores[0]);
            var bonus = Assert.Single(Level.Items.GetItems().Cast<GameObject>().Where(g => g != null && g.GetComponent<ItemData>().Bonus == expected));
            Assert.Equal(A, bonus.GetComponent<ItemData>().Type);
            Assert.Equal(0, bonus.GetComponent<ItemData>().Row);
        }

        [Theory]
        [InlineData(BonusType.Bomb)]
        [InlineData(BonusType.ColorBuster)]
        [InlineData(BonusType.DestroyWholeRow)]
        [InlineData(BonusType.DestroyWholeColumn)]
        public void BonusEffectsClearTheirArea(BonusType bonus)
        {
            // A run of A in column 2 rows 5..7, the bonus piece in the middle, the last A swapped
            // in from (7,3); two more A far away for the colour buster.
            Arrange((5, 2, A), (6, 2, A), (7, 3, A), (0, 6, A), (8, 0, A));
            // The bonus sits on the middle of the run in column 2, rows 5..7.
            Data(6, 2).Bonus = bonus;
            // After gives the pieces' places once (7,2) and (7,3) have swapped: the piece from
            // (7,3) ends at (7,2), and the reverse.
            GameObject After(int r, int c) => (r, c) == (7, 2) ? At(7, 3) : (r, c) == (7, 3) ? At(7, 2) : At(r, c);
            // The pieces expected to vanish are the run plus the bonus area. For example, a row
            // bonus clears row 6's 7 cells plus (5,2) and (7,2): 9 pieces, for a score of 90.
            var hit = (from r in Enumerable.Range(0, 9) from c in Enumerable.Range(0, 7)
                       let g = After(r, c)
                       where g != null && (c == 2 && r >= 5 && r <= 7 || bonus switch
                       {
                           BonusType.Bomb => System.Math.Abs(r - 6) <= 1 && System.Math.Abs(c - 2) <= 1,
                           BonusType.ColorBuster => g.GetComponent<ItemData>().Type == A,
                           BonusType.DestroyWholeRow => r == 6,
                           _ => c == 2,
                       })
                       select g).ToList();
            // The settle time is longer, at 4 s, to let the bonus effect play out.
            Drag(7, 2, 7, 3, 4f);
            Assert.All(hit, g => Assert.True(g == null));
            Assert.Equal("UpdateScore 0 -> " + 10 * hit.Count, Scores[0]);
            // The colour buster's effect creates a lightning bolt object.
            if (bonus == BonusType.ColorBuster) Assert.NotNull(Object.FindObjectOfType<DigitalRuby.LightningBolt.LightningBoltScript>());
        }

        [Fact]
        public void GlassBreaksAndClearingAllLoadsTheNextLevel()
        {
            // One single-hit cell and the only two-hit cell are chosen.
            var single = Glass.First(c => c.Type == CellData.CellType.BreakableType1);
            var twice = Glass.Single(c => c.Type == CellData.CellType.BreakableType2);
            MatchThrough(single.Row, single.Column);
            Assert.Equal(CellData.CellType.Normal, single.Type);
            Assert.False(single.ObstacleSpriteRenderer.gameObject.activeSelf);
            Assert.Equal(2, Session.Record.Fields["totalObstacle"]);
            MatchThrough(twice.Row, twice.Column);
            // After one hit, the two-hit cell keeps its type and its glass sprite; only the second
            // hit makes it Normal and lowers totalObstacle to 1.
            Assert.Equal(CellData.CellType.BreakableType2, twice.Type);
            Assert.True(twice.ObstacleSpriteRenderer.gameObject.activeSelf);
            MatchThrough(twice.Row, twice.Column);
            Assert.Equal(CellData.CellType.Normal, twice.Type);
            Assert.Equal(1, Session.Record.Fields["totalObstacle"]);
            // levelProgress is only reported once all the glass is gone.
            Assert.False(Session.Record.Fields.ContainsKey("levelProgress"));

            ClearAllGlass();
            Assert.Equal(1, Session.Record.Fields["levelProgress"]);
            var last = Scores.Last().Split(' ');
            // The split gives [UpdateScore, old, ->, new], so the level bonus is new − old = 100.
            Assert.Equal(100, int.Parse(last[3]) - int.Parse(last[1]));
            Assert.Contains("Toast: All Glasses Cleared..", Logs);
            Wait(1f);
            // One second later level 1 is loaded, with (0,6) locked, 5 glass cells, and no result
            // submitted.
            Assert.Equal(1, Level.CurrentLevel);
            Assert.Equal(CellData.CellType.Locked, Level.BoardInfo[0, 6].Type);
            Assert.Null(At(0, 6));
            Assert.Equal(5, Session.Record.Fields["totalObstacle"]);
            Assert.Equal(5, Glass.Count);
            Assert.True(Level.ItemContainer.activeSelf);
            Assert.Empty(Session.Record.SubmittedResults);
        }

        [Fact]
        public void ClearingTheLastLevelEndsWithAllLevelsCompleted()
        {
            // With EndLevel 0, level 0 is the last one, so clearing it ends the game with one
            // level completed.
            GM.Instance.SessionConfig.EndLevel = 0;
            ClearAllGlass();
            Wait(1f);
            Assert.Equal(Session.DALVORIXGameEndReason.ALL_LEVELS_COMPLETED, Result.GameEndReasonType);
            Assert.Equal(1, Result.LevelsCompleted);
            Assert.Equal(GM.Instance.PlayerScore, Result.Score);
            Assert.True(GM.Instance.IsGameOver);
            Assert.False(Level.ItemContainer.activeSelf);
        }

        [Fact]
        public void HintAfterThreeSecondsIdle()
        {
            // Raising (1,2) into (0,2) would complete the run, so those three pieces form the
            // hint.
            Arrange((0, 0, A), (0, 1, A), (1, 2, A));
            Wait(2.9f);
            // Their alpha is still 1 at 2.9 s but below 1 by 3.3 s; an unrelated piece keeps its
            // alpha of 1.
            Assert.All(new[] { At(0, 0), At(0, 1), At(1, 2) }, g => Assert.Equal(1f, g.GetComponent<SpriteRenderer>().color.a));
            Wait(0.4f);
            Assert.All(new[] { At(0, 0), At(0, 1), At(1, 2) }, g => Assert.True(g.GetComponent<SpriteRenderer>().color.a < 1f));
            Assert.Equal(1f, At(5, 5).GetComponent<SpriteRenderer>().color.a);
        }

        [Fact]
        public void ReshufflesWhenNoMoveExists()
        {
            Arrange();
            // GetPotentialMatches returns null when the board has no move.
            Assert.Null(Match3Utilities.GetPotentialMatches(Level.Items));
            var before = Level.Items.GetItems();
            Wait(4.5f);
            Assert.Contains("Toast: Shuffling Items...", Logs);
            // i runs over 0..62 as row i/7, column i%7. At least one slot must hold a different
            // object after the reshuffle.
            Assert.Contains(Enumerable.Range(0, 63), i => before[i / 7, i % 7] != At(i / 7, i % 7));
        }

        [Fact]
        public void GameTimerEndsTheGameOutOfTime()
        {
            Wait(30f);
            // The timer is reported in whole seconds. At 92 s it has stopped at 90 and the game
            // ends out of time.
            Assert.Equal(30, Session.Record.Fields["gameTimer"]);
            Assert.Empty(Session.Record.SubmittedResults);
            Wait(62f);
            Assert.Equal(90, Session.Record.Fields["gameTimer"]);
            Assert.Equal(Session.DALVORIXGameEndReason.OUT_OF_TIME, Result.GameEndReasonType);
            Assert.Equal(90, Result.MaxGameplayDuration);
            Assert.Equal("m3-session-1", Result.SessionId);
        }

        [Fact]
        public void PauseOnFocusLossUsesTheAllowanceThenEnds()
        {
            Wait(2f);
            GameHost.Pause();
            Assert.True(GM.Instance.IsGamePaused);
            Assert.Equal(1, Session.Record.PauseCount);
            int timer = Session.Record.Fields["gameTimer"];
            Arrange((0, 0, A), (0, 1, A), (1, 2, A));
            // A drag made while paused scores nothing, and the reported timer does not move.
            Drag(1, 2, 0, 2, 10f);
            Assert.Empty(Scores);
            Assert.Equal(timer, Session.Record.Fields["gameTimer"]);
            Assert.Empty(Session.Record.SubmittedResults);
            // A pause during the resume countdown cancels it: the game stays paused.
            Assert.True(GameHost.Click("Resume"));
            Wait(1f);
            GameHost.Pause();
            Wait(3f);
            Assert.True(GM.Instance.IsGamePaused);
            Wait(11f);
            // Staying paused long enough ends the game with the pause-limit reason and clears the
            // paused flag.
            Assert.Equal(Session.DALVORIXGameEndReason.PAUSE_TIME_LIMIT_EXCEEDED, Result.GameEndReasonType);
            Assert.True(GM.Instance.IsGameOver);
            Assert.False(GM.Instance.IsGamePaused);
        }

        [Fact]
        public void FocusBackStaysPausedUntilResumeCountsDown()
        {
            var ticks = new List<int>();
            // The event is static, so the handler is removed again before asserting.
            GM.OnResumeTimer += ticks.Add;
            GameHost.Pause();
            Wait(5f);
            // Focus coming back does not unpause; only the Resume click starts the countdown.
            GameHost.Resume();
            Assert.True(GM.Instance.IsGamePaused);
            Assert.True(GameHost.Click("Resume"));
            Assert.Equal(1, Session.Record.ResumeCount);
            Wait(2.5f);
            Assert.True(GM.Instance.IsGamePaused);
            Wait(1f);
            GM.OnResumeTimer -= ticks.Add;
            // The countdown ticks 3, 2, 1. The game is still paused at 2.5 s and running again by
            // 3.5 s.
            Assert.Equal(new[] { 3, 2, 1 }, ticks);
            Assert.False(GM.Instance.IsGamePaused);
            Wait(20f);
            Assert.Empty(Session.Record.SubmittedResults);
            Arrange((0, 0, A), (0, 1, A), (1, 2, A));
            Drag(1, 2, 0, 2);
            Assert.Equal("UpdateScore 0 -> 30", Scores[0]);
        }

        [Fact]
        public void PlatformEndSubmitsOnce()
        {
            Arrange((0, 0, A), (0, 1, A), (1, 2, A));
            Drag(1, 2, 0, 2);
            GameHost.End(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, "over");
            Assert.Equal(Session.DALVORIXGameEndReason.TOURNAMENT_ENDED, Result.GameEndReasonType);
            Assert.Equal(GM.Instance.PlayerScore, Result.Score);
            Assert.True(Result.Score >= 30);
            // The duration must fall in [0, 60000]. The end message "over" is logged.
            Assert.InRange(Result.GameplayDuration, 0, 60000);
            Assert.Contains("over", Logs);
            // Waiting past the 90 s limit adds no second result.
            Wait(100f);
            Assert.Single(Session.Record.SubmittedResults);
            Assert.False(Level.ItemContainer.activeSelf);
        }
    }
}
