/*
 * Drives the home screen. On entry it resets the game speed, shows the banner ad, restores the
 * sound and music button sprites from PlayerPrefs and starts the music if it is on. The buttons
 * open or close the info, licence, how-to-play, menu and exit panels. Each of these calls also
 * shows or hides the banner, so it is visible with the info panels and hidden with the menu or
 * exit prompt. The Escape key walks back through the same panels before finally opening the exit
 * prompt. Sound and music flags are stored as 1 for on and 0 for off, defaulting to on.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HomePage : MonoBehaviour
{
    public GameObject info;
    public GameObject licence;
    public GameObject howToPlay;
    public GameObject exit;
    public GameObject soundBtn;
    public GameObject musicBtn;
    public GameObject menuButton;
    public Sprite btnSoundOff;
    public Sprite btnSoundOn;
    public Sprite btnMusicOn;
    public Sprite btnMuscOff;

    public Button crossButton;

    // Set once the home screen has been entered in this launch.
    static bool entered;

    private void Start()
    {
        // The play scene raises timeScale over a run, so it is put back to normal speed here.
        Time.timeScale = 1;

        AdvertisementManager.instance.SetCrossPromoButton(crossButton);

        AdvertisementManager.instance.ShowAdMobBanner();

        if (PlayerPrefs.GetInt(Const.SOUND,1)==1)
        {
            soundBtn.GetComponent<Image>().sprite = btnSoundOn;
        }
        else
        {
            soundBtn.GetComponent<Image>().sprite = btnSoundOff;
        }

        if (PlayerPrefs.GetInt(Const.MUSIC,1)==1)
        {
            MusicMenager.instance.BackgroundMusic();
            musicBtn.GetComponent<Image>().sprite = btnMusicOn;
        }
        else
        {
            musicBtn.GetComponent<Image>().sprite = btnMuscOff;
        }

        // entered is static, so it keeps its value when the scene reloads; coming back from the
        // play scene skips the entrance interstitial.
        if (!entered)
        {
            entered = true;
            AdvertisementManager.instance.ShowEntranceInterstitial();
        }
    }

    private void Update()
    {
        // Escape closes the topmost layer first: an open info panel, then the exit prompt, then
        // the menu, and only with nothing open does it open the exit prompt.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (info.activeInHierarchy || licence.activeInHierarchy || howToPlay.activeInHierarchy)
            {
                info.SetActive(false);
                licence.SetActive(false);
                howToPlay.SetActive(false);
                AdvertisementManager.instance.HideAdMobBanner();
            }
            else if (exit.activeInHierarchy)
            {
                // Closing the exit prompt restores the banner state of what lies below: hidden
                // while the menu stays open, shown otherwise; OnNoExit uses the same rule.
                if (menuButton.activeInHierarchy)
                {
                    AdvertisementManager.instance.HideAdMobBanner();
                }
                else
                {
                    AdvertisementManager.instance.ShowAdMobBanner();
                }
                exit.SetActive(false);
               
            }
            else if (menuButton.activeInHierarchy)
            {
                menuButton.SetActive(false);
                AdvertisementManager.instance.ShowAdMobBanner();
            }
            else
            {
                OnExit();
            }
        }
    }

    public void OnInfoPress()
    {
        AdvertisementManager.instance.ShowAdMobBanner();

        info.SetActive(true);

        SoundMenager.instance.ButtonSound();
    }
    public void OnLicence()
    {
        AdvertisementManager.instance.ShowAdMobBanner();

        licence.SetActive(true);

        SoundMenager.instance.ButtonSound();
    }
    public void OnHowToPlay()
    {
        AdvertisementManager.instance.ShowAdMobBanner();

        howToPlay.SetActive(true);

        SoundMenager.instance.ButtonSound();
    }
    public void OnExit()
    {
        AdvertisementManager.instance.HideAdMobBanner();

        AdvertisementManager.instance.ShowExitInterstitial();

        exit.SetActive(true);

        SoundMenager.instance.ButtonSound();
    }
    public void OnBack()
    {
        info.SetActive(false);
        licence.SetActive(false);
        howToPlay.SetActive(false);

        SoundMenager.instance.ButtonSound();

        AdvertisementManager.instance.HideAdMobBanner();
    }
    public void OnYesExit()
    {
        Application.Quit();
        SoundMenager.instance.ButtonSound();
    }
    public void OnNoExit()
    {
        if (menuButton.activeInHierarchy)
        {
            AdvertisementManager.instance.HideAdMobBanner();
        }
        else
        {
            AdvertisementManager.instance.ShowAdMobBanner();
        }
        exit.SetActive(false);

        SoundMenager.instance.ButtonSound();
    }
    /// <summary>
    /// Toggles the menu; opening it hides the banner and closing it shows the banner, the opposite
    /// of the info panels.
    /// </summary>
    public void OnMenu()
    {
        if (menuButton.activeInHierarchy)
        {
            menuButton.SetActive(false);
            SoundMenager.instance.ButtonSound();
            AdvertisementManager.instance.ShowAdMobBanner();
        }
        else
        {
            menuButton.SetActive(true);
            SoundMenager.instance.ButtonSound();
            AdvertisementManager.instance.HideAdMobBanner();
        }
    }
    public void SoundBtn()
    {
        // A missing key counts as 1, so the first press turns sound off; the click is played only
        // when switching on, after the flag is stored.
        if (PlayerPrefs.GetInt(Const.SOUND, 1) != 1)
        {
            PlayerPrefs.SetInt(Const.SOUND, 1);
            SoundMenager.instance.ButtonSound();
            soundBtn.GetComponent<Image>().sprite = btnSoundOn;
        }
        else
        {
            PlayerPrefs.SetInt(Const.SOUND, 0);
            soundBtn.GetComponent<Image>().sprite = btnSoundOff;
        }
    }

    public void MusicBtn()
    {
        // BackgroundMusic is called in both branches, each time after the new flag has been
        // stored.
        if (PlayerPrefs.GetInt(Const.MUSIC, 1) != 1)
        {
            PlayerPrefs.SetInt(Const.MUSIC, 1);
            MusicMenager.instance.BackgroundMusic();
            musicBtn.GetComponent<Image>().sprite = btnMusicOn;
        }
        else
        {
            PlayerPrefs.SetInt(Const.MUSIC, 0);
            MusicMenager.instance.BackgroundMusic();
            musicBtn.GetComponent<Image>().sprite = btnMuscOff;
        }
    }

    public void OnPlay()
    {
      
        // The banner is hidden before leaving; the name must match a scene included in the build.
        AdvertisementManager.instance.HideAdMobBanner();

        SceneManager.LoadScene("PlayScene");

        SoundMenager.instance.ButtonSound();
    }

    public void OnChooseCars()
    {
        SceneManager.LoadScene("ChooseCars");

        SoundMenager.instance.ButtonSound();
    }

    public void OnPrivacy()
    {
        Application.OpenURL("https://www.studio.example/privacy-policy");

    }
}
