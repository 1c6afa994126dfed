/*
 * Runs the play scene. Every 10 real seconds it raises the game speed, and each touch on the left
 * or right half of the screen flips the matching car between two lanes by starting a smoothing
 * coroutine. Other scripts call SetScore to count points and SetHighScore when the run ends. Game
 * over freezes scoring, input and the lane coroutines. The high score is read from PlayerPrefs and
 * written back only at game over, and only if this run beat it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class GameMenager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start, so other scripts can reach it only after this object's Start has run.
    /// </summary>
    public static GameMenager instance; //Singleton

    public GameObject car_1;
    public GameObject car_2;
    public Text playScore;
    public Text playHighScore;
    public Text highScore;
    public Text gameOverScore;
    int score;
    /// <summary>
    /// Latches true the first time score passes the stored high score; SetHighScore saves only when
    /// it is set.
    /// </summary>
    bool brokenHighScore;
    public GameObject fireworks;
    public ScrollingLayer scrollingLayer;
    /// <summary>
    /// Real seconds since the last speed step; counted with unscaled time so the raised timeScale
    /// does not shorten the interval.
    /// </summary>
    float timer;

    bool gameOver;
    public bool pause;


    /// <summary>
    /// True means the next left-half tap sends car_1 to x = -1, false means it returns to x = -2.2;
    /// the coroutine reference is kept so a new tap can stop a move still running.
    /// </summary>
    bool ClickCar_1 = true;
    IEnumerator myCar1;
    bool ClickCar_2 = true;
    IEnumerator myCar2;

    private void Start()
    {
        instance = this;

        highScore.text = PlayerPrefs.GetInt(Const.HIGH_SCORE, 0).ToString();
        playHighScore.text = PlayerPrefs.GetInt(Const.HIGH_SCORE, 0).ToString();

        AdvertisementManager.instance.ShowAfterTwoReloadGameInterstitial();
    }

    private void Update()
    {
        if (!gameOver&&!pause)
        {
            timer += Time.unscaledDeltaTime;

            if (timer >= 10)
            {
                timer = 0;
                // Starting from 1, the scale is 1.3 after 30 real seconds; the scroll speed is set
                // to 1.1 times startingSpeed at each step.
                Time.timeScale += 0.1f;
                scrollingLayer.SetSpeed(scrollingLayer.startingSpeed*1.1f);
            }

            foreach (Touch touchEvent in Input.touches)
            {
                if (!EventSystem.current.IsPointerOverGameObject(touchEvent.fingerId))
                {
                    if (touchEvent.phase == TouchPhase.Began)
                    {
                        if (touchEvent.position.x < Screen.width / 2)
                        {
                            if (ClickCar_1)
                            {
                                if (myCar1 != null)
                                    StopCoroutine(myCar1);
                                ClickCar_1 = false;
                                StartCoroutine(myCar1 = MoveTo(-1f, car_1));
                            }
                            else
                            {
                                if (myCar1 != null)
                                    StopCoroutine(myCar1);
                                ClickCar_1 = true;
                                StartCoroutine(myCar1 = MoveTo(-2.20f, car_1));
                            }
                        }
                        else
                        {
                            if (ClickCar_2)
                            {
                                if (myCar2 != null)
                                    StopCoroutine(myCar2);
                                ClickCar_2 = false;
                                StartCoroutine(myCar2 = MoveTo(1f, car_2));
                            }
                            else
                            {
                                if (myCar2 != null)
                                    StopCoroutine(myCar2);
                                ClickCar_2 = true;
                                StartCoroutine(myCar2 = MoveTo(2.2f, car_2));
                            }
                        }
                    }

                }
            }

        }
    }

    public void SetHighScore() //Set when Game Over
    {
        StopAllCoroutines();

        gameOver = true;
        if (brokenHighScore)
        {
            PlayerPrefs.SetInt(Const.HIGH_SCORE, score);
            highScore.text = score.ToString();
        }
    }

    public void SetScore()
    {
        if (!gameOver)
        {
            score++;
            playScore.text = score.ToString();
            gameOverScore.text = score.ToString();

            if (score >= PlayerPrefs.GetInt(Const.HIGH_SCORE, 0))
            {
                playHighScore.text = score.ToString();
            }

            if (!brokenHighScore && PlayerPrefs.GetInt(Const.HIGH_SCORE, 0) < score)
            {
                brokenHighScore = true;
                // Fireworks play only when a nonzero record existed, so a run starting from a
                // stored 0 sets the flag silently.
                if (PlayerPrefs.GetInt(Const.HIGH_SCORE, 0)!=0)
                {
                    fireworks.SetActive(true);
                    SoundMenager.instance.FireworkSound();
                }
            }
        }
    }

    IEnumerator MoveTo(float maxPosition, GameObject car)
    {
        while (Vector3.Distance(car.transform.position, new Vector3(maxPosition, car.transform.position.y, 0)) > 0.1f)
        {
            // Each frame closes a fraction of the gap equal to 8 times the real frame time: at 60
            // fps about 13%, so a 1.2 unit lane change gets within 0.1 after about 18 frames.
            car.transform.position = new Vector3(Mathf.Lerp(car.transform.position.x, maxPosition, Time.unscaledDeltaTime * 8), -4.19f, 0);
            yield return null;
        }

    }

}
