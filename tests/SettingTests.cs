/*
 * Settings window checks, each reached from the loading screen through the Setting button: sound
 * sliders and mute toggles, the more-games list, and the offer wall button.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SettingTests
{
    [Fact]
    public void SoundSlidersAndMuteTogglesSetTheVolumesAndAreSavedForTheNextRun()
    {
        using (var play = new Play())
        {
            play.ToMain().Run("click PlayFromLoading", "wait 0.5", "click Setting", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow, SettingWindow", play.Screen);
            play.Run("click OpenConfig", "wait 0.5");
            Assert.Contains("SliderBGM 0.50, SliderSFX 0.50", play.Screen);
            // From starting values of 0.50, raising BGM to 0.8 and muting SFX leaves the first
            // audio channel at 0.80 and the other three at 0.00.
            play.Run("slide SliderBGM 0.8", "click SoundSFX", "wait 0.1");
            Assert.Contains("SoundBGM [on], SoundSFX [muted]", play.Screen);
            Assert.Contains("audio: - vol 0.80; - vol 0.00; - vol 0.00; - vol 0.00", play.Screen);
            play.Run("click CloseConfig", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow, SettingWindow, GridWindow", play.Screen);
            play.Run("click CloseSetting", "wait 0.5");
            Assert.Contains("windows: TopWindow, RankWindow, GridWindow", play.Screen);

            // Start builds a new host on the same data folder. The volumes and toggles from the
            // last run must come back, with the muted SFX slider shown at 0.00.
            play.Start().Run("wait 3.1");
            Assert.Contains("audio: - vol 0.80; - vol 0.00; - vol 0.00; - vol 0.00", play.Screen);
            play.Run("click PlayFromLoading", "wait 0.5", "click Setting", "wait 0.5", "click OpenConfig", "wait 0.5");
            Assert.Contains("SliderBGM 0.80, SliderSFX 0.00", play.Screen);
            Assert.Contains("SoundBGM [on], SoundSFX [muted]", play.Screen);
            Assert.Empty(Engine.Errors);
        }
    }

    [Fact]
    public void MoreGamesAreListedWithoutTheGamesOwnEntryAndAClickOpensTheLink()
    {
        using (var play = new Play())
        {
            // The game's own name is read from the private ApplicationName field of a fresh
            // MoregameManager, so the list can hold an entry that has to be hidden.
            var field = typeof(MoregameManager).GetField("ApplicationName", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            string own = (string)field.GetValue(new GameObject().AddComponent<MoregameManager>());
            string icon = Path.Combine(play.Dir, "icon.png");
            File.WriteAllBytes(icon, new byte[] { 1, 2, 3 });
            string list = Path.Combine(play.Dir, "games.xml");
            // A three-byte icon and a three-game list, with the game's own entry first, are
            // written to the data folder and read through file URLs.
            File.WriteAllText(list, "<r><result>"
                + "<game><id>1</id><name>" + own + "</name><icon_url>file://" + icon + "</icon_url><android_url>market://own</android_url></game>"
                + "<game><id>2</id><name>Hive Run</name><icon_url>file://" + icon + "</icon_url><android_url>market://hive</android_url></game>"
                + "<game><id>3</id><name>Drop</name><icon_url>file://" + icon + "</icon_url><android_url>market://drop</android_url></game>"
                + "</result></r>");
            // The URL is set before Start, so the new host reads this list. Only the other two
            // games are shown, Drop's icon texture holds the three bytes, and clicking Hive Run
            // opens its market link.
            play.Settings.MoreGamesUrl = "file://" + list;
            play.Start().ToMain().Run("click PlayFromLoading", "wait 0.5", "click Setting", "wait 0.5");
            Assert.Contains("GridMoreGame: Hive Run, Drop", play.Screen);
            Assert.Equal(3, ((Texture2D)GameHost.Find("Drop").GetComponent<MoregameObject>().icon.mainTexture).data.Length);
            play.Run("click Hive Run");
            Assert.Contains("Application.OpenURL market://hive", play.Log.ToString());
        }
    }

    [Fact]
    public void OtherGamesOpensTheOfferWall()
    {
        using (var play = new Play())
        {
            // The Other Games click is checked only through the log line it writes.
            play.ToMain().Run("click PlayFromLoading", "wait 0.5", "click Setting", "wait 0.5", "click OtherGames");
            Assert.Contains("Tapjoy: offer wall opened", play.Log.ToString());
        }
    }
}
