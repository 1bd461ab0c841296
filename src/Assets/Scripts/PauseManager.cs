/*
 * Holds the global pause flag that Bird reads each frame, and swaps the tap-to-play, exit and
 * pause buttons to match. Bird and end screens set the flag directly, while SceneLoader clears it
 * before each load.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour
{
    public static bool GAME_PAUSED = true;
    public GameObject exitToMenu;
    public GameObject tapToPlayButton;
    public GameObject pauseButton;

    public void UnPause() {
        GAME_PAUSED = false;
        tapToPlayButton.SetActive(false);
        exitToMenu.SetActive(false);
        pauseButton.SetActive(true);
    }

    public void Pause() {
        GAME_PAUSED = true;
        tapToPlayButton.SetActive(true);
        exitToMenu.SetActive(true);
        pauseButton.SetActive(false);
    }
}
