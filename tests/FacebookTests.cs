/*
 * Tests the social sign-in against a fake graph passed in as JSON through Play.GraphFile, and in
 * one test a local RankServer. In that graph the player is Ann with score 5, and the friends are
 * Ben 50, Cat 90, Dan 7 and Eve, who has no score. The friend grid must order players by score and
 * use the profile's best score for the player rather than the graph's. Switching grids, signing
 * out and a login with no graph must leave the expected buttons. After sign-in, the world grid
 * must list entries that were also posted to the ranking server.
 */
using System.IO;
using Facebook;
using UnityEngine;
using Xunit;

public class FacebookTests
{
    const string Graph = "{\"me\":{\"id\":\"1\",\"name\":\"Ann\",\"score\":5},\"friends\":["
        + "{\"id\":\"2\",\"name\":\"Ben\",\"score\":50},{\"id\":\"3\",\"name\":\"Cat\",\"score\":90},"
        + "{\"id\":\"4\",\"name\":\"Dan\",\"score\":7},{\"id\":\"5\",\"name\":\"Eve\"}]}";

    [Fact]
    public void SigningInShowsTheNameAndTheSortedFriendRowsSwitchesGridsAndSigningOutClearsThem()
    {
        using (var play = new Play(Play.GraphFile(Graph)))
        {
            play.ToMain().Profile(p => { p.BestScore = 60; });
            play.Run("click PlayFromLoading", "wait 0.5", "click LoginFacebook", "wait 1");
            string screen = play.Screen;
            Assert.Contains("TopBar/FacebookName: Ann", screen);
            // Ann shows 60 from BestScore, not the graph's 5. The order is therefore Cat 90, Ann
            // 60, Ben 50, Dan 7, and Dan appears with no rank tag.
            Assert.Contains("GridFriend: Cat [rank1], Ann [rank2], Ben [rank3], Dan", screen);
            Assert.Contains("Ann/Score: 60", screen);
            Assert.DoesNotContain("Dan [", screen);
            Assert.Contains("buttons: Ready, Setting, ExitGame, RankWorld", screen);
            Assert.False(GUIManager.instance.rankClass.loadingIcon.activeSelf);

            // Going to the world grid and back must leave the friend grid showing again, with
            // RankWorld as the switch button.
            play.Run("click RankWorld", "click RankFriend", "wait 0.1");
            Assert.Contains("buttons: Ready, Setting, ExitGame, RankWorld", play.Screen);
            Assert.Contains("GridFriend: Cat [rank1]", play.Screen);

            // Signing out from Settings must bring back the LoginFacebook button, remove the
            // friend grid and clear FB.IsLoggedIn.
            play.Run("click Setting", "wait 0.5", "click LogoutFacebook", "click CloseSetting", "wait 0.5");
            Assert.Contains("buttons: Ready, Setting, ExitGame, LoginFacebook, RankWorld", play.Screen);
            Assert.DoesNotContain("GridFriend", play.Screen);
            Assert.False(FB.IsLoggedIn);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void ACancelledLoginShowsTheLoginButtonAgain()
    {
        // With no graph file given, the login does not complete. The button must stay and the
        // loading icon must be hidden.
        using (var play = new Play())
        {
            play.ToMain().Run("click PlayFromLoading", "wait 0.5", "click LoginFacebook", "wait 0.5");
            Assert.Contains("LoginFacebook", play.Screen);
            Assert.False(GUIManager.instance.rankClass.loadingIcon.activeSelf);
        }
    }

    [Fact]
    public void AfterSignInThePlayersInfoGoesToTheRankingServerAndItsListShowsOnRankWorld()
    {
        // Binding to port 0 lets the OS pick a free port. The listener is stopped so that
        // RankServer can bind that port itself.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        int port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        using (var server = new RankServer(port))
        using (var play = new Play(Play.GraphFile(Graph), server.Url))
        {
            play.ToMain().Profile(p => { p.BestScore = 60; });
            // Posts a second player, Zed with score 300, straight to the server, so the world list
            // has two entries when the game fetches it.
            new WWW(server.Url, System.Text.Encoding.UTF8.GetBytes("{\"userid\":\"9\",\"username\":\"Zed\",\"score\":300}"), null);
            play.Run("click PlayFromLoading", "wait 0.5", "click LoginFacebook", "wait 1", "click RankWorld", "wait 0.5");
            // The pattern accepts Zed and Ann as rank 1 and rank 2 in either order.
            Assert.Matches(@"GridWorld: (Zed|Ann) \[rank1\], (Zed|Ann) \[rank2\]", play.Screen);
            Assert.Contains("Zed/Score: 300", play.Screen);
            Assert.Contains("Ann/Score: 60", play.Screen);
            Assert.DoesNotContain("GridFriend", play.Screen);
            Assert.Contains("buttons: Ready, Setting, ExitGame, RankFriend", play.Screen);
            Assert.Empty(Engine.Errors);
        }
    }
}
