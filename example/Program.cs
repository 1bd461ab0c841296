// The start: does Unity's part on the stand-in and plays one short session as a player would, with the calls
// that the game's buttons make, printing what each screen shows as it changes.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public static class Program
{
    /// <summary>
    /// Looked up by name on every use, so after a reload it finds the new scene's bird;
    /// GameObject.Find skips inactive objects and gives null where no active Bird exists, as in the
    /// menu.
    /// </summary>
    static GameObject Bird => GameObject.Find("Bird");

    /// <summary>
    /// Throws when no active object carries a T, since First has no default; FindObjectsOfType
    /// searches active objects only.
    /// </summary>
    static T Find<T>() => GameObject.FindObjectsOfType<T>().First();

    public static void Main()
    {
        // Must come before the first load: the stub's LoadScene raises sceneLoaded within the
        // call, and Scenes.Load builds each scene's objects, so without it the Find below would
        // give null.
        SceneManager.sceneLoaded += Scenes.Load;
        SceneManager.LoadScene("Menu");
        Step("Menu");
        LevelButton secondLevel = GameObject.Find("voxel_lvl_1").GetComponent<LevelButton>();
        secondLevel.UnlockLevel();
        Step("Unlock voxel_lvl_1 with too few diamonds");
        Find<GetDiamondsWatchAd>().WatchAd();
        Step("Watch an ad");
        secondLevel.UnlockLevel();
        Step("Unlock voxel_lvl_1");
        GameObject.Find("voxel_lvl_0").GetComponent<LevelButton>().Loadlevel();
        Step("Play voxel_lvl_0");
        Play();
        Find<SceneLoader>().LoadNextScene();
        Step("Next level");
        Play();
        Find<SceneLoader>().LoadNextScene();
        Step("Next level again");
        Find<PauseManager>().UnPause();
        // Twenty frames rather than three, 0.4 s of game time at the fixed 0.02 s step.
        Step("Tap to play", 20);
        // No contact is detected, so the crash is delivered by hand as a collision naming the
        // obstacle.
        Bird.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = GameObject.Find("Obstacle") });
        Step("Crash into an obstacle");
        Find<SceneLoader>().ReloadScene();
        Step("Retry");
        // A pressed key counts only in the frame after: RunFrame first moves it into the set
        // GetKeyDown reads, and the next frame clears it.
        Input.Press(KeyCode.Escape);
        Step("Escape to the menu");
        Find<AudioOnOff>().SaveAudioOnOff();
        Step("Audio off");
        Find<AudioOnOff>().SaveAudioOnOff();
        Step("Audio on");
        Find<SliderMusic>().slider.value = 0.8f;
        Find<SliderMusic>().SaveUserDefinedMusicVolume();
        Step("Music slider to 0.8");
        // No Step follows, so the only trace is the line that OpenURL prints.
        Find<GoToURL>().OpenUrl();
        Find<ResetData>().ResetPlayerPrefs();
        Step("Reset data");
        Input.Press(KeyCode.Escape);
        Step("Escape in the menu");
    }

    static void Play()
    {
        Collider2D bird = Bird.GetComponent<Collider2D>();
        Find<PauseManager>().UnPause();
        Input.Press(KeyCode.Space);
        Step("Tap to play, jump with Space");
        // Twenty stays in the updraft, one per frame, cover 0.4 s.
        for (int i = 0; i < 20; i++)
        {
            GameObject.Find("Updraft").SendMessage("OnTriggerStay2D", bird);
            Engine.RunFrame();
        }
        Show("In the updraft");
        GameObject end = GameObject.Find("End");
        // Ends only when the bird's x reaches the End's, x 40 in Scenes.Level, so the loop relies
        // on the bird moving right every frame.
        while (Bird.transform.position.x < end.transform.position.x)
        {
            // With no contact detection, any star within 0.5 on x of the bird gets both the
            // trigger and the collision message that a real touch would bring.
            foreach (StarScore star in GameObject.FindObjectsOfType<StarScore>().Where(s => Math.Abs(s.transform.position.x - Bird.transform.position.x) < 0.5f))
            {
                star.gameObject.SendMessage("OnTriggerEnter2D", bird);
                Bird.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = star.gameObject });
            }
            // Below y -1 a touch is begun, and Input hands it to the scripts on the next frame
            // only.
            if (Bird.transform.position.y < -1)
            {
                Input.BeginTouch();
            }
            Engine.RunFrame();
        }
        Show("Fly to the end, collecting stars");
        end.SendMessage("OnTriggerEnter2D", bird);
        Step("Enter the end");
        end.SendMessage("OnTriggerExit2D", bird);
        Step("Pass the end");
    }

    /// <summary>
    /// Three frames by default, so scripts created by the last call have run Awake, Start and
    /// Update before the screen is printed.
    /// </summary>
    static void Step(string title, int frames = 3)
    {
        Engine.RunFrames(frames);
        Show(title);
    }

    static void Show(string title)
    {
        Console.WriteLine("== " + title + " [" + SceneManager.GetActiveScene().name + (PauseManager.GAME_PAUSED ? ", paused]" : "]"));
        foreach (Text text in GameObject.FindObjectsOfType<Text>())
        {
            Console.WriteLine("   " + text.gameObject.name + ": " + text.text.Replace("\n", " "));
        }
        // Scenes.ui keeps objects of earlier scenes; the test g, through Object's bool conversion,
        // drops those already destroyed.
        Console.WriteLine("   shown: " + string.Join(", ", Scenes.ui.Where(g => g && g.activeInHierarchy).Select(g => g.name)));
        foreach (Pulse diamond in GameObject.FindObjectsOfType<Pulse>())
        {
            Console.WriteLine($"   flying diamond: scale {diamond.transform.localScale.x:0.00}, alpha {diamond.GetComponent<Renderer>().material.color.a:0.00}");
        }
        foreach (Sound s in AudioManager.instance.sounds.Where(s => s.source.isPlaying))
        {
            Console.WriteLine($"   music: {s.name}, volume {s.source.volume:0.00}");
        }
        Console.WriteLine("   diamonds saved: " + PlayerPrefs.GetInt("local_diamonds", 0));
        if (Bird)
        {
            Vector3 at = Bird.transform.position;
            Console.WriteLine($"   bird at ({at.x:0.0}, {at.y:0.0}), camera x {GameObject.Find("Camera").transform.position.x:0.0}");
        }
    }
}
