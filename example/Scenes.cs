// The host's part of each scene: the objects that Menu, a level and GameUi would hold, laid out as the scene loads.
// Art is blank: a clip carries just a name and nothing has a sprite.
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Tilemaps;

public static class Scenes
{
    /// <summary>
    /// Every object made through Ui, across all scenes; nothing here clears it, so destroyed
    /// entries from earlier scenes stay and readers must skip them.
    /// </summary>
    public static List<GameObject> ui = new List<GameObject>();
    /// <summary>
    /// Holder for templates, made inactive so that Find, FindObjectsOfType and the frame loop skip
    /// its children; Instantiate copies still come out active, because each child's own flag is
    /// true.
    /// </summary>
    static GameObject prefabs;

    public static void Load(Scene scene, LoadSceneMode mode)
    {
        // Made anew on every load and replacing the field; on a Single load the old holder, a
        // root, is already dead.
        prefabs = Make("Prefabs", null, false);
        if (scene.name == "Menu")
        {
            Menu();
        }
        else if (scene.name == "GameUi")
        {
            GameUi();
        }
        else
        {
            // The End of voxel_lvl_0 leads to voxel_lvl_1; every other level names itself as next,
            // so voxel_lvl_1 gets voxel_lvl_1.
            Level(scene.name, scene.name == "voxel_lvl_0" ? "voxel_lvl_1" : scene.name);
        }
    }

    /// <summary>
    /// With no parent the object is a root, which a Single scene load kills; made inactive, it
    /// hides its whole subtree.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    static GameObject Ui(string name, Transform parent = null, bool active = true)
    {
        GameObject go = Make(name, parent, active);
        ui.Add(go);
        return go;
    }

    static Text Text(string name, Transform parent = null) => Ui(name, parent).AddComponent<Text>();

    static GameObject Prefab(string name) => Make(name, prefabs.transform);

    static void Audio()
    {
        // Four sounds at volume and pitch 1, each with a blank clip carrying only its name; loop
        // is true for the three music tracks and false for Star.
        Make("AudioManager").AddComponent<AudioManager>().sounds = new[] { "Music_Menu", "Music_voxel_lvl_0", "Music_voxel_lvl_1", "Star" }
            .Select(n => new Sound { name = n, clip = new AudioClip { name = n }, volume = 1f, pitch = 1f, loop = n.Contains("Music_") })
            .ToArray();
    }

    static void Menu()
    {
        Audio();
        Make("AdManager").AddComponent<AdManager>();
        SceneLoader loader = Make("SceneLoader").AddComponent<SceneLoader>();
        Make("Diamonds").AddComponent<Diamonds>().valueText = Text("DiamondsText");
        Make("HighScore").AddComponent<HighScore>().highscoreText = Text("HighScoreText");
        GameObject getDiamondsPanel = Ui("GetDiamondsPanel", null, false);
        GameObject flyingDiamond = Prefab("FlyingDiamond");
        // The Renderer gives the diamond a material whose alpha Program.Show prints.
        flyingDiamond.AddComponent<Renderer>();
        flyingDiamond.AddComponent<FadeOut>().lifeTime = 1f;
        flyingDiamond.AddComponent<Pulse>().pulseDiff = 0.1f;
        flyingDiamond.AddComponent<SelfDestroy>().lifeTime = 1f;
        foreach (string level in new[] { "voxel_lvl_0", "voxel_lvl_1" })
        {
            LevelButton button = Make(level).AddComponent<LevelButton>();
            button.levelName = level;
            button.sceneLoader = loader;
            button.GetDiamondsPanel = getDiamondsPanel;
            button.flyingDiamondPrefab = flyingDiamond;
            // Of each button's five state objects only the locked one starts shown; the level name
            // inside each object's name keeps them apart for GameObject.Find.
            button.lockedButton = Ui(level + " locked", button.transform);
            button.unlockedButton = Ui(level + " open", button.transform, false);
            button.ironPick = Ui(level + " iron pick", button.transform, false);
            button.goldPick = Ui(level + " gold pick", button.transform, false);
            button.diamondPick = Ui(level + " diamond pick", button.transform, false);
        }
        Make("GetDiamondsWatchAd").AddComponent<GetDiamondsWatchAd>();
        Make("AudioOnOff").AddComponent<AudioOnOff>().checkmark = Ui("AudioCheckmark");
        GameObject music = Make("SliderMusic");
        music.AddComponent<SliderMusic>().slider = music.AddComponent<Slider>();
        GameObject sound = Make("SliderSound");
        sound.AddComponent<SliderSound>().slider = sound.AddComponent<Slider>();
        Make("ResetData").AddComponent<ResetData>();
        Make("GoToURL").AddComponent<GoToURL>().url = "https://example.com/voxel-bird";
        Make("SetResolution").AddComponent<SetResolution>();
    }

