/*
 * Keeps one persistent set of audio sources, one per configured Sound, and scales their volume by
 * saved player settings. It also switches music when a scene starts. Each scene's copy runs Awake:
 * the first becomes the shared instance and builds the sources, while later copies destroy
 * themselves but still run the scene-music step on the shared instance. Music is chosen by the
 * name Music_ plus the active scene's name. Volume settings live in PlayerPrefs, and UpdateVolume
 * must be called after they change.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// One entry configured in the Inspector. Its source is filled in by InitSounds.
/// </summary>
[System.Serializable]
public class Sound
{
    public string name;

    public AudioClip clip;

    [Range(0f, 1f)]
    public float volume;
    [Range(.1f, 3f)]
    public float pitch;

    [HideInInspector]
    public AudioSource source;

    public bool loop;
}
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;
    public static float defaultVolume = .5f;

    public Sound[] sounds;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            InitSounds();
        } else
        {
            Destroy(gameObject);
        }

        PlayMusicOnSceneLoad();
    }

    /// <summary>
    /// Adds one AudioSource per entry to this object. Effective volume is the entry's volume times
    /// the saved music or sound level times the on/off flag. For example, 0.8 * 0.5 (the default) *
    /// 1 = 0.4, and the result is 0 when audio is off.
    /// </summary>
    public void InitSounds()
    {
        foreach (Sound s in instance.sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;

            // Entries whose name contains Music_ follow the music level. All other entries follow
            // the sound level.
            if (s.name.Contains("Music_"))
            {
                s.source.volume = s.volume * LoadUserDefinedMusicVolume() * LoadAudioIsOnOff();
            }
            else
            {
                s.source.volume = s.volume * LoadUserDefinedSoundVolume() * LoadAudioIsOnOff();
            }

            s.source.pitch = s.pitch;

            s.source.loop = s.loop;
        }
    }

    /// <summary>
    /// Recomputes the same product as InitSounds for sources that already exist, so InitSounds must
    /// have run first.
    /// </summary>
    public void UpdateVolume()
    {
        foreach (Sound s in instance.sounds)
        {
            if (s.name.Contains("Music_"))
            {
                s.source.volume = s.volume * LoadUserDefinedMusicVolume() * LoadAudioIsOnOff();
            }
            else
            {
                s.source.volume = s.volume * LoadUserDefinedSoundVolume() * LoadAudioIsOnOff();
            }
        }
    }

    /// <summary>
    /// Plays the first entry whose name matches exactly. An unknown name logs a warning and does
    /// nothing.
    /// </summary>
    public void Play(string name)
    {
        Sound s = Array.Find(instance.sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound: " + name + " not found!");
            return;
        }
        s.source.Play();
    }

    /// <summary>
    /// Finds this scene's music entry, stops every other clip, and starts the music only if its
    /// clip is not already playing. A track shared by consecutive scenes therefore continues
    /// without restarting.
    /// </summary>
    private void PlayMusicOnSceneLoad()
    {
        Scene scene = SceneManager.GetActiveScene();
        string name = "Music_" + scene.name;
        string currentClipName = String.Empty;
        foreach (Sound s in instance.sounds)
        {
            if (s.name == name)
            {
                currentClipName = s.clip.name;
                break;
            }
        }
        bool isAlreadyPlaying = instance.StopNotUsedSounds(currentClipName);
        if (isAlreadyPlaying == false)
        {
            instance.Play(name);
        }
    }

    /// <summary>
    /// Compares by clip name, not entry name. Every source with a different clip is stopped, and
    /// true is returned if a source holding the current clip is already playing.
    /// </summary>
    private bool StopNotUsedSounds(string current)
    {
        Debug.Log("Current clip name: " + current);
        
        bool used = false;
        foreach (Sound s in instance.sounds)
        {
            if (s.clip.name != current)
            {
                s.source.Stop();
            } else
            {
                if (s.source.isPlaying == true)
                {
                    used = true;
                }
            }
        }
        return used;
    }

    public float LoadUserDefinedMusicVolume()
    {
        return PlayerPrefs.GetFloat("userDefined_MusicVolume", defaultVolume);
    }

    public float LoadUserDefinedSoundVolume()
    {
        return PlayerPrefs.GetFloat("userDefined_SoundVolume", defaultVolume);
    }

    /// <summary>
    /// Stored as an int, 1 for on or 0 for off, and used directly as a volume multiplier.
    /// </summary>
    private float LoadAudioIsOnOff()
    {
        return PlayerPrefs.GetInt("userDefined_AudioIsOn", 1);
    }
}
