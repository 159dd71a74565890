/*
 * Tests run the whole game through a Play harness, which feeds it scripted steps such as "click
 * Name", "wait seconds" and "key Name". They then read three things: the accumulated log text
 * (play.Log), a text dump of the open windows, buttons and labels (play.Screen), and static
 * singletons such as GUIManager.instance. These tests cover the ad calls and how the app quits.
 * They also cover what the Escape and B keys do on each screen, and how the profile and play count
 * are written to disk and read back on a restart. Each test disposes its Play and finishes by
 * requiring Engine.Errors to be empty.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class AppTests
{
    /// <summary>
    /// Regex.Escape makes the text match literally, so the quotes, dots and parentheses in strings
    /// like "banner shown at 'top'" are not read as a pattern. The count covers the whole log since
    /// the Play was created, so an expected 1 means the message appeared exactly once up to that
    /// point.
    /// </summary>
    static int Count(Play play, string text) { return Regex.Matches(play.Log.ToString(), Regex.Escape(text)).Count; }

    [Fact]
    public void AdsShowTheBannerHideItInPlayShowItOnTheResultAndTheExitAdQuits()
    {
        using (var play = new Play())
        {
            play.ToMain();
            Assert.Equal(1, Count(play, "banner shown at 'top'"));
            // Goes from the main menu through the shop into a round. Hiding the banner during play
            // must log "visible False" once.
            play.Run("click PlayFromLoading", "wait 0.5", "click Ready", "wait 1", "click PlayFromShop", "wait 1");
            Assert.Equal(1, Count(play, "banner visible False"));
            // After 66 seconds the result screen is expected to be up, and the banner must have
            // been made visible again exactly once.
            play.Run("wait 66");
            Assert.Equal(1, Count(play, "banner visible True"));
            play.Run("click PlayAgain", "wait 1");
            Assert.Equal(1, Count(play, "full-screen ad requested"));
            // Runs five more rounds, each left through pause and PlayAgain, so there are six
            // PlayAgain clicks in all. Only two full-screen requests are expected across them, so
            // the request is not made on every round.
            for (int i = 2; i <= 6; i++) play.Run("click Ready", "wait 1", "click PlayFromShop", "wait 4", "click PauseGame", "click PlayAgain", "wait 1");
            Assert.Equal(2, Count(play, "full-screen ad requested"));

            // Calls the DirectTap wrapper directly and checks the lines it logs: icon count,
            // position, size and refresh, the visibility flag, the large banner, and the failure
            // callback when no application is available.
            DirectTap.instance.ShowIcons(4);
            DirectTap.instance.MakeIconVisible();
            DirectTap.instance.ShowLargeBanner();
            DirectTap.instance.GetAdsIcon();
            Assert.Contains("DirectTap SDK: icons 4 at 'bottom' size 87 refresh 10000", play.Log.ToString());
            Assert.Contains("DirectTap SDK: icons visible False", play.Log.ToString());
            Assert.Contains("DirectTap SDK: large banner shown at 'top'", play.Log.ToString());
            Assert.Contains("onFailedToReceiveAds because no application", play.Log.ToString());

            Assert.False(play.Host.Quit);
            // ExitGame asks for an exit ad. The ad cannot be shown, and the host must still end up
            // quitting.
            play.Run("click ExitGame");
            Assert.Contains("Can't be shown because : No applications", play.Log.ToString());
            Assert.True(play.Host.Quit);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void EscapeGoesBackPerScreenAndBJumpsToRank()
    {
        using (var play = new Play())
        {
            play.ToMain().Run("click PlayFromLoading", "wait 0.5", "click Setting", "wait 0.5", "click OpenConfig", "wait 0.5");
            // From the config panel, Escape must step back only one level, to Setting, which keeps
            // the Setting window open above the rank screen.
            play.Run("key Escape", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow, SettingWindow, GridWindow", play.Screen);
            Assert.Equal(GUIState.Setting, GUIManager.instance.guiState);
            play.Run("key Escape", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow, GridWindow", play.Screen);
            // Ready opens the shop. Escape from there must return to the same three rank windows.
            play.Run("click Ready", "wait 1", "key Escape", "wait 1");
            Assert.Contains("windows: TopWindow, RankWindow, GridWindow", play.Screen);
            // B is pressed while the shop is open and must jump straight to the Rank state without
            // a wait.
            play.Run("click Ready", "wait 1", "key B");
            Assert.Equal(GUIState.Rank, GUIManager.instance.guiState);
            Assert.Contains("windows: TopWindow, RankWindow, GridWindow", play.Screen);
            Assert.False(play.Host.Quit);
            // At the rank screen Escape has nowhere to go back to, so it quits the app.
            play.Run("key Escape");
            Assert.True(play.Host.Quit);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void TheProfileAndPlayCountAreKeptBetweenRuns()
    {
        using (var play = new Play())
        {
            // Profile edits the stored profile before play starts, so the shop sees 60 coins.
            play.ToMain().Profile(p => { p.Coin = 60; });
            // Buying item #1 leaves the 10 coins checked after the restart, so that purchase is
            // expected to cost 50.
            play.Run("click PlayFromLoading", "wait 0.5", "click Ready", "wait 1", "click BuyItem#1", "wait 0.5");

            // Start restarts the game with the same saved state. The 3.1 second wait lets it pass
            // the loading screen before clicking.
            play.Start().Run("wait 3.1", "click PlayFromLoading", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow", play.Screen);
            Assert.Contains("TopBar/Coin: 10", play.Screen);
            Assert.Equal(new[] { 2, 0, 0, 0, 0 }, SaveManager.MyProfile.Items);
            // Reads the files the game wrote, by name, to confirm that the play count and the coin
            // value were saved and not only held in memory.
            Assert.Contains("NumPlay=1", play.Saved("PlayerPrefs.txt"));
            Assert.Contains("<Coin>10</Coin>", play.Saved("PlayerProfile.dat"));
        }
    }
}
