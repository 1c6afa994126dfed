using UnityEngine;

/// <summary>
/// Background music, on while Const.MUSIC is 1 (on when never set). Kept across scenes, so the
/// music goes on playing through scene changes.
/// </summary>
public class MusicMenager : MonoBehaviour
{
    public static MusicMenager instance;

    public AudioSource backgroundMusic;

    private void Start()
    {
        instance = this;

        DontDestroyOnLoad(this.gameObject);
    }

    public void BackgroundMusic()
    {
        if (PlayerPrefs.GetInt(Const.MUSIC, 1) == 1)
        {
            // Already playing after a return to the home screen: it is not restarted.
            if (!backgroundMusic.isPlaying)
            {
                backgroundMusic.Play();
            }
        }
        else
        {
            backgroundMusic.Stop();
        }
    }
}
