/*
 * Car selection screen with two slots. On start it shows the banner, registers the cross-promo
 * button and activates each slot's saved choice from PlayerPrefs. Choosing a car saves its index
 * and shows only that object. OK or Escape returns to HomeScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ChooseCars : MonoBehaviour
{
    public GameObject[] Car_1;
    public GameObject[] Car_2;

    public Button crossButton;

    private void Start()
    {
        AdvertisementManager.instance.ShowAdMobBanner();
        AdvertisementManager.instance.SetCrossPromoButton(crossButton);

        // The saved index, 0 by default, must be within the array's length.
        Car_1[PlayerPrefs.GetInt(Const.CAR_1, 0)].SetActive(true);
        Car_2[PlayerPrefs.GetInt(Const.CAR_2, 0)].SetActive(true);
    }

    public void OnOk()
    {
        SceneManager.LoadScene("HomeScene");
        SoundMenager.instance.ButtonSound();
    }

    public void ChooseCar_1(int value)
    {
        SoundMenager.instance.ButtonSound();

        PlayerPrefs.SetInt(Const.CAR_1, value);

        // Every car is turned off first so only the chosen index stays active.
        for (int i = 0; i < Car_1.Length; i++)
        {
            Car_1[i].SetActive(false);
        }

        Car_1[value].SetActive(true);
    }

    public void ChooseCar_2(int value)
    {
        SoundMenager.instance.ButtonSound();

        PlayerPrefs.SetInt(Const.CAR_2, value);

        for (int i = 0; i < Car_2.Length; i++)
        {
            Car_2[i].SetActive(false);
        }

        Car_2[value].SetActive(true);
    }

    private void Update()
    {
        //Back button pressed
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            SceneManager.LoadScene("HomeScene");
        }

    }
}
