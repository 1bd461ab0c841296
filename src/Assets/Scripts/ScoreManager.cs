/*
 * Holds the current run's score as a static value. It is reset when the scene starts, increased by
 * stars and read by end screens, and the label is refreshed every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public Text gameScoreText;
    public static int score;

    void Start() {
        score = 0;
    }

    void Update()
    {
        gameScoreText.text = "Scores: " + score;
    }
}
