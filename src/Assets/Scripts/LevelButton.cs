/*
 * Sets up a level-select button from saved progress. It shows a locked or unlocked look, plus up
 * to three pick badges based on the level's best score. Unlocking spends 10 diamonds, stores the
 * level as unlocked and as the last unlocked one, plays a flying-diamond effect, and refreshes the
 * balance. With fewer than 10 diamonds it opens the get-diamonds panel instead.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour
{
    public string levelName;
    public GameObject lockedButton;
    public GameObject unlockedButton;
    public GameObject ironPick;
    public GameObject goldPick;
    public GameObject diamondPick;
    public GameObject flyingDiamondPrefab;
    public SceneLoader sceneLoader;
    public GameObject GetDiamondsPanel;

    void Start() 
    {
        // Any level whose name contains voxel_lvl_0 is marked unlocked on every start, so it never
        // shows as locked.
        if (levelName.Contains("voxel_lvl_0")) {
            PlayerPrefs.SetInt(levelName + "_unlocked", 1);
        }

        int isUnlocked = PlayerPrefs.GetInt(levelName + "_unlocked", 0);
        if (isUnlocked == 1)
        {
            lockedButton.SetActive(false);
            unlockedButton.SetActive(true);

            int score = PlayerPrefs.GetInt(levelName + "_score", 0);
            // Thresholds are strict and cumulative: 81 shows iron, 181 shows iron and gold, and
            // 281 shows all three.
            if (score > 80) 
            {
                ironPick.SetActive(true);
            }
            if (score > 180) 
            {
                goldPick.SetActive(true);
            }
            if (score > 280) 
            {
                diamondPick.SetActive(true);
            }
        }
        else
        {
            lockedButton.SetActive(true);
            unlockedButton.SetActive(false);
        }
    }

    public void Loadlevel()
    {
        sceneLoader.LoadScene(levelName);
    }

    public void UnlockLevel()
    {
        int diamonds = PlayerPrefs.GetInt("local_diamonds", 0);
        if (diamonds >= 10)
        {
            PlayerPrefs.SetInt(levelName + "_unlocked", 1);
            lockedButton.SetActive(false);
            unlockedButton.SetActive(true);
            diamonds = diamonds - 10;
            PlayerPrefs.SetInt("local_diamonds", diamonds);
            PlayerPrefs.SetString("last_unlocked", levelName);
            Instantiate(flyingDiamondPrefab, transform);
            // Relies on a Diamonds component having started in this scene.
            Diamonds.instance.Refresh();
        } else
        {
            GetDiamondsPanel.SetActive(true);
        }
    }
}
