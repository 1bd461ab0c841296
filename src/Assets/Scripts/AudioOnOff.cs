/*
 * Toggles the global audio on/off setting. A checkmark shows the saved state, and each press flips
 * it, saves it as 1 or 0, and reapplies volumes through AudioManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioOnOff : MonoBehaviour
{
    public GameObject checkmark;
    private bool audioIsOn = true;

    private void Start()
    {
        audioIsOn = (PlayerPrefs.GetInt("userDefined_AudioIsOn", 1) == 1);
        checkmark.SetActive(audioIsOn);
    }

    /// <summary>
    /// Flips the local flag loaded in Start rather than rereading PlayerPrefs.
    /// </summary>
    public void SaveAudioOnOff()
    {
        audioIsOn = !audioIsOn;
        checkmark.SetActive(audioIsOn);

        if (audioIsOn == true)
        {
            PlayerPrefs.SetInt("userDefined_AudioIsOn", 1);
        } else
        {
            PlayerPrefs.SetInt("userDefined_AudioIsOn", 0);
        }

        AudioManager.instance.UpdateVolume();
    }
}
