/*
 * Checks the ad hub's interstitial fallback, the launch counter that spaces interstitials, the
 * fade overlay and the rotating cross-promotion button. Each check launches the game, sometimes
 * after emptying ad fields in setup, and reads the printed lines.
 */
using UnityEngine;
using Xunit;

public class AdTests : GameTest
{
    [Fact]
    public void InterstitialsFallThroughAdMobThenHeyzapThenCrossPromotion()
    {
        // Setup runs before the first two frames, so an empty first AdMob ID already moves the
        // entrance interstitial to Heyzap.
        Launch(ads => ads.AdMobInterstitialID_1 = "");
        Assert.Contains("Heyzap interstitial shown", Take());

        Launch(ads => { ads.AdMobInterstitialID_1 = ""; ads.heyzapPublisherID = ""; }, Ads);
        Assert.DoesNotContain("interstitial shown", Take());
        // Waiting six seconds lets the cross-promotion button come up; with no network ad, the
        // exit dialog opens a cross-promotion ad printed with id -1.
        Run("wait 6", "click Menu", "click Exit");
        Assert.Contains("cross-promotion ad opened -1", Take());
    }

    [Fact]
    public void EverySecondGameStartShowsAnInterstitialCountedAcrossLaunches()
    {
        // The counter persists in PlayerPrefs across launches: Play raises 1 to 2 and an
        // interstitial shows, then the next launch raises 2 to 3 and none does.
        PlayerPrefs.SetInt(Const.GAME_RELOAD, 1);
        Launch(ads => ads.AdMobInterstitialID_2 = "");
        Take();
        Run("click Play");
        Assert.Equal(2, PlayerPrefs.GetInt(Const.GAME_RELOAD));
        Assert.Contains("Heyzap interstitial shown", Take());

        Launch();
        Take();
        Run("click Play");
        Assert.Equal(3, PlayerPrefs.GetInt(Const.GAME_RELOAD));
        Assert.DoesNotContain("interstitial", Take());
    }

    [Fact]
    public void FadeOverlayIsUpWhileAnAdShowsAndFadesAfterItClosesAndAfterASceneLoad()
    {
        var ads = Launch();
        Assert.Equal(0.9f, ads.imageFade.alpha, 3);
        Assert.Equal(1f, ads.textLoading.alpha, 3);
        Run("wait 0.25");
        Assert.Equal(0.9f, ads.imageFade.alpha, 3);
        Run("wait 2");
        Assert.Equal(0f, ads.imageFade.alpha, 3);
        Assert.Equal(0f, ads.textLoading.alpha, 3);

        // A scene load restarts the fade: 0.15 s after ChooseCars the alpha is already under 0.85.
        ads = Launch();
        Run("click ChooseCars", "wait 0.15");
        Assert.True(ads.imageFade.alpha < 0.85f);
    }

    [Fact]
    public void CrossPromotionButtonShowsEachAdInTurnEveryThreeSecondsAndOpensTheOneShown()
    {
        Launch(folder: Ads);
        Run("wait 5.1");
        // Two ads alternate every three seconds: width 64 opens id 1, 128 opens id 2, then back to
        // id 1.
        foreach (var (width, id) in new[] { (64, 1), (128, 2), (64, 1) })
        {
            Assert.Equal(width, Sprite("CrossPromotion").rect.width);
            Take();
            Run("click CrossPromotion");
            Assert.Contains("cross-promotion ad opened " + id, Take());
            Run("wait 3");
        }
    }
}
