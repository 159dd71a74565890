/*
 * Tests the flow from the main menu. On a first run, play opens the tutorial and the social SDK is
 * not initialised. Once NumPlay is set and the game restarts, play opens the rank screen with the
 * login button and the SDK initialises. The second test walks every tutorial step with "press"
 * steps and checks the running score after each demo. It expects finishing to save NumPlay as 1,
 * remove the tutorial UI and leave the game at the Rank state.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void TheFirstPlayOpensTheTutorialAndLaterPlaysOpenRankWithTheLoginButton()
    {
        using (var play = new Play())
        {
            play.ToMain(firstPlay: true).Run("click PlayFromLoading", "wait 1");
            Assert.Contains("windows: TutorialRankWindow", play.Screen);
            Assert.Equal(GUIState.Tutorial, GUIManager.instance.guiState);
            Assert.DoesNotContain("FB.Init", play.Log.ToString());

            // Marks one finished play before restarting, so the new run takes the returning-player
            // path.
            PlayerPrefs.SetInt("NumPlay", 1);
            play.Start().Run("wait 3.1", "click PlayFromLoading", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow, GridWindow", play.Screen);
            Assert.Contains("buttons: Ready, Setting, ExitGame, LoginFacebook, RankWorld", play.Screen);
            Assert.Contains("FB.Init completed", play.Log.ToString());
        }
    }

    [Fact]
    public void TheTutorialWalksEveryStepAndFinishingSavesThePlayCount()
    {
        using (var play = new Play())
        {
            play.ToMain(firstPlay: true).Run("click PlayFromLoading", "wait 2");
            // During the tutorial, Ready stays disabled until the step's press has been made.
            Assert.Contains("Ready (disabled)", play.Screen);
            play.Run("press", "wait 0.5");
            Assert.Contains("upper", play.Screen);
            play.Run("press", "wait 0.5", "click Ready", "wait 3");
            Assert.Contains("windows: TutorialShopWindow", play.Screen);
            Assert.Contains("buttons: Play (disabled)", play.Screen);
            play.Run("press", "wait 1", "click Play", "wait 3");
            Assert.Contains("windows: TutorialMainWindow, TutorialGridWindow", play.Screen);
            play.Run("press", "wait 1", "press", "wait 4");
            Assert.Contains("TutorialMainWindow/Score: 6", play.Screen);
            string[] demos = { "BIG BOMB", "LINEAR BOMB", "COLOR BLOCKS", "COLOR SPLASH", "COLOR OUT" };
            // The expected cumulative scores after each demo: +20, +25, then +15 three times.
            int[] scores = { 26, 51, 66, 81, 96 };
            for (int i = 0; i < demos.Length; i++)
            {
                Assert.Contains(demos[i], play.Screen);
                play.Run("press", "wait 1", "press", "wait 4");
                Assert.Contains("TutorialMainWindow/Score: " + scores[i], play.Screen);
            }
            Assert.Contains("CLOCK BOMB", play.Screen);
            play.Run("press", "wait 1", "press", "wait 4");
            Assert.Contains("PAINT BOMB", play.Screen);
            play.Run("press", "wait 1", "press", "wait 4");
            Assert.Contains("near the end", play.Screen);
            // Row 3 is expected to read 1, 2, 3, 4, 5, 1, 2 across columns 1 to 7. Column 5 is
            // special-cased to 5, and the others use c % 5, so column 6 gives 1. The "!" is added
            // to both sides alike.
            Assert.Equal(Enumerable.Range(1, 7).Select(c => c == 5 ? "5!" : ((c) % 5).ToString() + "!"), Enumerable.Range(1, 7).Select(c => Board.Sprite(c, 3) + "!"));
            play.Run("press", "wait 2");
            Assert.Contains("TutorialResultWindow", play.Screen);
            play.Run("press", "wait 1", "press", "wait 1");
            // Finishing the tutorial must save a play count of 1 and go to the loading screen in
            // the Rank state. It must also destroy the cloned tutorial UI object.
            Assert.Equal(1, PlayerPrefs.GetInt("NumPlay", 0));
            Assert.Contains("windows: LoadingWindow, GridWindow", play.Screen);
            Assert.Equal(GUIState.Rank, GUIManager.instance.guiState);
            Assert.Null(GameHost.Find("TutorialUI(Clone)"));
            Assert.Empty(Engine.Errors);
        }
    }
}
