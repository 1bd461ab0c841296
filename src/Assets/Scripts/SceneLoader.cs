/*
 * Switches scenes for buttons and the Escape key. It clears the pause flag before every load, and
 * any scene whose name contains lvl also gets the GameUi scene loaded on top. nextLvlName is
 * shared static state written by Bird and read by LoadNextScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;

public class SceneLoader : MonoBehaviour
{
    public static string nextLvlName = string.Empty;

    public void LoadScene(string sceneName)
    {
        // A name containing last_unlocked stands for the most recently unlocked level, falling
        // back to voxel_lvl_0 when none is saved.
        if (sceneName.Contains("last_unlocked")) {
            sceneName = PlayerPrefs.GetString("last_unlocked", "voxel_lvl_0");
        }

        PauseManager.GAME_PAUSED = false;
        SceneManager.LoadScene(sceneName);
        if (sceneName.Contains("lvl")) {
            SceneManager.LoadScene("GameUi", LoadSceneMode.Additive);
        }
    }

    public void ReloadScene()
    {
        LoadScene(SceneManager.GetActiveScene().name);
        // Each retry of a level grants one diamond.
        Diamonds.AddAmountOfDiamonds(1);
    }

    public void LoadNextScene()
    {
        LoadScene(nextLvlName);
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    private void ExitHandle(ShowResult result)
    {
        Debug.Log("Exit call");
        Debug.Log("Advertisement status: " + result);
        Application.Quit();
    }

    public void Update()
    {
        // Escape quits from Menu and returns to Menu from any other scene.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Scene scene = SceneManager.GetActiveScene();
            switch (scene.name)
            {
                case "Menu":
                    ExitGame();
                    break;
                default:
                    LoadScene("Menu");
                    break;
            }
        }
    }
}
