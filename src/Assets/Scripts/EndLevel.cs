/*
 * Pauses play and hides the pause button when an end-of-level screen appears. Only screens with a
 * diamonds label also update the high score and award diamonds for the score. They also keep this
 * scene's best score under the scene name plus _score, the key pattern LevelButton reads.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class EndLevel : MonoBehaviour
{
    public GameObject pauseButton;
    public Text addedDiamondstext;

    private void Start()
    {
        PauseManager.GAME_PAUSED = true;
        pauseButton.SetActive(false);

        if (addedDiamondstext != null)
        {
            HighScore.UpdateHighScore(ScoreManager.score);
            int addedDiamonds = Diamonds.AddDiamondsPerScore(ScoreManager.score);
            addedDiamondstext.text = "+" + addedDiamonds;

            Scene activeScene = SceneManager.GetActiveScene();
            int currentScore = PlayerPrefs.GetInt(activeScene.name + "_score", 0);
            if (currentScore < ScoreManager.score)
            {
                PlayerPrefs.SetInt(activeScene.name + "_score", ScoreManager.score);
            }
        }
    }
}
