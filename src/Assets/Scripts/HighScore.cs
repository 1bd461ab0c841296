/*
 * Shows the saved best score and keeps it as the maximum of all scores passed in.
 */
using UnityEngine;
using UnityEngine.UI;

public class HighScore : MonoBehaviour
{
    public Text highscoreText;

    void Start()
    {
        int highscore = PlayerPrefs.GetInt("local_highscore", 0);
        highscoreText.text = "High score\n" + highscore;
    }

    public static void UpdateHighScore(int score)
    {
        int highscore = PlayerPrefs.GetInt("local_highscore", 0);
        // The check is strictly greater, so an equal score leaves the stored value untouched.
        if (score > highscore)
        {
            PlayerPrefs.SetInt("local_highscore", score);
        }
    }
}
