/*
 * Keeps the diamond balance in PlayerPrefs and shows it in a text field. The static add methods
 * update the stored balance, and refresh the display only if a Diamonds component has already
 * started.
 */
using UnityEngine;
using UnityEngine.UI;

public class Diamonds : MonoBehaviour
{
    public Text valueText;
    public static Diamonds instance;

    void Start()
    {
        instance = this;
        instance.Refresh();
    }

    public void Refresh()
    {
        int diamonds = PlayerPrefs.GetInt("local_diamonds", 0);
        valueText.text = string.Empty + diamonds;
    }

    public static int AddDiamondsPerScore(int score)
    {
        int diamonds = PlayerPrefs.GetInt("local_diamonds", 0);
        // Integer division gives one diamond per full 20 points, so a score of 59 gives 2 and a
        // score of 19 gives 0.
        int addedDiamonds = score / 20;
        diamonds += addedDiamonds;
        PlayerPrefs.SetInt("local_diamonds", diamonds);
        if (instance != null)
        {
            instance.Refresh();
        }
        return addedDiamonds;
    }

    public static void AddAmountOfDiamonds(int amount)
    {
        int diamonds = PlayerPrefs.GetInt("local_diamonds", 0);
        diamonds += amount;
        PlayerPrefs.SetInt("local_diamonds", diamonds);
        if (instance != null)
        {
            instance.Refresh();
        }
    }
}
