/*
 * Plays the game's scripts on the stubbed engine with xUnit, one behavior per test, driving them
 * as Program does: button methods are called directly, triggers and collisions are sent with
 * SendMessage, and keys are queued with Input.Press. The constructor wipes the engine and the
 * scripts' static fields and subscribes Scenes.Load again, so every test starts from an empty
 * world whose loads lay out the example's scenes. Awake, Start, Update and deferred destroys
 * happen only inside Engine.RunFrame, so tests run frames before asserting on what those produce.
 * All of this state is static, so tests cannot run in parallel, and the assembly attribute turns
 * that off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Advertisements;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // Engine.Reset kills every object and empties sceneLoaded, so the static fields reset next
        // would still point at the last test's destroyed objects, and Scenes.Load must be
        // subscribed after it, not before.
        Engine.Reset();
        (AudioManager.instance, AdManager.instance, Diamonds.instance) = (null, null, null);
        (PauseManager.GAME_PAUSED, ScoreManager.score, SceneLoader.nextLvlName) = (true, 0, string.Empty);
        Application.quitCalled = false;
        // Otherwise Scenes.ui would still hold the last test's objects.
        Scenes.ui.Clear();
        SceneManager.sceneLoaded += Scenes.Load;
    }

    static GameObject Find(string name) => GameObject.Find(name);
    /// <summary>
    /// Gives null instead of throwing when no active object has a T.
    /// </summary>
    static T Get<T>() => GameObject.FindObjectsOfType<T>().FirstOrDefault();
    /// <summary>
    /// Matches by name among active objects, in the order they were created, which the course test
    /// relies on to pair obstacles.
    /// </summary>
    static Transform[] All(string name) => GameObject.FindObjectsOfType<Transform>().Where(t => t.gameObject.name == name).ToArray();
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;
    static int Saved(string key) => PlayerPrefs.GetInt(key, 0);
    static string ActiveScene => SceneManager.GetActiveScene().name;
    static Bird Bird => Get<Bird>();
    static LevelButton Button(string level) => Find(level).GetComponent<LevelButton>();
    static Sound Sound(string name) => AudioManager.instance.sounds.First(s => s.name == name);
    static void Hit(GameObject target) => Bird.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = target });
    /// <summary>
    /// Delivers a trigger message from the named object with the bird's collider, as contact would.
    /// </summary>
    static void Touch(string trigger, string message) => Find(trigger).SendMessage(message, Bird.GetComponent<Collider2D>());

    static void Load(string scene)
    {
        // The loader is a fresh root, so a Single load kills it along with the old scene; the two
        // frames let the new scene's scripts run Awake, Start and their Updates.
        Scenes.Make("Loader").AddComponent<SceneLoader>().LoadScene(scene);
        Engine.RunFrames(2);
    }

    [Fact]
    public void TheBirdWaitsForTapToPlayThenJumpsAndTheCameraFollows()
    {
        Load("voxel_lvl_0");
        // Before UnPause the bird's body is not simulated, so it hangs in place.
        Assert.False(Bird.birdBody.simulated);
        Get<PauseManager>().UnPause();
        Assert.Equal((null, null, true), (Find("TapToPlay"), Find("ExitToMenu"), Find("PauseButton") != null));
        // Space counts on the frame after the press, so one RunFrame both applies the jump and
        // moves the bird above y 0.
        Input.Press(KeyCode.Space);
        Engine.RunFrame();
        Assert.True(Bird.birdBody.simulated);
        Assert.True(Bird.transform.position.y > 0);
        // The camera is expected 3 ahead of the bird on x, to 4 decimal places.
        Assert.Equal(Bird.transform.position.x + 3, Find("Camera").transform.position.x, 4);
        Get<PauseManager>().Pause();
        Engine.RunFrame();
        Assert.False(Bird.birdBody.simulated);
        Assert.Equal((true, true, null), (Find("TapToPlay") != null, Find("ExitToMenu") != null, Find("PauseButton")));
    }

    [Fact]
    public void UpwardSpeedIsCappedAndTheUpdraftPushesUp()
    {
        Load("voxel_lvl_0");
        Get<PauseManager>().UnPause();
        // 50 is far above the cap of 5 set in Scenes.Level; after one frame the upward speed must
        // be at most 5 and the forward speed exactly speedX.
        Bird.birdBody.velocity = new Vector2(0, 50);
        Engine.RunFrame();
        Assert.True(Bird.birdBody.velocity.y <= Bird.maxVelocityY);
        Assert.Equal(Bird.speedX, Bird.birdBody.velocity.x);
        float before = Bird.birdBody.velocity.y;
        Touch("Updraft", "OnTriggerStay2D");
        // One stay message of the force-40 updraft adds 40 × 0.02 = 0.8.
        Assert.Equal(before + 40 * Time.deltaTime, Bird.birdBody.velocity.y, 4);
    }

    [Fact]
    public void TheCourseSpawnsPairsAheadOfTheBirdAndGroundAndLimitersFollow()
    {
        Load("voxel_lvl_0");
        Transform[] obstacles = All("Obstacle");
        // Obstacles come in creation order as bottom-then-top pairs, so the count is taken to be
        // even.
        for (int i = 0; i < obstacles.Length; i += 2)
        {
            Transform bottom = obstacles[i], top = obstacles[i + 1];
            Assert.InRange(bottom.position.y, -6, -1);
            Assert.InRange(top.position.y - bottom.position.y, 11, 14);
            Assert.InRange(top.position.x - bottom.position.x, -1, 1);
            Assert.Equal(-1, top.localScale.y);
            // The first bottom is measured from x 0, later ones from both the previous top and the
            // previous bottom, and one of those distances must be 4 to 7.
            float[] steps = i == 0 ? new[] { bottom.position.x } : new[] { bottom.position.x - obstacles[i - 1].position.x, bottom.position.x - obstacles[i - 2].position.x };
            Assert.Contains(steps, step => step >= 4 && step <= 7);
        }
        // The last pair's bottom lies at 16 or more while the bird is at 0.
        Assert.True(obstacles[^2].position.x >= 16);
        foreach (StarScore star in GameObject.FindObjectsOfType<StarScore>())
        {
            // Each star sits on an obstacle's x, 5 above it.
            Assert.Contains(obstacles, o => o.position.x == star.transform.position.x && o.position.y + 5 == star.transform.position.y);
        }
        Assert.Equal(new[] { 4.5f, 8.5f }, All("Crystal").Select(c => c.position.x));
        Assert.All(All("Crystal"), c => Assert.Equal(-6.5f, c.position.y));

        // After the bird jumps to x 40, ten frames should add a ground copy at 64 and limiters
        // every 8 up to 56, and bring the obstacles to at least 56, 16 ahead of the bird as
        // before.
        Bird.transform.position = new Vector3(40, 0, 0);
        Engine.RunFrames(10);
        Assert.Equal(new[] { 0f, 64f }, All("ground").Select(g => g.position.x));
        Assert.Equal(Enumerable.Range(0, 8).Select(i => i * 8f), All("limitter").Select(l => l.position.x));
        Assert.True(All("Obstacle")[^2].position.x >= 56);
    }

    [Fact]
    public void ATouchedStarScoresAndGoesWithoutACrash()
    {
        // 50 is set before the load so that the expected "Scores: 30", the gold star's value
        // alone, shows that the level start reset the score.
        ScoreManager.score = 50;
        Load("voxel_lvl_0");
        GameObject star = GameObject.Instantiate(Get<ObstacleManager>().starGoldPrefab);
        star.SendMessage("OnTriggerEnter2D", Bird.GetComponent<Collider2D>());
        Hit(star);
        Engine.RunFrame();
        Assert.Equal("Scores: 30", TextOf("ScoreText"));
        // The star is gone after that frame, and hitting a star brings no game over.
        Assert.True(star == null);
        Assert.Null(Find("GameOverPanel"));
    }

    [Fact]
    public void HittingAnObstacleShowsGameOverAndSavesNothing()
    {
        Load("voxel_lvl_0");
        Get<PauseManager>().UnPause();
        ScoreManager.score = 100;
        Hit(Find("Obstacle"));
        Engine.RunFrame();
        Assert.NotNull(Find("GameOverPanel"));
        Assert.True(PauseManager.GAME_PAUSED);
        Assert.Null(Find("PauseButton"));
        // The sum is 0 only if none of the three keys was saved.
        Assert.Equal(0, Saved("local_highscore") + Saved("local_diamonds") + Saved("voxel_lvl_0_score"));
    }

    [Fact]
    public void PassingTheEndUnlocksTheNextLevelAndShowsVictory()
    {
        Load("voxel_lvl_0");
        Touch("End", "OnTriggerEnter2D");
        Touch("End", "OnTriggerExit2D");
        Engine.RunFrame();
        Assert.Equal(1, Saved("voxel_lvl_1_unlocked"));
        Assert.Equal("voxel_lvl_1", PlayerPrefs.GetString("last_unlocked", null));
        Assert.Equal("Level completed", TextOf("LevelCompletedText"));
    }

    [Fact]
    public void AfterTheEndTriggerACollisionWinsAndTheLastLevelReadsTheEnd()
    {
        Load("voxel_lvl_0");
        // Once the End's trigger has been entered, a collision brings victory instead of game
        // over.
        Touch("End", "OnTriggerEnter2D");
        Hit(Find("Obstacle"));
        Engine.RunFrame();
        Assert.Null(Find("GameOverPanel"));
        Assert.NotNull(Find("VictoryPanel"));
        // voxel_lvl_1's End names itself as next, and its panel reads The End.
        Load("voxel_lvl_1");
        Touch("End", "OnTriggerExit2D");
        Engine.RunFrame();
        Assert.Equal("The End", TextOf("LevelCompletedText"));
    }

    [Fact]
    public void VictoryRecordsTheResultsThatTheMenuShows()
    {
        Load("voxel_lvl_0");
        // A score of 110 gives +5 diamonds here and 39 gives 1 in the next test, so the diamond
        // count is rounded down.
        ScoreManager.score = 110;
        Touch("End", "OnTriggerExit2D");
        Engine.RunFrame();
        Assert.Equal("+5", TextOf("AddedDiamondsText"));
        Assert.Equal(110, Saved("voxel_lvl_0_score"));
        Load("Menu");
        Assert.Equal("High score\n110", TextOf("HighScoreText"));
        Assert.Equal("5", TextOf("DiamondsText"));
    }

    [Fact]
    public void BestScoresOnlyGoUpAndDiamondsRoundDown()
    {
        // Stored bests of 200 must survive a run that scores 39.
        PlayerPrefs.SetInt("local_highscore", 200);
        PlayerPrefs.SetInt("voxel_lvl_0_score", 200);
        Load("voxel_lvl_0");
        ScoreManager.score = 39;
        Touch("End", "OnTriggerExit2D");
        Engine.RunFrame();
        Assert.Equal((200, 200, 1), (Saved("local_highscore"), Saved("voxel_lvl_0_score"), Saved("local_diamonds")));
    }

    [Fact]
    public void ALevelButtonUnlocksForTenDiamondsAndLoadsItsLevel()
    {
        // Nine diamonds is one short: the button stays locked, the panel shows and nothing is
        // spent; at ten the unlock spends all ten.
        PlayerPrefs.SetInt("local_diamonds", 9);
        Load("Menu");
        Assert.NotNull(Find("voxel_lvl_0 open"));
        Button("voxel_lvl_1").UnlockLevel();
        Assert.Equal((true, true, 9), (Find("voxel_lvl_1 locked") != null, Find("GetDiamondsPanel") != null, Saved("local_diamonds")));
        Diamonds.AddAmountOfDiamonds(1);
        Button("voxel_lvl_1").UnlockLevel();
        Engine.RunFrame();
        Assert.NotNull(Find("voxel_lvl_1 open"));
        Assert.NotNull(Get<Pulse>());
        Assert.Equal("0", TextOf("DiamondsText"));
        Assert.Equal("voxel_lvl_1", PlayerPrefs.GetString("last_unlocked", null));
        // The active scene changes within the call, since the stub's LoadScene is synchronous.
        Button("voxel_lvl_1").Loadlevel();
        Assert.Equal("voxel_lvl_1", ActiveScene);
    }

    [Fact]
    public void EachPickShowsOnlyOverItsBound()
    {
        // Level 0 at 80 shows no pick; level 1 at 181 shows iron and gold but not diamond.
        PlayerPrefs.SetInt("voxel_lvl_0_score", 80);
        PlayerPrefs.SetInt("voxel_lvl_1_unlocked", 1);
        PlayerPrefs.SetInt("voxel_lvl_1_score", 181);
        Load("Menu");
        Assert.Equal(new[] { "voxel_lvl_1 iron pick", "voxel_lvl_1 gold pick" }, Scenes.ui.Where(g => g.activeInHierarchy && g.name.Contains("pick")).Select(g => g.name));
    }

    [Fact]
    public void LevelsComeWithTheirUiAndEscapeGoesToTheMenuThenQuits()
    {
        // last_unlocked resolves to voxel_lvl_0 when nothing is saved, and the game is found
        // unpaused before any frame runs.
        Scenes.Make("Loader").AddComponent<SceneLoader>().LoadScene("last_unlocked");
        Assert.Equal(("voxel_lvl_0", false), (ActiveScene, PauseManager.GAME_PAUSED));
        Engine.RunFrames(2);
        Assert.NotNull(Get<ScoreManager>());
        // Escape in a level leads to the menu, where GameUi's ScoreManager is gone; a second
        // Escape, in the menu, quits.
        Input.Press(KeyCode.Escape);
        Engine.RunFrames(2);
        Assert.Equal("Menu", ActiveScene);
        Assert.Null(Get<ScoreManager>());
        Input.Press(KeyCode.Escape);
        Engine.RunFrame();
        Assert.True(Application.quitCalled);
    }

    [Fact]
    public void NextFollowsTheVictoryAndRetryGivesADiamond()
    {
        Load("voxel_lvl_0");
        Touch("End", "OnTriggerExit2D");
        Get<SceneLoader>().LoadNextScene();
        Engine.RunFrames(2);
        Assert.Equal("voxel_lvl_1", ActiveScene);
        Get<SceneLoader>().ReloadScene();
        // After a victory at score 0, a retry leaves one diamond saved.
        Assert.Equal(("voxel_lvl_1", 1), (ActiveScene, Saved("local_diamonds")));
        Load("last_unlocked");
        // last_unlocked now resolves to the level that the End unlocked.
        Assert.Equal("voxel_lvl_1", ActiveScene);
    }

    [Fact]
    public void OneAdManagerStaysAndAFinishedAdGivesTenDiamonds()
    {
        Load("Menu");
        AdManager first = AdManager.instance;
        Load("voxel_lvl_0");
        Load("Menu");
        // After menu, level and menu again, only the first AdManager exists.
        Assert.Equal(new[] { first }, GameObject.FindObjectsOfType<AdManager>());
        Get<GetDiamondsWatchAd>().WatchAd();
        Assert.Equal("10", TextOf("DiamondsText"));
    }

    [Fact]
    public void AnUnreadySkippedOrFailedAdGivesOneDiamond()
    {
        // Watched before any scene has loaded, the ad still gives one diamond; a skipped and a
        // failed result then give one each, for 3.
        Scenes.Make("Watch").AddComponent<GetDiamondsWatchAd>().WatchAd();
        Assert.Equal(1, Saved("local_diamonds"));
        Load("Menu");
        Advertisement.result = ShowResult.Skipped;
        Get<GetDiamondsWatchAd>().WatchAd();
        Advertisement.result = ShowResult.Failed;
        Get<GetDiamondsWatchAd>().WatchAd();
        Assert.Equal(3, Saved("local_diamonds"));
    }

    [Fact]
    public void OneAudioManagerStaysAndEachScenePlaysItsOwnMusic()
    {
        Load("Menu");
        AudioManager first = AudioManager.instance;
        Assert.True(Sound("Music_Menu").source.isPlaying);
        Load("voxel_lvl_0");
        Assert.Equal(new[] { first }, GameObject.FindObjectsOfType<AudioManager>());
        Assert.Equal((true, false), (Sound("Music_voxel_lvl_0").source.isPlaying, Sound("Music_Menu").source.isPlaying));
    }

    [Fact]
    public void VolumesFollowTheirOwnSettingAndAudioOffAndUnknownSoundsWarn()
    {
        // Music and sound volumes are kept apart: 0.8 goes to the music tracks and 0.2 to the Star
        // sound.
        PlayerPrefs.SetFloat("userDefined_MusicVolume", 0.8f);
        PlayerPrefs.SetFloat("userDefined_SoundVolume", 0.2f);
        Load("Menu");
        Assert.Equal((0.8f, 0.2f), (Sound("Music_Menu").source.volume, Sound("Star").source.volume));
        PlayerPrefs.SetInt("userDefined_AudioIsOn", 0);
        AudioManager.instance.UpdateVolume();
        Assert.Equal((0f, 0f), (Sound("Music_Menu").source.volume, Sound("Star").source.volume));
        // No assert: an unknown name must only not throw.
        AudioManager.instance.Play("Nope");
    }

    [Fact]
    public void TheAudioSettingsShowAndSaveTheirValues()
    {
        PlayerPrefs.SetInt("userDefined_AudioIsOn", 0);
        Load("Menu");
        Assert.Null(Find("AudioCheckmark"));
        // Volumes not set in PlayerPrefs show as 0.5 on both sliders.
        Assert.Equal((0.5f, 0.5f), (Get<SliderMusic>().slider.value, Get<SliderSound>().slider.value));
        Get<AudioOnOff>().SaveAudioOnOff();
        Assert.Equal((true, 1), (Find("AudioCheckmark") != null, Saved("userDefined_AudioIsOn")));
        Get<SliderMusic>().slider.value = 0.7f;
        Get<SliderMusic>().SaveUserDefinedMusicVolume();
        Get<SliderSound>().slider.value = 0.3f;
        Get<SliderSound>().SaveUserDefinedSoundVolume();
        Assert.Equal((0.7f, 0.3f), (Sound("Music_Menu").source.volume, Sound("Star").source.volume));
    }

    [Fact]
    public void ResetDeletesTheSavedDataAndRestoresTheVolumes()
    {
        PlayerPrefs.SetFloat("userDefined_MusicVolume", 0.9f);
        PlayerPrefs.SetInt("local_diamonds", 7);
        PlayerPrefs.SetString("last_unlocked", "voxel_lvl_1");
        Load("Menu");
        Get<ResetData>().ResetPlayerPrefs();
        // After the reset the music volume is back at 0.5, not the saved 0.9.
        Assert.Equal((0, "none", 0.5f), (Saved("local_diamonds"), PlayerPrefs.GetString("last_unlocked", "none"), Sound("Music_Menu").source.volume));
    }

    [Fact]
    public void TheFlyingDiamondPulsesFadesAndGoes()
    {
        PlayerPrefs.SetInt("local_diamonds", 10);
        Load("Menu");
        Button("voxel_lvl_1").UnlockLevel();
        GameObject diamond = Get<Pulse>().gameObject;
        List<float> scales = new List<float>();
        for (int i = 0; i < 45; i++)
        {
            Engine.RunFrame();
            scales.Add(diamond.transform.localScale.x);
        }
        // pulseDiff 0.1 from Scenes.Menu keeps the scale near 0.9 to 1.1; after 45 frames alpha is
        // 1 - 45 × 0.02 = 0.1 with lifeTime 1.
        Assert.InRange(scales.Max(), 1.1f, 1.12f);
        Assert.InRange(scales.Min(), 0.88f, 0.9f);
        Assert.Equal(1 - 45 * Time.deltaTime, diamond.GetComponent<Renderer>().material.color.a, 3);
        // Six more frames make 51, or 1.02 s, past the 1 s lifeTime given to SelfDestroy.
        Engine.RunFrames(6);
        Assert.True(diamond == null);
    }

    [Fact]
    public void FadeOutFadesItsTextWhereThereIsNoRenderer()
    {
        GameObject label = Scenes.Make("Label");
        Text text = label.AddComponent<Text>();
        label.AddComponent<FadeOut>().lifeTime = 0.5f;
        Engine.RunFrames(5);
        // Half-second lifeTime and five frames: 1 - 5 × 0.02 / 0.5 = 0.8.
        Assert.Equal(1 - 5 * Time.deltaTime / 0.5f, text.color.a, 3);
    }

    [Fact]
    public void GoToUrlOpensItsUrl()
    {
        Load("Menu");
        Get<GoToURL>().OpenUrl();
        Assert.Equal("https://example.com/voxel-bird", Application.openedURL);
    }

    [Fact]
    public void TheMenuAsksFor480By800FullScreen()
    {
        Load("Menu");
        Assert.Equal((480, 800, true), (Screen.width, Screen.height, Screen.fullScreen));
    }
}
