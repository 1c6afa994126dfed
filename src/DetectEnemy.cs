/*
 * Handles the player's trigger contacts. An enemy causes an explosion, vibration, frozen time, a
 * hidden player and a game-over panel. A coin is removed and adds score.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DetectEnemy : MonoBehaviour
{
    public GameObject gameOver;
    public GameObject explosion;

    IEnumerator GameOver()
    {
        GameMenager.instance.SetHighScore();

        // Realtime wait is needed because timeScale is 0 here and a scaled wait would never
        // finish.
        yield return new WaitForSecondsRealtime(1f);

        SoundMenager.instance.GameOverSound();

        gameOver.SetActive(true);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag.Equals("Enemy"))
        {
            Instantiate(explosion, transform.position, explosion.transform.rotation);
            SoundMenager.instance.ExplosionSound();

            Handheld.Vibrate();

            // Freezes all time-scaled movement, including falling objects.
            Time.timeScale = 0;

            GetComponent<SpriteRenderer>().enabled = false;
            // With its collider off, the player triggers no further enemy or coin hits.
            GetComponent<BoxCollider2D>().enabled = false;

            StartCoroutine(GameOver());
        }
        else if (other.tag.Equals("Coin"))
        {
            Destroy(other.gameObject);
            GameMenager.instance.SetScore();
            SoundMenager.instance.CoinSound();
        }
    }
}
