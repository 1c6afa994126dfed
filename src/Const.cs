/*
 * PlayerPrefs key names shared by the car, sound, score and reload-counter code.
 */
using UnityEngine;

public class Const : MonoBehaviour
{
    public static string CAR_1 = "Car_1";
    public static string CAR_2 = "Car_2";
    public static string SOUND = "Sound";
    public static string MUSIC = "Music";
    public static string HIGH_SCORE = "High Score";
    public static string GAME_RELOAD = "GameReload";
}
