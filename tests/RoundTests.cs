/*
 * Round start and tap checks, driven through the host's typed commands, with Board.Paint setting
 * known colour groups where a check needs them.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoundTests
{
    [Fact]
    public void PlayFromShopBuildsTheBoardFillsItemSlotsCountsDownAndRunsTheTimer()
    {
        using (var play = new Play())
        {
            // Timeline after PlayFromShop: the countdown shows 3 at 0.5 s, 2 at 1.3 s and GO! at
            // 2.9 s. The state is Playing by 3.7 s, and the clock reads 58 at 5.2 s.
            play.ToMain().Run("click PlayFromLoading", "wait 1", "click Ready", "wait 1", "click PlayFromShop", "wait 0.5");
            Assert.Contains("GridRoot/CountdownLabel: 3", play.Screen);
            Assert.Equal(GameState.Lobby, GameManager.instance.gameState);
            // The board is 7 columns by 6 rows, and row 7 has no tile.
            for (int c = 1; c <= 7; c++) for (int r = 1; r <= 6; r++) Assert.NotNull(Board.Hex(c, r));
            Assert.Null(Board.Hex(1, 7));
            Assert.NotNull(GUIManager.instance.inGameClass.itemRootInGame[0].GetComponentInChildren<ItemObject>());
            play.Run("wait 0.8");
            Assert.Contains("CountdownLabel: 2", play.Screen);
            play.Run("wait 1.6");
            Assert.Contains("CountdownLabel: GO!", play.Screen);
            play.Run("wait 0.8");
            Assert.Equal(GameState.Playing, GameManager.instance.gameState);
            play.Run("wait 1.5");
            Assert.Contains("GameWindow/Time: 58", play.Screen);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void TappingAGroupOfThreeClearsScoresAndRefillsWhileASmallerGroupFails()
    {
        using (var play = new Play().StartRound())
        {
            // (4,4) and (4,5) make a group of only two, so the tap fails. The tile shows its Fail
            // marker, power falls from 50 to under 36 and the combo of 3 is reset to 0.
            Board.Paint((1, 1), (1, 2), (1, 3), (4, 4), (4, 5), (7, 4), (7, 5), (7, 6));
            ControlBlock.instance.countCombo = 3;
            GameManager.instance.power = 50;
            play.Run("tap 4 4");
            Assert.Equal("1!", Board.Sprite(4, 4) + (Board.Hex(4, 4).transform.Find("Fail").gameObject.activeSelf ? "!" : ""));
            Assert.True(GameManager.instance.power < 36);
            Assert.Equal(0, ControlBlock.instance.countCombo);
            // The three column-1 tiles score 6 and leave that column with 3 tiles until the refill
            // a second later.
            play.Run("wait 0.4", "tap 1 2");
            Assert.Contains("GameWindow/Score: 6", play.Screen);
            Assert.Contains("GridRoot/ScoreDynamic: 6", play.Screen);
            Assert.Equal(3, ColumnManager.instance.gameColumns[0].ColorHexagonsList.Count);
            play.Run("wait 1");
            Assert.DoesNotContain("!", play.Screen);
            for (int r = 1; r <= 6; r++) Assert.NotNull(Board.Hex(1, r));
            Assert.Empty(Engine.Errors);
        }
    }
}