    static void Level(string name, string next)
    {
        Audio();
        GameObject bird = Make("Bird");
        Bird b = bird.AddComponent<Bird>();
        (b.speedX, b.force, b.maxVelocityY) = (3f, 300f, 5f);
        b.birdBody = bird.AddComponent<Rigidbody2D>();
        bird.AddComponent<Collider2D>();
        Make("Camera").AddComponent<CameraFollow>().target = bird.transform;

        ObstacleManager obstacles = Make("ObstacleManager").AddComponent<ObstacleManager>();
        obstacles.bird = bird;
        obstacles.obstaclePrefab = Prefab("Obstacle");
        // The three star templates differ only in name and score value: 10, 20 and 30.
        obstacles.starBronzePrefab = Star("StarBronze", 10);
        obstacles.starSilverPrefab = Star("StarSilver", 20);
        obstacles.starGoldPrefab = Star("StarGold", 30);
        obstacles.groundPrefab = Prefab("ground");
        obstacles.limitterPrefab = Prefab("limitter");
        // Scene copies at the course's floor and ceiling, apart from the templates above.
        Make("ground").transform.position = new Vector3(0, -8, 0);
        Make("limitter").transform.position = new Vector3(0, 8, 0);

        // The updraft test expects each stay message to add 40 × 0.02 = 0.8 to the bird's vertical
        // speed.
        Make("Updraft").AddComponent<TriggerPush>().force = 40;
        GameObject end = Make("End");
        // x 40 is where Program.Play's flight loop stops.
        end.transform.position = new Vector3(40, 0, 0);
        end.AddComponent<UnlockNextLvl>().nextLvlName = next;

        TileWithPrefab tile = new TileWithPrefab { gameObject = Prefab("Crystal") };
        // Cells at x 4 and 8, both on row -7; the tests expect the crystals to end at (4.5, -6.5)
        // and (8.5, -6.5).
        for (int x = 4; x < 12; x += 4)
        {
            Vector3Int cell = new Vector3Int(x, -7, 0);
            TileData data = new TileData();
            tile.GetTileData(cell, new ITilemap(), ref data);
            // Copies whatever GetTileData left in data.gameObject; the copy is a root and keeps
            // the name Crystal, which the tests search by.
            GameObject placed = GameObject.Instantiate(data.gameObject);
            placed.transform.position = new Vector3(cell.x, cell.y, cell.z);
            tile.StartUp(cell, new ITilemap(), placed);
        }
    }

    static GameObject Star(string name, int value)
    {
        GameObject star = Prefab(name);
        star.tag = "Star";
        star.AddComponent<StarScore>().scoreValue = value;
        return star;
    }

    /// <summary>
    /// The game-over and victory panels and the pause button start hidden; tap-to-play and
    /// exit-to-menu start shown.
    /// </summary>
    static void GameUi()
    {
        Make("ScoreManager").AddComponent<ScoreManager>().gameScoreText = Text("ScoreText");
        PauseManager pause = Make("PauseManager").AddComponent<PauseManager>();
        pause.tapToPlayButton = Ui("TapToPlay");
        pause.exitToMenu = Ui("ExitToMenu");
        pause.pauseButton = Ui("PauseButton", null, false);
        EndLevel gameOver = Ui("GameOverPanel", null, false).AddComponent<EndLevel>();
        EndLevel victory = Ui("VictoryPanel", null, false).AddComponent<EndLevel>();
        gameOver.pauseButton = victory.pauseButton = pause.pauseButton;
        // Parented under the victory panel, so it stays hidden until that panel shows.
        victory.addedDiamondstext = Text("AddedDiamondsText", victory.transform);
        Text("LevelCompletedText", victory.transform).text = "Level completed";
        Make("SceneLoader").AddComponent<SceneLoader>();
        // Only birds already active get the panels, so a level's objects must be laid out before
        // GameUi loads.
        foreach (Bird bird in GameObject.FindObjectsOfType<Bird>())
        {
            bird.gameOverManager = gameOver.gameObject;
            bird.victoryManager = victory.gameObject;
        }
    }
}
