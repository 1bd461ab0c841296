/*
 * Erases all saved preferences, then reapplies volumes so the default levels and audio-on take
 * effect at once.
 */
using UnityEngine;

public class ResetData : MonoBehaviour
{
    public void ResetPlayerPrefs()
    {
        PlayerPrefs.DeleteAll();
        AudioManager.instance.UpdateVolume();
    }    
}
