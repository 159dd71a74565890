/*
 * Tests of board behaviour on the 7 by 6 grid of ColorHexagon tiles, addressed through
 * Board.Hex(column, row) with both values counted from 1. A paint bomb and the first owned item
 * must redraw the board as one of the pictures listed in paint_data.txt, and ShowsAPicture checks
 * for this by comparing every tile's sprite with each listed picture. Hints must mark a single
 * colour group. A board with no possible move must be logged and dealt again. Using an item must
 * lower its saved count and place the matching bomb.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class BoardTests
{
    static int[][,] Pictures()
    {
        string[] lines = File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "PaintBomb", "paint_data.txt"));
        int count = int.Parse(lines[0].Split(',')[0]);
        return Enumerable.Range(0, count).Select(p =>
        {
            var map = new int[6, 7];
            for (int r = 0; r < 6; r++)
            {
                int[] row = lines[2 + p * 7 + r].Split(' ').Select(int.Parse).ToArray();
                for (int c = 0; c < 7; c++) map[r, c] = row[c];
            }
            return map;
        }).ToArray();
    }

    static bool ShowsAPicture()
    {
        // Index i runs over the 42 tiles row by row. i = 9 gives column 3 and row 2, which is
        // compared with map[1, 2]. The check is true only if every tile matches one and the same
        // picture.
        return Pictures().Any(map => Enumerable.Range(0, 42).All(i => Board.Sprite(i % 7 + 1, i / 7 + 1) == map[i / 7, i % 7].ToString()));
    }

    [Fact]
    public void APaintBombReachingTheBottomRowRepaintsTheBoardWithAPicture()
    {
        using (var play = new Play().StartRound())
        {
            // The bomb is placed at (3, 5), directly above the tapped cell (3, 6), which is among
            // the painted bottom-row cells. The test expects the tap to bring the bomb down to the
            // bottom row.
            Board.Paint((2, 6), (3, 6), (4, 6), (6, 1), (6, 2), (6, 3));
            ColorHexagon bomb = Board.Hex(3, 5);
            bomb.ChangeToSpecialItem(BlockType.PaintBomb, SpecialBlock.Color, bomb.ID);
            play.Run("tap 3 6", "wait 0.3");
            // At 0.3 seconds the repaint is still running. No picture shows yet and taps are
            // locked. One second later the picture is complete and the lock is released.
            Assert.False(ShowsAPicture());
            Assert.True(ControlBlock.instance.lockActionWhenPainting);
            play.Run("wait 1");
            Assert.True(ShowsAPicture());
            Assert.False(ControlBlock.instance.lockActionWhenPainting);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void HintsShowAfterFourSecondsAndABoardWithNoMoveIsDealtAgain()
    {
        using (var play = new Play().StartRound())
        {
            Assert.DoesNotContain("?", play.Screen);
            play.Run("wait 0.5");
            // A tile counts as hinted when its Shadow child is active. A hint must cover at least
            // three tiles, all with the same colour ID.
            var hinted = Enumerable.Range(0, 42).Select(i => Board.Hex(i % 7 + 1, i / 7 + 1))
                .Where(h => h.transform.Find("Shadow").gameObject.activeSelf).ToList();
            Assert.True(hinted.Count >= 3);
            Assert.Single(hinted.Select(h => h.ID).Distinct());

            Board.Paint();
            ColorHexagon old = Board.Hex(1, 1);
            // Neighbour links are rebuilt after the repaint, before waiting for the game to notice
            // that no move is left.
            GameOperations.instance.AssignNeighbours();
            play.Run("wait 1");
            Assert.Contains("No Moves Possible", play.Log.ToString());
            // Uses == rather than Assert.Null so that the first tile, removed when the board is
            // dealt again, counts as gone. A fresh tile must then be present at (7, 6).
            Assert.True(old == null);
            Assert.NotNull(Board.Hex(7, 6));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void AnOwnedItemIsUsedAndPaintsTheBoardOrDropsItsBomb()
    {
        using (var play = new Play())
        {
            play.ToMain().Profile(p => { p.Items = new[] { 1, 2, 1, 1, 1 }; p.Level = 5; });
            play.StartRound();
            Board.Paint((1, 1), (1, 2), (1, 3));
            play.Run("item 1", "wait 1");
            Assert.True(ShowsAPicture());
            // Using item 2 once takes its count from 2 to 1 on screen. Reloading from disk shows
            // [0, 1, 1, 1, 1], which proves that both uses so far were saved.
            play.Run("item 2", "wait 0.1");
            Assert.Contains("AmountBg/Amount: 1", play.Screen);
            SaveManager.LoadProfile();
            Assert.Equal(new[] { 0, 1, 1, 1, 1 }, SaveManager.MyProfile.Items);
            var kinds = Enumerable.Range(0, 42).Select(i => Board.Hex(i % 7 + 1, i / 7 + 1).blockType).ToList();
            Assert.Contains(BlockType.ColorSplashBomb, kinds);
            play.Run("item 3", "wait 0.1");
            Assert.Contains(BlockType.ColorBomb, Enumerable.Range(0, 42).Select(i => Board.Hex(i % 7 + 1, i / 7 + 1).blockType));

            play.Profile(p => { p.Items = new[] { 0, 0, 0, 1, 1 }; });
            // Only the last two entries are nonzero now. Retry restarts the round, and the steps
            // "item 1" and "item 2" are then expected to leave a BigBomb and a LinearBomb on the
            // board.
            play.Run("click PauseGame", "click Retry", "wait 4.5", "item 1", "item 2", "wait 0.1");
            kinds = Enumerable.Range(0, 42).Select(i => Board.Hex(i % 7 + 1, i / 7 + 1).blockType).ToList();
            Assert.Contains(BlockType.BigBomb, kinds);
            Assert.Contains(BlockType.LinearBomb, kinds);
            Assert.Empty(Engine.Errors);
        }
    }
}
