/*
 * End-of-round checks, each driven through the host's typed commands: the timer is run down to
 * zero, then the result window, the reloaded profile and the log are read. Board.Paint fixes the
 * colours first, so the points a tap earns are known in advance.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ResultTests
{
    [Fact]
    public void AtZeroTheResultShowsScoresEarningsAndLevelUpsSavesThemAndPostsTheScore()
    {
        // The graph gives the signed-in player a stored score of 5 and one friend at 50, so the
        // new total of 101 must move the player to first place in the rank list.
        string graph = Play.GraphFile("{\"me\":{\"id\":\"1\",\"name\":\"Ann\",\"score\":5},\"friends\":[{\"id\":\"2\",\"name\":\"Ben\",\"score\":50}]}");
        using (var play = new Play(graph))
        {
            // Exp 995 sits just below a level-up. The 10 exp earned brings it to 1005, which the
            // saved profile holds as level 2 with 5 left, and coins go from 7 to 17.
            play.ToMain().Profile(p => { p.Exp = 995; p.Coin = 7; });
            play.Run("click PlayFromLoading", "wait 0.5", "click LoginFacebook", "wait 1");
            play.Run("click Ready", "wait 1", "click PlayFromShop", "wait 4.5");
            // Ten connected colour-1 tiles starting at (1,1) score 100 in one tap. The three at
            // column 6 form a separate group that the tap does not reach.
            Board.Paint((1, 1), (1, 2), (1, 3), (1, 4), (1, 5), (1, 6), (2, 1), (2, 2), (2, 3), (2, 4), (6, 1), (6, 2), (6, 3));
            // After 58 more seconds the round is still running, and the next 5 seconds pass zero
            // and bring up the result.
            play.Run("tap 1 1", "wait 58");
            Assert.Contains("windows: GridWindow, GameWindow", play.Screen);
            play.Run("wait 5");
            string screen = play.Screen;
            Assert.Contains("windows: TopWindow, ResultWindow", screen);
            Assert.Contains("ResultWindow/MyScore: 100", screen);
            // A 0.5% bonus on 100 gives 1 point, for a total of 101. That total is also the new
            // best score, so the new-high-score marker is on.
            Assert.Contains("ResultWindow/Bonus: (0.5%):", screen);
            Assert.Contains("ResultWindow/BonusScore: 1", screen);
            Assert.Contains("ResultWindow/TotalScore: 101", screen);
            Assert.Contains("ResultWindow/BestScore: 101", screen);
            Assert.Contains("EarnCoin/EarnCoinValue: 10", screen);
            Assert.Contains("EarnExp/EarnExpValue: 10", screen);
            Assert.Contains("TopBar/Level: 2", screen);
            Assert.Contains("TopBar/Coin: 17", screen);
            Assert.True(GUIManager.instance.resultClass.newHighScoreObj.activeSelf);
            Assert.Contains("buttons: PlayAgain", screen);
            Assert.DoesNotContain("(disabled)", screen);
            // Reloading from disk shows the result was saved, not only displayed.
            SaveManager.LoadProfile();
            Assert.Equal(new[] { 101, 2, 5, 17 }, new[] { SaveManager.MyProfile.BestScore, SaveManager.MyProfile.Level, SaveManager.MyProfile.Exp, SaveManager.MyProfile.Coin });
            Assert.Contains("post score: 101", play.Log.ToString());
            Assert.DoesNotContain("GET FRIEND FALSE", play.Log.ToString());

            // Play Again leads to the rank list, where the player's row now shows the posted 101.
            play.Run("click PlayAgain", "wait 1");
            Assert.Contains("windows: TopWindow, RankWindow", play.Screen);
            Assert.Contains("GridFriend: Ann [rank1], Ben [rank2]", play.Screen);
            Assert.Contains("Ann/Score: 101", play.Screen);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void BombsLeftAtZeroBurstBeforeTheResult()
    {
        // A big bomb is left on the board and the time is set to 0.05 seconds. The bomb is gone
        // 0.2 seconds later, and the result shows 190 points with no tap made.
        using (var play = new Play().StartRound())
        {
            Board.Paint((6, 1), (6, 2), (6, 3));
            ColorHexagon bomb = Board.Hex(4, 3);
            bomb.ChangeToSpecialItem(BlockType.BigBomb, SpecialBlock.Color, bomb.ID);
            GameManager.instance.time = 0.05f;
            play.Run("wait 0.2");
            Assert.True(bomb == null);
            play.Run("wait 1.5");
            Assert.Contains("ResultWindow/MyScore: 190", play.Screen);
        }
    }

    [Fact]
    public void PauseStopsTheTimerResumeGoesOnRetryDealsANewRoundAndPlayAgainGoesToRank()
    {
        using (var play = new Play().StartRound())
        {
            Board.Paint((1, 1), (1, 2), (1, 3), (6, 1), (6, 2), (6, 3));
            play.Run("tap 1 1", "click PauseGame", "wait 1");
            Assert.Contains("windows: GridWindow, GameWindow, PauseWindow", play.Screen);
            Assert.Equal(GameState.Pause, GameManager.instance.gameState);
            // While paused, two seconds pass without the time changing. After Resume, one second
            // lowers it by more than 0.9.
            float paused = GameManager.instance.time;
            play.Run("wait 2");
            Assert.Equal(paused, GameManager.instance.time);
            play.Run("click ResumeGame", "wait 1");
            Assert.Contains("windows: GridWindow, GameWindow\n", play.Screen);
            Assert.True(GameManager.instance.time < paused - 0.9f);

            ColorHexagon old = Board.Hex(4, 4);
            // With 12.1 seconds left, the time-out loop is playing within 0.2 seconds. Retry must
            // destroy the old tiles, reset the score and restart the countdown at 3, and four
            // seconds later the first audio channel no longer holds that loop.
            GameManager.instance.time = 12.1f;
            play.Run("wait 0.2");
            Assert.Contains("audio: timeOut (loop)", play.Screen);
            play.Run("click PauseGame", "click Retry", "wait 0.5");
            Assert.True(old == null);
            Assert.Contains("GameWindow/Score: 0", play.Screen);
            Assert.Contains("CountdownLabel: 3", play.Screen);
            play.Run("wait 4");
            Assert.Equal(GameState.Playing, GameManager.instance.gameState);
            Assert.Contains("audio: - vol", play.Screen);

            play.Run("click PauseGame", "click PlayAgain", "wait 1");
            Assert.Contains("windows: TopWindow, RankWindow, GridWindow", play.Screen);
            Assert.Equal(GUIState.Rank, GUIManager.instance.guiState);
            Assert.Equal(GameState.Lobby, GameManager.instance.gameState);
            Assert.Empty(Engine.Errors);
        }
    }
}
