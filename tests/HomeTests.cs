/*
 * Drives the home and car-choice scenes through clicks and the back key. The tests check panel
 * visibility, settings kept in PlayerPrefs, button sprite names and the printed banner, sound,
 * music and ad lines.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HomeTests : GameTest
{
    [Fact]
    public void HomeStartShowsBannerStoredStatesMusicAndTheEntranceAdOnTheFirstEntryOnly()
    {
        // With sound stored off, the Sound sprite starts as btnSoundOff and no click sound appears
        // among the start lines.
        PlayerPrefs.SetInt(Const.SOUND, 0);
        Launch(folder: Ads);

        // Exact order matters: the banner comes first, then music, then the entrance interstitial
        // and its close.
        Assert.Equal(new[] { "banner shown", "music play background", "AdMob interstitial shown admob-interstitial-1", "AdMob interstitial closed" },
            Take().Split('\n', System.StringSplitOptions.RemoveEmptyEntries));
        Assert.Equal("btnSoundOff", Sprite("Sound").name);
        Assert.Equal("btnMusicOn", Sprite("Music").name);
        Assert.False(Object("CrossPromotion").activeSelf);
        Run("wait 6");
        Assert.True(Object("CrossPromotion").activeSelf);

        // Coming back home in the same launch shows no entrance ad; only Launch clears the entered
        // flag.
        Run("click ChooseCars", "click OK");
        Assert.DoesNotContain("interstitial", Take());
    }

    [Fact]
    public void InfoPanelsOpenWithTheBannerAndBackClosesThem()
    {
        Launch();
        Run("click Menu");
        // Each panel shows the banner while open, and Back hides it again.
        foreach (var (button, panel) in new[] { ("Info", "InfoPanel"), ("Licence", "LicencePanel"), ("HowToPlay", "HowToPlayPanel") })
        {
            Take();
            Run("click " + button);
            Assert.True(Object(panel).activeSelf);
            Assert.Contains("banner shown", Take());
            Run("click Back");
            Assert.False(Object(panel).activeSelf);
            Assert.Contains("banner hidden", Take());
        }
    }

    [Fact]
    public void MenuTogglesAndTheExitDialogShowsTheExitAdClosesOnNoAndQuitsOnYes()
    {
        Launch();
        Take();
        Run("click Menu");
        Assert.True(Object("MenuPanel").activeSelf);
        // Opening the menu plays the click and hides the banner; closing it shows the banner
        // again.
        Assert.Equal("sound button\nbanner hidden\n", Take());
        Run("click Menu");
        Assert.False(Object("MenuPanel").activeSelf);
        Assert.Equal("sound button\nbanner shown\n", Take());

        // With nothing open, escape opens the exit dialog, which hides the banner and shows an
        // interstitial.
        Run("key escape");
        Assert.True(Object("ExitPanel").activeSelf);
        Assert.Contains("banner hidden\nHeyzap interstitial shown", Take());
        Run("click No");
        Assert.False(Object("ExitPanel").activeSelf);
        Assert.Contains("banner shown", Take());

        Run("click Menu", "click Exit", "click Yes");
        Assert.True(Application.quitting);
        Assert.Contains("quit", Take());
    }

    [Fact]
    public void BackKeyClosesThePanelThenTheExitDialogThenTheMenuThenOpensTheExitDialog()
    {
        Launch();
        // Escape closes only the innermost open layer: first the panel, then the exit dialog with
        // the banner still hidden, then the menu with the banner back. Only after that does it
        // open the exit dialog.
        Run("click Menu", "click Licence", "key escape");
        Assert.False(Object("LicencePanel").activeSelf);
        Assert.True(Object("MenuPanel").activeSelf);

        Run("click Exit");
        Take();
        Run("key escape");
        Assert.False(Object("ExitPanel").activeSelf);
        Assert.True(Object("MenuPanel").activeSelf);
        Assert.DoesNotContain("banner shown", Take());

        Run("key escape");
        Assert.False(Object("MenuPanel").activeSelf);
        Assert.Contains("banner shown", Take());

        Run("key escape");
        Assert.True(Object("ExitPanel").activeSelf);
        Assert.Contains("Heyzap interstitial shown", Take());
    }

    [Fact]
    public void SoundToggleIsStoredChangesItsSpriteAndClicksOnlyWhenTurnedOn()
    {
        Launch();
        Take();
        // Turning sound off prints nothing because the click itself is now silent, while turning
        // it back on prints the click.
        Run("click Sound");
        Assert.Equal(0, PlayerPrefs.GetInt(Const.SOUND, 1));
        Assert.Equal("btnSoundOff", Sprite("Sound").name);
        Assert.Equal("", Take());

        Run("click Sound");
        Assert.Equal(1, PlayerPrefs.GetInt(Const.SOUND, 1));
        Assert.Equal("btnSoundOn", Sprite("Sound").name);
        Assert.Equal("sound button\n", Take());
    }

    [Fact]
    public void MusicToggleIsStoredChangesItsSpriteAndStopsOrPlaysTheMusic()
    {
        Launch();
        Take();
        Run("click Music");
        Assert.Equal(0, PlayerPrefs.GetInt(Const.MUSIC, 1));
        Assert.Equal("btnMuscOff", Sprite("Music").name);
        Assert.Contains("music stop background", Take());

        Run("click Music");
        Assert.Equal("btnMusicOn", Sprite("Music").name);
        Assert.Contains("music play background", Take());
    }

    [Fact]
    public void PlayChooseCarsAndPrivacyButtons()
    {
        Launch();
        // Each button is judged by which component the newly loaded scene holds.
        Run("click Play");
        Assert.Contains(Engine.Objects, o => o.GetComponent<GameMenager>() != null);

        Launch();
        Run("click ChooseCars");
        Assert.Contains(Engine.Objects, o => o.GetComponent<ChooseCars>() != null);
        Run("key escape", "click Menu");
        Take();
        Run("click Privacy");
        Assert.Equal("open URL https://www.studio.example/privacy-policy\n", Take());
    }

    /// <summary>
    /// Active objects whose names start with Car_, in Engine.Objects order; the bracketed number
    /// matches the stored choice for that side.
    /// </summary>
    static string[] ShownCars() => Engine.Objects.Where(o => o.activeInHierarchy && o.name.StartsWith("Car_")).Select(o => o.name).ToArray();

    [Fact]
    public void CarChoiceIsStoredRestoredAndShowsExactlyOneCarASide()
    {
        // CAR_1 is left unset, so that side shows car 0.
        PlayerPrefs.SetInt(Const.CAR_2, 2);
        Launch();
        Run("click ChooseCars");
        Assert.Equal(new[] { "Car_1[0]", "Car_2[2]" }, ShownCars());

        // Two choices on one side leave only the last one stored and shown.
        Run("click ChooseCar_1(1)", "click ChooseCar_1(2)");
        Assert.Equal(2, PlayerPrefs.GetInt(Const.CAR_1));
        Assert.Equal(new[] { "Car_1[2]", "Car_2[2]" }, ShownCars());

        // Both OK and escape return home, and the choice survives the round trip.
        Run("click OK");
        Assert.Contains(Engine.Objects, o => o.GetComponent<HomePage>() != null);
        Run("click ChooseCars");
        Assert.Equal(new[] { "Car_1[2]", "Car_2[2]" }, ShownCars());
        Run("key escape");
        Assert.Contains(Engine.Objects, o => o.GetComponent<HomePage>() != null);
    }

    [Fact]
    public void SoundAndMusicFollowTheirSettingsAcrossScenes()
    {
        Launch();
        Take();
        // A scene change neither restarts the music nor plays clicks once sound is off. The coin
        // on a caught circle stays silent too.
        Run("click Sound", "click ChooseCars", "click OK");
        var printed = Take();
        Assert.DoesNotContain("sound", printed);
        Assert.DoesNotContain("music", printed);

        Run("click Play");
        Drop(false, -2.2f);
        Run("wait 0.1");
        Assert.Equal("1", Text("PlayScore"));
        Assert.DoesNotContain("sound", Take());
    }
}
