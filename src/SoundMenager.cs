using UnityEngine;

/// <summary>
/// Plays the sound effects while sound is on (Const.SOUND, on when never set). Kept across scenes.
/// </summary>
public class SoundMenager : MonoBehaviour
{
    public static SoundMenager instance;

    public AudioSource audioSource;
    public AudioClip buttonClip;
    public AudioClip coinClip;
    public AudioClip explosionClip;
    public AudioClip gameOverClip;
    public AudioClip fireworkClip;

    private void Start()
    {
        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }

    public void ButtonSound()
    {
        PlaySound(buttonClip);
    }

    public void CoinSound()
    {
        PlaySound(coinClip);
    }

    public void ExplosionSound()
    {
        PlaySound(explosionClip);
    }

    public void GameOverSound()
    {
        PlaySound(gameOverClip);
    }

    public void FireworkSound()
    {
        PlaySound(fireworkClip);
    }

    void PlaySound(AudioClip clip)
    {
        // Read on every call, so a change made on the home screen holds in every scene.
        if (PlayerPrefs.GetInt(Const.SOUND, 1) == 1)
        {
            audioSource.PlayOneShot(clip);
        }
    }
}
