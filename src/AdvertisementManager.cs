/*
 * Runs the game's ads from AdMob interstitials, a bottom banner and a rewarded video, Heyzap
 * interstitials and incentivized video, and an Android Java cross-promotion library. The three
 * public AdCall methods try these providers in a fallback order. Start stores the singleton, keeps
 * the object across scene loads, hides the fade overlay, initializes the SDKs and preloads ads.
 * Before a full-screen ad shows, FadeIn darkens the screen with a loading text. Close callbacks
 * call FadeOut(true), and each closed AdMob interstitial is destroyed and requested again so a
 * fresh one is loading. Cross-promotion polls the Java side until ads exist, then cycles their
 * images on a button that a scene registers.
 */
using GoogleMobileAds.Api;
using Heyzap;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class AdvertisementManager : MonoBehaviour
{
    /// <summary>
    /// Assigned only in Start, so callers that read it before this Start has run get null.
    /// </summary>
    public static AdvertisementManager instance;

    //=================================
    //Admob
    //=================================

    // Insterstitial
    private InterstitialAd adMob_Interstitial_1;
    private InterstitialAd adMob_Interstitial_2;

    // Rewarded Videos
    private RewardBasedVideoAd adMob_RewardedVideo_1;

    // Banner
    private BannerView adMob_Banner;

    [Header("App ID")]
    public string AdMobAppID;

    [Header("Banner ID")]
    public string AdMobBannerID;

    [Header("Interstitials ID")]
    [Header("AdMob")]
    public string AdMobInterstitialID_1;
    public string AdMobInterstitialID_2;
    public string AdMobRewardedVideoID_1;

    /// <summary>
    /// Set to true when AdMob reports that the rewarded video earned its reward.
    /// </summary>
    private bool shouldRewardUser = false;

    [Header("Heyzap")]
    public string heyzapPublisherID;

    [Header("CrossPromotion")]
    public string dropboxURL;
    public string backupDropboxURL;

    [HideInInspector]
    public bool isAdsTime;

    //======================
    // Cross Promotion
    //======================

    private Button buttonCrossPromotion;
    /// <summary>
    /// RewardBasedVideoAd.Instance is one shared object that is reloaded after every close, so this
    /// flag keeps its handlers from being added again on each reload, which would fire each
    /// callback several times.
    /// </summary>
    private bool AdMobRewardBasedEventHandlersSet = false;

    [Space]
    public Image imageFade;
    public Text textLoading;

    /// <summary>
    /// Stays zero until DelayLoad sees ads on the Java side, and ShowCrossPromotion does nothing
    /// while it is zero.
    /// </summary>
    private int numberOfAds;

    private AndroidJavaClass crossInterstitialAd;
    private AndroidJavaObject currentActivity;

    private AndroidJavaClass buttonImageDictionaryClass;

    private Texture2D texture;
    private Sprite sprite;

    private ArrayList adList;

    /// <summary>
    /// The ad whose image the button currently shows and whose id a button click opens.
    /// </summary>
    private AdClass currentAd;

    // Start is called before the first frame update
    void Start()
    {
        instance = this;

        DontDestroyOnLoad(this.gameObject);

        // A duration of 0 hides the overlay at once instead of fading it.
        imageFade.CrossFadeAlpha(0, 0, true);
        textLoading.CrossFadeAlpha(0, 0, true);

        // The SDK is initialized before any ad is requested.
        MobileAds.Initialize(AdMobAppID);
        RequestAdmobInterstitial_1();
        RequestAdmobInterstitial_2();

        RequestAdMobBanner();

        InitializeHeyzap();

        InitializeCrossPromotion();
    }

    public void Reward()
    {

    }

    private void OnEnable()
    {
        // Paired with the removal in OnDisable so a disabled manager stops reacting to scene
        // loads.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        // Uses the immediate fade without the 0.3 s wait, clearing any overlay left from a scene
        // change.
        FadeOut();
    }

    #region AdMob-Interstitial

    private void RequestAdmobInterstitial_1()
    {
        adMob_Interstitial_1 = new InterstitialAd(AdMobInterstitialID_1);

        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_1.LoadAd(request);

        // Each request makes a new InterstitialAd, so the close handler is attached to every new
        // object.
        adMob_Interstitial_1.OnAdClosed += AdMob_Insterstitial_1_OnAdClosed;
    }

    private bool ShowAdmobInterstitial_1()
    {
        // Returns false when nothing is loaded, so the caller can fall back to the next provider.
        if (adMob_Interstitial_1.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_1.Show();

            return true;
        }

        return false;
    }

    private void DestroyAdmobInterstitial_1()
    {
        if (adMob_Interstitial_1 != null)
        {
            adMob_Interstitial_1.Destroy();
        }
    }

    private void AdMob_Insterstitial_1_OnAdClosed(object sender, EventArgs e)
    {
        // The old ad object is destroyed before the next request replaces the field, so a new ad
        // starts loading as soon as the last one closes.
        FadeOut(true);
        DestroyAdmobInterstitial_1();
        RequestAdmobInterstitial_1();
    }

    private void RequestAdmobInterstitial_2()
    {
        adMob_Interstitial_2 = new InterstitialAd(AdMobInterstitialID_2);

        AdRequest request = new AdRequest.Builder().Build();
        adMob_Interstitial_2.LoadAd(request);

        adMob_Interstitial_2.OnAdClosed += AdMob_Insterstitial_2_OnAdClosed;
    }

    private bool ShowAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2.IsLoaded())
        {
            FadeIn();
            adMob_Interstitial_2.Show();

            return true;
        }

        return false;
    }

    private void DestroyAdmobInterstitial_2()
    {
        if (adMob_Interstitial_2 != null)
        {
            adMob_Interstitial_2.Destroy();
        }
    }

    private void AdMob_Insterstitial_2_OnAdClosed(object sender, EventArgs e)
    {
        FadeOut(true);
        DestroyAdmobInterstitial_2();
        RequestAdmobInterstitial_2();
    }

    #endregion

    #region AdMob-Banner

    private void RequestAdMobBanner()
    {
        // A smart banner at the bottom of the screen, hidden right after LoadAd so it only appears
        // when ShowAdMobBanner is called.
        adMob_Banner = new BannerView(AdMobBannerID, AdSize.SmartBanner, AdPosition.Bottom);

        AdRequest request = new AdRequest.Builder().Build();
        adMob_Banner.LoadAd(request);
        adMob_Banner.Hide();

        adMob_Banner.OnAdLoaded += AdMob_Banner_OnAdLoaded;
        adMob_Banner.OnAdFailedToLoad += AdMob_Banner_OnAdFailedToLoad;
    }

    void AdMob_Banner_OnAdFailedToLoad(object sender, AdFailedToLoadEventArgs e)
    {

    }

    void AdMob_Banner_OnAdLoaded(object sender, EventArgs e)
    {

    }

    public void ShowAdMobBanner()
    {
        // The null check lets scenes call this before the banner has been created.
        if (adMob_Banner != null)
        {
            adMob_Banner.Show();
        }
    }

    public void HideAdMobBanner()
    {
        if (adMob_Banner != null)
        {
            adMob_Banner.Hide();
        }
    }

    #endregion

    #region AdMob-Rewarded Videos

    private void RequestAdMobReward_1()
    {
        // The rewarded ad is the SDK's shared instance, not a new object per request.
        adMob_RewardedVideo_1 = RewardBasedVideoAd.Instance;
        RequestAdmobReward_1();
    }

    private void RequestAdmobReward_1()
    {
        AdRequest request = new AdRequest.Builder().Build();

        adMob_RewardedVideo_1.LoadAd(request,
            AdMobRewardedVideoID_1);

        if (!AdMobRewardBasedEventHandlersSet)
        {
            adMob_RewardedVideo_1.OnAdRewarded += AdMob_RewardedVideo_1_OnAdRewarded;
            adMob_RewardedVideo_1.OnAdClosed += AdMob_RewardedVideo_1_OnAdClosed;

            AdMobRewardBasedEventHandlersSet = true;
        }
    }

    void AdMob_RewardedVideo_1_OnAdClosed(object sender, EventArgs e)
    {
        // Loads the next video as soon as one closes, so a new one is ready for the next show.
        RequestAdmobReward_1();
    }

    void AdMob_RewardedVideo_1_OnAdRewarded(object sender, Reward e)
    {
        shouldRewardUser = true;
    }

    private bool ShowAdmobRewardedVideo_1()
    {
        if (adMob_RewardedVideo_1.IsLoaded())
        {
            adMob_RewardedVideo_1.Show();

            return true;
        }

        return false;
    }

    #endregion

    #region Heyzap

    private void InitializeHeyzap()
    {
        HeyzapAds.Start(heyzapPublisherID, HeyzapAds.FLAG_NO_OPTIONS);

        HZIncentivizedAd.AdDisplayListener rewardVideoListener = delegate (string adState, string adTag)
        {
            // Heyzap reports results as state strings, and only a completed video calls Reward.
            if (adState.Equals("incentivized_result_complete"))
            {
                // the user earned the incentive.

                Debug.Log("Heyzap - Alex gave you a reward, be grateful");
                Reward();
            }

            if (adState.Equals("incentivized_result_incomplete"))
            {
                // the user did not earn the incentive.

                Debug.Log("Heyzap - Alex DID NOT gave you a reward, shut up");
            }
        };

        // The listener is set before Fetch so no result from the fetched ad is missed.
        HZIncentivizedAd.SetDisplayListener(rewardVideoListener);
        HZIncentivizedAd.Fetch();


        HZInterstitialAd.AdDisplayListener listener = delegate (string adState, string adTag)
        {
            // When an interstitial hides, the overlay from FadeIn fades after the short delay.
            if (adState.Equals("hide"))
            {
                FadeOut(true);
            }
        };

        HZInterstitialAd.SetDisplayListener(listener);
    }

    private bool ShowHeyzapInterstitial()
    {
        if (HZInterstitialAd.IsAvailable())
        {
            FadeIn();
            HZInterstitialAd.Show();

            return true;
        }

        return false;
    }

    private bool ShowHeyzapRewardedVideo()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
            return true;
        }

        return false;

    }

    #endregion

    #region CrossPromotion

    private void InitializeCrossPromotion()
    {
        adList = new ArrayList();

        // The Java plugin needs the current Android activity, taken from Unity's player class.
        currentActivity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
        crossInterstitialAd = new AndroidJavaClass("com.CrossPromotionUnity.ads.initialisation.CrossInterstitialAd");

        // Gives the plugin a primary and a backup URL to load its ads from.
        crossInterstitialAd.CallStatic("init", currentActivity, dropboxURL, backupDropboxURL);

        StartCoroutine(DelayLoad());
    }

    IEnumerator DelayLoad()
    {
        // Waits 5 seconds before the first poll.
        yield return new WaitForSeconds(5);

        while (true)
        {
            buttonImageDictionaryClass = new AndroidJavaClass("com.CrossPromotionUnity.ads.button_dictionary.ButtonImageDictionary");
            buttonImageDictionaryClass.CallStatic("init");
            numberOfAds = buttonImageDictionaryClass.CallStatic<int>("getSize");
            // With zero ads the loop waits 1 s and polls again, with no limit on retries.
            if (numberOfAds > 0)
            {
                for (int i = 0; i < numberOfAds; i++)
                {
                    var buttonImage = buttonImageDictionaryClass.CallStatic<byte[]>("getAdsButtonImage", i);
                    var adID = buttonImageDictionaryClass.CallStatic<long>("getAdsID", i);

                    // Waiting a frame between ads spreads texture creation over several frames.
                    yield return new WaitForEndOfFrame();

                    // LoadImage resizes the 128x128 texture to the decoded image, so the sprite
                    // rect uses the final width and height.
                    texture = new Texture2D(128, 128, TextureFormat.BGRA32, false);
                    texture.LoadImage(buttonImage);
                    sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);

                    adList.Add(new AdClass(adID, sprite));
                }

                // The animation starts once the list is filled, and the break ends polling.
                StartCoroutine(StartAnimation());

                break;
            }
            else
            {
                yield return new WaitForSeconds(1f);
            }
        }
    }

    IEnumerator StartAnimation()
    {
        // Index into adList, which wraps around the list.
        int i = 0;

        while (true)
        {
            // Without a registered button the loop only waits, so it keeps running until a scene
            // calls SetCrossPromoButton.
            if(buttonCrossPromotion != null)
            {
                iTween.ShakeScale(buttonCrossPromotion.gameObject, new Vector3(0.1f, 0.1f, 0), 0.5f);

                // Wraps the index: with 3 ads, i runs 0, 1, 2, then 3 exceeds 2 and is reset to 0,
                // so images cycle every 3 s.
                if (i > numberOfAds - 1) i = 0;

                buttonCrossPromotion.gameObject.SetActive(true);
                currentAd = (AdClass)adList[i++];
                buttonCrossPromotion.image.sprite = currentAd.sprite;
            }

            yield return new WaitForSeconds(3);
        }
    }

    public void SetCrossPromoButton(Button _buttonCrossPromo)
    {
        buttonCrossPromotion = _buttonCrossPromo;
        // Clearing listeners first keeps handlers from stacking when a button is registered again,
        // and the button stays hidden until StartAnimation activates it.
        buttonCrossPromotion.onClick.RemoveAllListeners();
        buttonCrossPromotion.onClick.AddListener(() => {
            OnButton_ShowCrossPromotionAd();
        });
        buttonCrossPromotion.gameObject.SetActive(false);
    }

    public void OnButton_ShowCrossPromotionAd()
    {
        FadeIn();

        crossInterstitialAd.CallStatic("showCrossAd", currentActivity, currentAd.adID);

        // The fade-out is scheduled right after the Java call returns, so it starts 0.3 s later
        // however long the ad stays open.
        FadeOut(true);
    }

    public void ShowCrossPromotion()
    {
        if(numberOfAds > 0)
        {
            FadeIn();

            crossInterstitialAd.CallStatic("showCrossAd", currentActivity, -1L);

            FadeOut(true);
        }
    }

    #endregion

    #region Utilities

    void FadeIn()
    {
        // Zero durations make the overlay and text appear instantly.
        imageFade.CrossFadeAlpha(0.9f, 0, true);
        textLoading.CrossFadeAlpha(1, 0, true);
    }

    void FadeOut()
    {
        imageFade.CrossFadeAlpha(0f, 1.55f, true);
        textLoading.CrossFadeAlpha(0, 1, true);
    }

    void FadeOut(bool delay)
    {
        // Runs FadeOutCoroutine, which waits 0.3 s and then fades like FadeOut().
        StartCoroutine(FadeOutCoroutine());
    }

    IEnumerator FadeOutCoroutine()
    {
        yield return new WaitForSeconds(0.3f);
        imageFade.CrossFadeAlpha(0f, 1.55f, true);
        textLoading.CrossFadeAlpha(0, 1, true);
    }

    #endregion

    #region AdCall

    /// <summary>
    /// Call this method every time the game enters the menu system for the first time
    /// </summary>
    public void ShowEntranceInterstitial()
    {
        // Tries AdMob interstitial 1 first, then Heyzap, then cross-promotion.
        if (ShowAdmobInterstitial_1())
        {
            return;
        }
        else
        {
            if (ShowHeyzapInterstitial())
            {
                return;
            }

            ShowCrossPromotion();
        }
    }

    /// <summary>
    /// Call this method every time the game starts - every second time
    /// </summary>
    public void ShowAfterTwoReloadGameInterstitial()
    {
        // A persisted counter: the first call stores 1 and shows nothing, the second stores 2 and
        // shows an ad, and so on for every even count.
        int gameReload = PlayerPrefs.GetInt(Const.GAME_RELOAD, 0);
        gameReload++;
        PlayerPrefs.SetInt(Const.GAME_RELOAD, gameReload);

        if (gameReload % 2 == 0)
        {
            // Uses the second AdMob interstitial, with the same Heyzap and cross-promotion
            // fallbacks.
            if (ShowAdmobInterstitial_2())
            {
                return;
            }

            if (ShowHeyzapInterstitial())
            {
                return;
            }

            ShowCrossPromotion();
        }
    }

    /// <summary>
    /// Call this method on three "back" button press on Android
    /// </summary>
    public void ShowExitInterstitial()
    {
        // The exit path skips AdMob and tries only Heyzap, then cross-promotion.
        if (ShowHeyzapInterstitial())
        {
            return;
        }

        ShowCrossPromotion();
    }

    #endregion //AdCall

    /// <summary>
    /// Pairs an ad id from the Java plugin with the sprite built from its button image.
    /// </summary>
    public class AdClass
    {
        public long adID;
        public Sprite sprite;
        public AdClass(long _adID, Sprite _sprite)
        {
            adID = _adID;
            sprite = _sprite;
        }
    }
}
