/*
 * Binds a slider to the saved music volume. It shows the stored value, defaulting to 0.5, and on
 * change saves the new value and reapplies volumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderMusic : MonoBehaviour
{
    public Slider slider;

    private void Start()
    {
        slider.value = AudioManager.instance.LoadUserDefinedMusicVolume();
    }

    public void SaveUserDefinedMusicVolume()
    {
        PlayerPrefs.SetFloat("userDefined_MusicVolume", slider.value);
        AudioManager.instance.UpdateVolume();
    }
}
