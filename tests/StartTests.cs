/*
 * Start-up timing: the splash gives way to the loading screen between 2.9 and 3.1 seconds, and the
 * logo animation is on at 6.2 seconds and off by 6.7.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void SplashWaitsThreeSecondsThenMainOpensOnTheLoadingScreenWithItsLogoLooping()
    {
        using (var play = new Play())
        {
            play.Run("wait 2.9");
            Assert.Contains("windows: SplashWindow", play.Screen);
            play.Run("wait 0.2");
            Assert.Contains("windows: LoadingWindow", play.Screen);
            var logo = GameHost.Find("Logo").GetComponent<UISpriteAnimation>();
            play.Run("wait 3.1");
            Assert.True(logo.enabled);
            play.Run("wait 0.5");
            Assert.False(logo.enabled);
            Assert.Empty(Engine.Errors);
        }
    }
}
