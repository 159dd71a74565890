/*
 * Rule checks that call game methods directly instead of tapping, covering scoring, result
 * rewards, hex neighbours, column refill, flood fill, fever, clock bomb timing, paint data and
 * friend filtering. All but the paint data check run inside a Play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    static int Score() { return GameManager.instance.GetScore(); }

    [Fact]
    public void ScoreTiersByChainLengthAndTheBonusBombDoublesOneTouch()
    {
        using (var play = new Play().ToMain())
        {
            // Points added per chain length: 2 gives 20 while 3 gives only 6, 4 gives 8, 5 gives
            // 20, 9 gives 36 and 10 gives 100. A chain of 0 adds nothing.
            var expected = new Dictionary<int, int> { { 0, 0 }, { 2, 20 }, { 3, 6 }, { 4, 8 }, { 5, 20 }, { 9, 36 }, { 10, 100 } };
            foreach (var pair in expected)
            {
                int before = Score();
                GameManager.numberOfItemsPoppedInaRow = pair.Key;
                GameManager.instance.AddScore();
                Assert.Equal(pair.Value, Score() - before);
            }
            Assert.Equal(3, GameManager.instance.levelScore);
            // With the bonus-bomb flag on, a chain of three earns 12 instead of 6. The flag clears
            // after that one use, and levelScore falls from 3, left by the chain of ten, to 1.
            ControlBlock.instance.destroyBonusBomb = true;
            int start = Score();
            GameManager.numberOfItemsPoppedInaRow = 3;
            GameManager.instance.AddScore();
            Assert.Equal(12, Score() - start);
            Assert.False(ControlBlock.instance.destroyBonusBomb);
            Assert.Equal(1, GameManager.instance.levelScore);
            Assert.Equal(GUIManager.instance.inGameClass.scoreLabel.text, Score().ToString());
        }
    }

    [Fact]
    public void ResultGivesATenthOfTheScoreAsCoinsAndExpALevelBonusAndLevelsUpOnlyPastTheMaximum()
    {
        using (var play = new Play().ToMain())
        {
            // Level 20, exp 2990 and best score 500 are set before scoring. The chain of ten then
            // makes a round score of 100, and the result is read back only after a 4-second wait.
            play.Profile(p => { p.Level = 20; p.Exp = 2990; p.BestScore = 500; });
            GameManager.instance.SetCommonData();
            GameManager.numberOfItemsPoppedInaRow = 10;
            GameManager.instance.AddScore();
            GameManager.instance.gameState = GameState.GameOver;
            GameManager.instance.SetResultData();
            play.Run("wait 4");
            SaveManager.LoadProfile();
            // Saved afterwards: level 22, exp 1000, coins 10 (a tenth of 100), and best score
            // still 500 because 110 is below it.
            Assert.Equal(new[] { 22, 1000, 10, 500 }, new[] { SaveManager.MyProfile.Level, SaveManager.MyProfile.Exp, SaveManager.MyProfile.Coin, SaveManager.MyProfile.BestScore });
            // At this level the bonus is 10%, so 100 gains 10 for a total of 110, with no
            // new-high-score marker.
            Assert.Equal("(10%):", GUIManager.instance.resultClass.lblBonus.text);
            Assert.Equal("10", GUIManager.instance.resultClass.lblBonusScore.text);
            Assert.Equal("110", GUIManager.instance.resultClass.lblTotalScore.text);
            Assert.Equal("500", GUIManager.instance.resultClass.lblBestScore.text);
            Assert.False(GUIManager.instance.resultClass.newHighScoreObj.activeSelf);
            Assert.Equal("22", GUIManager.instance.commonClass.lblLevel.text);
        }
    }

    [Fact]
    public void NeighboursFollowColumnParityAndStopAtTheEdges()
    {
        using (var play = new Play().StartRound())
        {
            // Check expects the six neighbours in the order up, upper right, lower right, down,
            // lower left, upper left, with null where the board ends.
            void Check(int c, int r, params (int c, int r)?[] expected)
            {
                Assert.Equal(expected.Select(e => e.HasValue ? Board.Hex(e.Value.c, e.Value.r) : null), Board.Hex(c, r).adjacentItems);
            }
            // Side neighbours follow column parity. Odd column 3 at row 3 touches rows 3 and 4 of
            // columns 2 and 4, while even column 4 at row 3 touches rows 2 and 3 of columns 3 and
            // 5.
            Check(3, 3, (3, 2), (4, 3), (4, 4), (3, 4), (2, 4), (2, 3));
            Check(4, 3, (4, 2), (5, 2), (5, 3), (4, 4), (3, 3), (3, 2));
            // Row 1 has no up neighbour, and in even columns it loses the upper side pair as well.
            // Row 6 has no down neighbour, and in odd columns it loses the lower pair. Column 1
            // has no left side and column 7 no right side.
            Check(3, 1, null, (4, 1), (4, 2), (3, 2), (2, 2), (2, 1));
            Check(4, 1, null, null, (5, 1), (4, 2), (3, 1), null);
            Check(3, 6, (3, 5), (4, 6), null, null, null, (2, 6));
            Check(4, 6, (4, 5), (5, 5), (5, 6), null, (3, 6), (3, 5));
            Check(1, 1, null, (2, 1), (2, 2), (1, 2), null, null);
            Check(1, 3, (1, 2), (2, 3), (2, 4), (1, 4), null, null);
            Check(1, 6, (1, 5), (2, 6), null, null, null, null);
            Check(7, 1, null, null, null, (7, 2), (6, 2), (6, 1));
            Check(7, 4, (7, 3), null, null, (7, 5), (6, 5), (6, 4));
            Check(7, 6, (7, 5), null, null, null, null, (6, 6));
        }
    }

    [Fact]
    public void ClearingKeepsUnavailableRowsInPlaceAndRefillsAroundThem()
    {
        using (var play = new Play().StartRound())
        {
            // Column index 2 gets an unavailable slot at index 1, and its tiles at indices 2 and 4
            // are burst.
            ColumnScript column = ColumnManager.instance.gameColumns[2];
            List<ColorHexagon> list = column.ColorHexagonsList;
            Object.Destroy(list[1].gameObject);
            list[1] = null;
            column.itemAvailability = new[] { 1, 0, 1, 1, 1, 1 };
            ColorHexagon h0 = list[0], h3 = list[3], h5 = list[5];
            list[2].burst = true;
            list[4].burst = true;
            column.DeleteBurstedItems();
            // Deleting keeps the null for the unavailable slot, so four entries remain and two new
            // tiles are needed.
            Assert.Equal(new[] { h0, null, h3, h5 }, column.ColorHexagonsList);
            Assert.Equal(2, column.GetNumberOfItemsToAdd());
            column.AddMissingItems();
            List<ColorHexagon> after = column.ColorHexagonsList;
            Assert.Equal(6, after.Count);
            Assert.Null(after[1]);
            // After the refill, h0, h3 and h5 sit at indices 3 to 5, new tiles take 0 and 2, and
            // index 1 stays null. Each tile's indexInColumn matches its place.
            Assert.Equal(new[] { h0, h3, h5 }, after.Skip(3));
            Assert.True(after[0] != null && after[2] != null);
            Assert.Equal(new[] { 0, 2, 3, 4, 5 }, after.Where(h => h != null).Select(h => h.indexInColumn));

            h3.burst = true;
            h3.priority = 2;
            h5.burst = true;
            h5.priority = 1;
            // With 2 passed, the burst tile of priority 2 is removed while the burst tile of
            // priority 1 stays.
            column.DeleteBurstedItems(2);
            Assert.DoesNotContain(h3, column.ColorHexagonsList);
            Assert.Contains(h5, column.ColorHexagonsList);

            ColumnScript sparse = ColumnManager.instance.gameColumns[4];
            for (int r = 1; r < 6; r++)
            {
                Object.Destroy(sparse.ColorHexagonsList[r].gameObject);
                sparse.ColorHexagonsList[r] = null;
            }
            // Column index 4 keeps only slot 0 available. With the linear-bomb flag set for that
            // column, the refill makes its single tile a LinearBomb and leaves the other slots
            // null.
            sparse.itemAvailability = new[] { 1, 0, 0, 0, 0, 0 };
            sparse.ColorHexagonsList[0].burst = true;
            sparse.DeleteBurstedItems();
            ControlBlock.instance.makeLinearBomb = true;
            GameOperations.instance.randomColumnIndexToMakeLinearBomb = 4;
            sparse.AddMissingItems();
            Assert.Equal(BlockType.LinearBomb, sparse.ColorHexagonsList[0].blockType);
            Assert.All(sparse.ColorHexagonsList.Skip(1), Assert.Null);
        }
    }

    [Fact]
    public void TheFloodFillTakesSameColourPlainBonusAndClockTilesButStopsAtOtherColoursAndBombs()
    {
        using (var play = new Play().StartRound())
        {
            // Tapping (1,1) clears the three colour-1 tiles in column 1 and the bonus bomb at
            // (2,1). It stops at the linear bomb at (1,4) and at (2,2), which has another colour.
            // Four tiles score 8, and the bonus bomb doubles that to 16.
            Board.Paint((1, 1), (1, 2), (1, 3), (1, 4), (2, 1), (6, 1), (6, 2), (6, 3));
            Board.Hex(1, 4).blockType = BlockType.LinearBomb;
            Board.Hex(2, 1).blockType = BlockType.BonusBomb;
            ColorHexagon[] group = { Board.Hex(1, 1), Board.Hex(1, 2), Board.Hex(1, 3), Board.Hex(2, 1) };
            ColorHexagon bomb = Board.Hex(1, 4), other = Board.Hex(2, 2);
            play.Run("tap 1 1", "wait 0.1");
            Assert.All(group, h => Assert.True(h == null));
            Assert.True(bomb != null && other != null);
            Assert.Equal(16, GameManager.instance.GetScore());
        }
    }

    [Fact]
    public void SixChainedClearsStartFeverWhichWidensTapsAndEndsWhenTapsStop()
    {
        using (var play = new Play().StartRound())
        {
            // Column 1's first background sprite shows the fever state: it reads grid normally and
            // fever-block during fever.
            UISprite anchor = GameHost.Find("Column1(Clone)").transform.Find("Sprite1").GetComponent<UISprite>();
            // Seven groups of three are cleared 0.8 s apart. The sprite still reads grid before
            // the seventh tap and fever-block after it.
            for (int i = 0; i < 7; i++)
            {
                Assert.Equal("grid", anchor.spriteName);
                Board.Paint((4, 2), (4, 3), (4, 4), (6, 1), (6, 2), (6, 3));
                play.Run("tap 4 3", "wait 0.8");
            }
            Assert.Equal("fever-block", anchor.spriteName);
            Assert.Contains("startFever", play.Screen);
            int before = GameManager.instance.GetScore();
            Board.Paint((4, 2), (4, 3), (4, 4), (6, 1), (6, 2), (6, 3));
            // During fever the same three-tile tap scores 130 instead of 6. Three seconds without
            // a tap end fever and reset the combo.
            play.Run("tap 4 3", "wait 0.5");
            Assert.Equal(130, GameManager.instance.GetScore() - before);
            play.Run("wait 3");
            Assert.Equal("grid", anchor.spriteName);
            Assert.Equal(0, ControlBlock.instance.countCombo);
        }
    }

    [Fact]
    public void TheClockBombSecondIsDrawnFromSixToFiftyFour()
    {
        using (var play = new Play().ToMain())
        {
            var seconds = new HashSet<int>();
            // Two thousand draws are pooled; the smallest second seen must be 6 and the largest
            // 54.
            for (int i = 0; i < 2000; i++)
            {
                ControlBlock.instance.RandomClockBomb();
                seconds.UnionWith(ControlBlock.instance.timeToAppear);
            }
            Assert.Equal(6, seconds.Min());
            Assert.Equal(54, seconds.Max());
        }
    }

    [Fact]
    public void PaintDataIsParsedByPictureIndexAndAnIndexOutOfRangeFallsBackToTheFirst()
    {
        // Index 1 loads data with 3 pictures whose rows 0 and 1 are all 1s and all 2s. Indices 3
        // and -1 fall back to the first picture, seen through row 5 reading 1,2,3,4,5,1,2.
        PaintBombData.LoadDataFromLocal(1);
        Assert.Equal(3, PaintBombData.numberOfPicture);
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, Enumerable.Range(0, 7).Select(c => PaintBombData.map[0, c]));
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2, 2 }, Enumerable.Range(0, 7).Select(c => PaintBombData.map[1, c]));
        foreach (int outside in new[] { 3, -1 })
        {
            PaintBombData.LoadDataFromLocal(outside);
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 1, 2 }, Enumerable.Range(0, 7).Select(c => PaintBombData.map[5, c]));
        }
    }

    [Fact]
    public void FilterFriendRemovesTheFriendsWhoHavePlayed()
    {
        using (var play = new Play().ToMain())
        {
            FacebookManager fb = FacebookManager.Instance;
            fb.listPlayed = new FacebookListPlayed();
            // Friends 1 and 3 have played, so filtering leaves only friend 2.
            foreach (string id in new[] { "1", "3" }) fb.listPlayed.data.Add(new FacebookPlayed { user = new FacebookFriend { id = id, name = id } });
            fb.listFriend = new FacebookListFriend();
            foreach (string id in new[] { "1", "2", "3" }) fb.listFriend.data.Add(new FacebookFriend { id = id, name = id });
            fb.FilterFriend();
            Assert.Equal(new[] { "2" }, fb.listFriend.data.Select(f => f.id));
        }
    }
}
