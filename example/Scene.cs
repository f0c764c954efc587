// The menu and game scenes as their scene files would hold them: objects created in an order that lets each
// Awake find the singletons it reads, fields set as in the inspector, prefabs kept inactive out of the scene
// and spawned through the pools. Run plays one command of the start and answers with the status line.
using System;
using System.Globalization;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    public const int EnemyLayer = 8;
    public GameObject head;
    public GameObject player;
    public GameObject eye;
    public GameObject fader;
    public GameOverCanvas gameOverCanvas;

    #region Scenes
    public static Scene Game(string prefsFile)
    {
        Scene scene = Begin(prefsFile);

        //The player rig: the head flies, the player is shot at, the camera looks
        scene.head = Make("Head", null, typeof(PlayerMovement), typeof(Rigidbody));
        scene.head.AddComponent<SphereCollider>().radius = 5f;
        scene.player = Make("Player", scene.head.transform, typeof(Player), typeof(PlayerHealth), typeof(PlayerFire), typeof(AudioSource));
        scene.player.tag = "Player";
        scene.player.AddComponent<SphereCollider>().radius = 5f;
        scene.eye = Make("Camera", scene.player.transform, typeof(Camera), typeof(Cardboard));
        GameObject playerCanvas = Make("PlayerCanvas", scene.player.transform, typeof(RectTransform));
        GameObject playerUI = Make("PlayerUI", scene.player.transform);
        Text scoreText = Make("ScoreText", playerUI.transform, typeof(Text), typeof(Animator)).GetComponent<Text>();
        GameObject cockpit = Make("Cockpit", scene.player.transform);
        GameObject particles = Make("Particles", scene.head.transform, typeof(ParticleSystem));

        //The canvases
        scene.fader = Make("ScreenFaderCanvas", null);
        GameObject screenFader = Make("ScreenFader", scene.fader.transform, typeof(Animator));
        GameObject pauseCanvas = Make("PauseCanvas", null);
        GameObject gameoverCanvas = Make("GameOverCanvas", null);
        gameoverCanvas.SetActive(false);
        scene.gameOverCanvas = gameoverCanvas.AddComponent<GameOverCanvas>();
        scene.gameOverCanvas.scoreText = Label("Score", gameoverCanvas);
        scene.gameOverCanvas.waveText = Label("Wave", gameoverCanvas);
        scene.gameOverCanvas.destroyedText = Label("Destroyed", gameoverCanvas);
        scene.gameOverCanvas.timeText = Label("Time", gameoverCanvas);

        //The managers
        GameController controller = Add<GameController>("GameController");
        controller.playerHealth = scene.player.GetComponent<PlayerHealth>();
        controller.playerUI = playerUI;
        controller.screenFader = screenFader;
        controller.scoreText = scoreText;

        MusicManager music = Add<MusicManager>("MusicManager");
        music.combatMusic = Clip("Combat");
        music.calmMusic = Clip("Calm");
        music.gameObject.AddComponent<AudioSource>().clip = music.calmMusic;

        GameStateManager state = Add<GameStateManager>("GameStateManager");
        state.head = scene.head;
        state.playerCockpit = cockpit;
        state.pauseCanvas = pauseCanvas;
        state.gameoverCanvas = gameoverCanvas;
        state.playerUI = playerUI;
        state.playerCanvas = playerCanvas;
        state.screenFaderCanvas = scene.fader;
        state.screenFader = screenFader;
        state.particles = particles;
        state.clipJumping = Clip("Jumping");
        state.clipGameOver = Clip("GameOver");
        state.clipGamePaused = Clip("GamePaused");

        Add<EnemyManager>("EnemyManager");

        //The prefabs
        GameObject arrow = Prefab("Arrow", typeof(RectTransform), typeof(IndicatorArrow));
        GameObject laser = Prefab("Laser", typeof(EnemyLaser), typeof(Rigidbody));
        laser.GetComponent<EnemyLaser>().speed = 150f;
        laser.AddComponent<SphereCollider>().radius = 1f;
        GameObject explosion = Prefab("Explosion", typeof(ParticleSystem));
        Make("ScoreText", explosion.transform, typeof(Text));
        GameObject pickup = Prefab("Pickup", typeof(Renderer));
        GameObject cruiser = Enemy("Cruiser", 100f, 10, arrow, laser, explosion, pickup);
        GameObject heavyCruiser = Enemy("HeavyCruiser", 200f, 25, arrow, laser, explosion, pickup);

        //The spawning
        Vector3[] points = { new Vector3(0, 40, 250), new Vector3(200, 40, 150), new Vector3(-200, 40, 150), new Vector3(0, 120, 300) };
        SpawnManager.SpawnPosition[] positions = Array.ConvertAll(points, p =>
        {
            SpawnPoint point = Add<SpawnPoint>("SpawnPoint");
            point.transform.position = p;
            point.sphereRadius = 10f;
            point.mask = 1 << EnemyLayer;
            return new SpawnManager.SpawnPosition { position = point.transform };
        });
        SpawnManager spawner = Add<SpawnManager>("SpawnManager");
        spawner.playerHealth = controller.playerHealth;
        spawner.clipIncomingJump = Clip("IncomingJump");
        spawner.clipWaveCleared = Clip("WaveCleared");
        spawner.spawnPositions = positions;
        spawner.enemyTypes = new[]
        {
            new SpawnManager.EnemyType { enemyPrefab = cruiser, preferedSpawnPoints = new int[0] },
            new SpawnManager.EnemyType { enemyPrefab = heavyCruiser, preferedSpawnPoints = new[] { 1, 2 }, onStart = true, ratio = 2.5f }
        };
        spawner.waves = new[]
        {
            new SpawnManager.Wave { wave = 3, enemies = new[] { new SpawnManager.Wave_Enemy { index = 0, amount = 3 }, new SpawnManager.Wave_Enemy { index = 1, amount = 2 } } }
        };
        spawner.waitBeforeSpawn = 3f;
        spawner.startingAmount = 4;
        spawner.addEachWave = 2;
        spawner.maxEnemyAmount = 6;

        Host.Load();
        return scene;
    }

    public static Scene Menu()
    {
        Scene scene = Begin(null);
        scene.player = Make("Player", null, typeof(Player));
        scene.eye = Make("Camera", scene.player.transform, typeof(Camera), typeof(Cardboard));
        scene.fader = Make("ScreenFaderCanvas", null);
        GameMenuController menuController = Add<GameMenuController>("GameMenuController");
        menuController.screenFaderCanvas = scene.fader;
        menuController.screenFader = Make("ScreenFader", scene.fader.transform, typeof(Animator));

        GameObject ship = Prefab("MenuShip", typeof(MenuEnemy), typeof(Renderer));
        ship.GetComponent<MenuEnemy>().actualSensitivity = 2f;
        ship.GetComponent<MenuEnemy>().speed = 20f;
        FightScene fight = Add<FightScene>("FightScene");
        fight.enemyPrefab = ship;
        fight.capitalVector = new Vector3(0, 40, 300);
        fight.spawnPoints = new[] { Make("ShipSpawn", null).transform, Make("ShipSpawn", null).transform };
        fight.spawnPoints[0].position = new Vector3(-150, 40, 300);
        fight.spawnPoints[1].position = new Vector3(150, 40, 300);
        fight.startSpawn = 6;
        fight.respawnSpawn = 2;
        fight.maxEnemies = 12;
        fight.spawnTime = 3f;

        Host.Load();
        return scene;
    }

    static Scene Begin(string prefsFile)
    {
        Host.Reset();
        PoolManager.Pools.Clear();
        PlayerPrefs.Load(prefsFile);
        return new Scene();
    }

    static GameObject Enemy(string name, float health, int score, GameObject arrow, GameObject laser, GameObject explosion, GameObject pickup)
    {
        GameObject enemy = Prefab(name, typeof(EnemyCruiser), typeof(EnemyHealth), typeof(GazedAt), typeof(EnemyIndicator), typeof(EnemyFire), typeof(Renderer));
        enemy.layer = EnemyLayer;
        enemy.AddComponent<SphereCollider>().radius = 5f;
        enemy.GetComponent<EnemyCruiser>().actualSensitivity = 2f;
        enemy.GetComponent<EnemyCruiser>().speed = 20f;
        EnemyHealth enemyHealth = enemy.GetComponent<EnemyHealth>();
        enemyHealth.enemyHealth = health;
        enemyHealth.scoreValue = score;
        enemyHealth.fireDamage = Make("FireDamage", enemy.transform, typeof(ParticleSystem));
        enemyHealth.explosion = explosion.transform;
        enemyHealth.dropsPickups = true;
        enemyHealth.dropRate = 30f;
        enemyHealth.pickUps = new[] { pickup.transform };
        enemyHealth.addsToSpawn = true;
        enemy.GetComponent<GazedAt>().lookedAt = new Color(1, 0, 0, 1);
        enemy.GetComponent<GazedAt>().notLookedAt = new Color(1, 1, 1, 1);
        enemy.GetComponent<EnemyIndicator>().arrow = arrow;
        enemy.GetComponent<EnemyFire>().laser = laser.transform;
        return enemy;
    }

    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        GameObject made = new GameObject(name, components);
        made.transform.SetParent(parent, false);
        return made;
    }

    static T Add<T>(string name) where T : Component { return Make(name, null, typeof(T)).GetComponent<T>(); }

    static GameObject Prefab(string name, params Type[] components)
    {
        GameObject prefab = Make(name, null, components);
        prefab.SetActive(false);
        return prefab;
    }

    static Text Label(string name, GameObject canvas) { return Make(name, canvas.transform, typeof(Text)).GetComponent<Text>(); }

    static AudioClip Clip(string name) { return new AudioClip { name = name }; }
    #endregion

    #region Commands
    public string Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float seconds;
        if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
            Host.Run(seconds);
        else if (command == "look") Look();
        else if (command == "trigger") Press(down => Cardboard.SDK.Triggered = down);
        else if (command == "tilt") Press(down => Cardboard.SDK.Tilted = down);
        else if (command == "escape") Press(down => Input.pressed = down ? KeyCode.Escape : KeyCode.None);
        else if (command == "pause") Press(down => Rewired.ReInput.players.GetPlayer(0).pressed = down ? "Pause" : null);
        else return "unknown command: " + command;
        return Status();
    }

    //Held down for one frame
    static void Press(Action<bool> hold)
    {
        hold(true);
        Host.Frame();
        hold(false);
    }

    //Turns the camera to the nearest enemy; the gaze first rests on nothing for a frame so it enters anew
    void Look()
    {
        Transform camera = eye.transform;
        GazedAt nearest = null;
        foreach (GazedAt enemy in UnityEngine.Object.FindObjectsOfType<GazedAt>())
            if (nearest == null || Vector3.Distance(enemy.transform.position, camera.position) < Vector3.Distance(nearest.transform.position, camera.position))
                nearest = enemy;
        if (nearest == null) return;
        RaycastHit hit;
        foreach (Vector3 away in new[] { camera.position - nearest.transform.position, Vector3.up, -Vector3.up })
            if (!Physics.Raycast(camera.position, away, out hit))
            {
                camera.rotation = Quaternion.LookRotation(away);
                break;
            }
        Host.Frame();
        camera.LookAt(nearest.transform.position);
        Host.Frame();
    }

    public string Status()
    {
        string status = "time=" + Time.timeSinceLevelLoad.ToString("0.00", CultureInfo.InvariantCulture);
        if (head == null)
            return status + " ships=" + UnityEngine.Object.FindObjectsOfType<MenuEnemy>().Length + " fader=" + fader.activeSelf;
        status += " score=" + GameController.Instance.scoreText.text + " wave=" + GameController.Instance.waveCount
            + " kills=" + GameController.Instance.killCount + " alive=" + SpawnManager.Instance.currentlyAlive
            + " health=" + player.GetComponent<PlayerHealth>().currentHealth + " paused=" + GameStateManager.Instance.gameIsPaused
            + " music=" + MusicManager.Instance.GetComponent<AudioSource>().clip.name
            + " arrows=" + UnityEngine.Object.FindObjectsOfType<IndicatorArrow>().Length + " pickups=" + PoolManager.Pools["Pickups"].Count;
        if (gameOverCanvas.gameObject.activeSelf)
            status += " | game over: score=" + gameOverCanvas.scoreText.text + " wave=" + gameOverCanvas.waveText.text
                + " destroyed=" + gameOverCanvas.destroyedText.text + " time=" + gameOverCanvas.timeText.text;
        return status;
    }
    #endregion
}
