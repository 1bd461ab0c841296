/*
 * Binds a slider to the saved sound-effect volume. It shows the stored value, defaulting to 0.5,
 * and on change saves the new value and reapplies volumes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSound : MonoBehaviour
{
    public Slider slider;

    private void Start()
    {
        slider.value = AudioManager.instance.LoadUserDefinedSoundVolume();
    }

    public void SaveUserDefinedSoundVolume()
    {
        PlayerPrefs.SetFloat("userDefined_SoundVolume", slider.value);
        AudioManager.instance.UpdateVolume();
    }
}
