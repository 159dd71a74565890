/*
 * Tests how special bombs are created during a round and which tiles each one removes. The helpers
 * rebuild the expected sets from the tiles' own adjacentItems links: Within spreads outward ring
 * by ring, and Lines follows the six straight directions. Cleared takes a snapshot of the live
 * tiles, runs one step and then returns the tiles that have turned null, so each expected set is
 * compared only with the tiles that step destroyed. The last test checks chained blasts wave by
 * wave and the time a clock bomb adds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BombTests
{
    /// <summary>
    /// Fills the list column by column, 42 entries. Destroyed tiles show up as null entries, which
    /// is why Has skips nulls.
    /// </summary>
    static List<ColorHexagon> All()
    {
        var all = new List<ColorHexagon>();
        for (int c = 1; c <= 7; c++) for (int r = 1; r <= 6; r++) all.Add(Board.Hex(c, r));
        return all;
    }

    static bool Has(BlockType type)
    {
        return All().Any(h => h != null && h.blockType == type);
    }

    static HashSet<ColorHexagon> Within(ColorHexagon start, int steps)
    {
        var found = new HashSet<ColorHexagon> { start };
        for (int i = 0; i < steps; i++)
        {
            // Each pass adds one more ring of neighbours. ToList freezes the set being iterated,
            // because adding to a HashSet while enumerating it throws. Null neighbours at the
            // board edge are skipped, so steps = 2 gives the start tile, its neighbours and
            // theirs.
            foreach (ColorHexagon h in found.ToList()) foreach (ColorHexagon n in h.adjacentItems) if (n != null) found.Add(n);
        }
        return found;
    }

    static HashSet<ColorHexagon> Lines(ColorHexagon start)
    {
        var found = new HashSet<ColorHexagon> { start };
        // Follows direction d from neighbour to neighbour until the edge returns null. This
        // gathers the start tile plus every tile in line with it in all six directions.
        for (int d = 0; d < 6; d++) for (ColorHexagon h = start.adjacentItems[d]; h != null; h = h.adjacentItems[d]) found.Add(h);
        return found;
    }

    static void Bomb(int column, int row, BlockType type)
    {
        ColorHexagon hex = Board.Hex(column, row);
        // Turns the tile into a bomb in place and keeps its colour ID. This matters for the
        // colour-based bombs, which clear by the ID of the bomb tile.
        hex.ChangeToSpecialItem(type, SpecialBlock.Color, hex.ID);
    }

    static HashSet<ColorHexagon> Cleared(Play play, string tap, float seconds = 0.1f)
    {
        List<ColorHexagon> before = All().Where(h => h != null).ToList();
        // The invariant culture keeps the wait as "0.1", not "0,1", under locales that use a
        // decimal comma.
        play.Run(tap, "wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
        // Only tiles that were live before the step and are null after it are returned.
        // Replacement tiles are new objects and never appear in the set.
        return new HashSet<ColorHexagon>(before.Where(h => h == null));
    }

    [Fact]
    public void BombsAreMadeByTheirRules()
    {
        using (var play = new Play().StartRound())
        {
            Assert.True(Has(BlockType.PaintBomb));
            (int, int)[] eleven = { (1, 1), (1, 2), (1, 3), (1, 4), (1, 5), (1, 6), (2, 1), (2, 2), (2, 3), (2, 4), (2, 5) };
            Board.Paint((5, 1), (5, 2), (5, 3));
            Board.Group(2, eleven);
            play.Run("tap 1 1");
            // Clearing the eleven-cell group is expected to raise power to about 18, give or take
            // 0.5.
            Assert.Equal(18f, GameManager.instance.power, 0.5f);
            play.Run("wait 1");
            Assert.False(Has(BlockType.LinearBomb));
            // The painted cells now include (2, 6) as a twelfth cell in columns 1 and 2. After
            // this larger clear a LinearBomb must appear, where the eleven-cell clear made none.
            Board.Paint(eleven.Concat(new[] { (2, 6), (5, 1), (5, 2), (5, 3) }).ToArray());
            play.Run("tap 1 1", "wait 1");
            Assert.True(Has(BlockType.LinearBomb));
            Assert.False(Has(BlockType.BigBomb));

            Board.Paint((4, 1), (4, 2), (4, 3), (6, 1), (6, 2), (6, 3));
            play.Run("tap 4 2", "wait 1");
            Assert.False(Has(BlockType.BigBomb));
            // Repeats the same paint and tap. Only this second clear is expected to produce a
            // BigBomb.
            Board.Paint((4, 1), (4, 2), (4, 3), (6, 1), (6, 2), (6, 3));
            play.Run("tap 4 2", "wait 1");
            Assert.True(Has(BlockType.BigBomb));

            Assert.False(Has(BlockType.ColorBomb));
            // With power pushed above 100, a ColorBomb must appear within 1.1 seconds, and power
            // must drop back into the 0 to 1 range.
            GameManager.instance.power = 101;
            play.Run("wait 1.1");
            Assert.True(Has(BlockType.ColorBomb));
            Assert.InRange(GameManager.instance.power, 0f, 1f);

            Assert.False(Has(BlockType.ClockBomb));
            // Setting the appearance time one below the current round time makes a clock bomb due
            // at once. It must show up, with a sprite named block_clock…, within 1.2 seconds.
            ControlBlock.instance.timeToAppear = new List<int> { (int)GameManager.instance.time - 1 };
            play.Run("wait 1.2");
            Assert.True(Has(BlockType.ClockBomb));
            Assert.StartsWith("block_clock", All().First(h => h.blockType == BlockType.ClockBomb).transform.Find("Sprite").GetComponent<UISprite>().spriteName);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void EachBombClearsItsPattern()
    {
        using (var play = new Play().StartRound())
        {
            Board.Paint((1, 1), (3, 6), (7, 6), (6, 1));
            Bomb(4, 3, BlockType.LinearBomb);
            HashSet<ColorHexagon> expected = Lines(Board.Hex(4, 3));
            Assert.Equal(expected, Cleared(play, "tap 4 3"));
            play.Run("wait 1");

            Board.Paint();
            Bomb(4, 3, BlockType.BigBomb);
            expected = Within(Board.Hex(4, 3), 2);
            Assert.Equal(expected, Cleared(play, "tap 4 3"));
            play.Run("wait 1");

            Board.Paint();
            Bomb(4, 3, BlockType.ColorSplashBomb);
            ColorHexagon splash = Board.Hex(4, 3);
            // A colour-splash bomb removes only tiles that share its ID and lie within three rings
            // of it.
            expected = new HashSet<ColorHexagon>(Within(splash, 3).Where(h => h.ID == splash.ID));
            Assert.Equal(expected, Cleared(play, "tap 4 3"));
            play.Run("wait 1");

            Board.Paint();
            Bomb(2, 2, BlockType.ColorOutBomb);
            ColorHexagon outBomb = Board.Hex(2, 2);
            // A colour-out bomb removes every tile on the board with its ID.
            expected = new HashSet<ColorHexagon>(All().Where(h => h.ID == outBomb.ID));
            Assert.Equal(expected, Cleared(play, "tap 2 2"));
            play.Run("wait 1");

            Board.Paint((1, 1), (2, 4), (5, 5));
            Bomb(7, 6, BlockType.ColorBomb);
            // Picks the most common ID among IDs of 5 or less, breaking ties with the higher ID.
            // For example, counts {1: 9, 3: 9, 2: 8} give 3. The bomb tile itself is added to the
            // expected set because it is removed as well.
            int most = All().Where(h => h.ID <= 5).GroupBy(h => h.ID).OrderByDescending(g => g.Count()).ThenByDescending(g => g.Key).First().Key;
            expected = new HashSet<ColorHexagon>(All().Where(h => h.ID == most)) { Board.Hex(7, 6) };
            Assert.Equal(expected, Cleared(play, "tap 7 6"));
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ABombCaughtInABlastChainsInALaterWaveAndAClockBombAddsFiveSeconds()
    {
        using (var play = new Play().StartRound())
        {
            Board.Paint();
            Bomb(4, 1, BlockType.LinearBomb);
            Bomb(4, 5, BlockType.BigBomb);
            ColorHexagon big = Board.Hex(4, 5);
            HashSet<ColorHexagon> line = Lines(Board.Hex(4, 1));
            HashSet<ColorHexagon> blast = Within(big, 2);
            // The big bomb lies on the linear bomb's column. It is caught by the line but survives
            // the first 0.06 second window.
            line.Remove(big);
            Assert.Equal(line, Cleared(play, "tap 4 1", 0.06f));
            blast.ExceptWith(line);
            // In the next window the big bomb goes off. Its two-ring blast is expected to remove
            // only the tiles the line had not already taken.
            Assert.Equal(blast, Cleared(play, "wait 0.2", 0.1f));
            play.Run("wait 1");

            Board.Paint((2, 2), (2, 3), (2, 4));
            // Setting blockType directly makes (2, 3) act as a clock bomb inside the group tapped
            // at (2, 2).
            Board.Hex(2, 3).blockType = BlockType.ClockBomb;
            float time = GameManager.instance.time;
            play.Run("tap 2 2");
            // The time must rise by nearly five seconds. The lower bound leaves room for the round
            // clock to run during the tap step.
            Assert.InRange(GameManager.instance.time, time + 4.9f, time + 5f);
            Assert.Empty(Engine.Errors);
        }
    }
}
