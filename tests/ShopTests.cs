/*
 * Shop checks: the item list, level locks, buying with coins, and the ways back to the rank list.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ShopTests
{
    [Fact]
    public void TheShopListsFiveItemsLocksThoseAboveTheLevelSellsForCoinsAndFlipsBack()
    {
        using (var play = new Play())
        {
            // At level 3 the last two items are locked and their buy buttons disabled. The details
            // shown are the big bomb's, priced 150.
            play.ToMain().Profile(p => { p.Level = 3; p.Coin = 120; });
            play.Run("click PlayFromLoading", "wait 0.5", "click Ready", "wait 1");
            string screen = play.Screen;
            Assert.Contains("windows: TopWindow, ShopWindow", screen);
            Assert.Contains("GridItemShop: Paint Bomb, Color Splash Bomb, Color Bomb, Big Bomb [locked], Linear Bomb [locked]", screen);
            Assert.Contains("ItemBlock(Clone)/Description: Drops a big bomb on the board", screen);
            Assert.Contains("ItemBlock(Clone)/Price: 150", screen);
            Assert.Contains("BuyItem, BuyItem, BuyItem, BuyItem (disabled), BuyItem (disabled)", screen);

            // The second item costs 100 of the 120 coins, leaving 20 and setting its count to 1.
            // The first item, already at 1, can't be bought with 20 coins and keeps its count.
            play.Run("click BuyItem#2", "wait 0.5");
            Assert.Contains("TopBar/Coin: 20", play.Screen);
            SaveManager.LoadProfile();
            Assert.Equal(20, SaveManager.MyProfile.Coin);
            Assert.Equal(new[] { 1, 1, 0, 0, 0 }, SaveManager.MyProfile.Items);
            Assert.DoesNotContain("Not enough coin", play.Screen);

            play.Run("click BuyItem#1", "wait 0.1");
            Assert.Contains("ShopWindow/NotEnoughCoin: Not enough coin", play.Screen);
            SaveManager.LoadProfile();
            Assert.Equal(1, SaveManager.MyProfile.Items[0]);

            play.Run("click BackFromShop", "wait 1");
            Assert.Contains("windows: TopWindow, RankWindow", play.Screen);
            // Escape in the shop returns to the rank list, as BackFromShop does.
            play.Run("click Ready", "wait 1", "key Escape", "wait 1");
            Assert.Contains("windows: TopWindow, RankWindow", play.Screen);
            Assert.Equal(GUIState.Rank, GUIManager.instance.guiState);
            Assert.Empty(Engine.Errors);
        }
    }
}
