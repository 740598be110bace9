// The start: builds the game's scene in code, as the Unity editor would, and plays it from typed commands.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Game
{
    public const string SceneName = "Game";
    /// <summary>
    /// Length of one frame in seconds. Play runs Math.Round(seconds / Step) frames, so Play(0.5f)
    /// runs 5 frames and Play(Step) runs 1.
    /// </summary>
    public const float Step = 0.1f;

    /// <summary>
    /// Build sets these each time the scene is built, so after a restart they point at the new
    /// scene's objects. Main, Status and the tests read them.
    /// </summary>
    public static DayNightCycle cycle;
    public static Text nightsLeft;
    public static ParticleSystem flames;
    public static Button energy, fire, restart;
    public static GameObject deathPanel, victoryPanel;

    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // A key press is read, and a loaded scene starts, in the next frame.
            switch (line.Trim())
            {
                // The press is stored for the next frame, so one frame is played for the scripts
                // to see it.
                case "space":
                    Input.Press(KeyCode.Space);
                    Play(Step);
                    break;
                case "blast":
                    energy.onClick.Invoke();
                    break;
                case "fire":
                    fire.onClick.Invoke();
                    break;
                case "restart":
                    restart.onClick.Invoke();
                    Play(Step);
                    break;
                default:
                    // Any other line is read as seconds to play. Text that fails to parse leaves
                    // seconds at 0, and 0 or a negative number plays no frame, so only the status
                    // is printed.
                    float.TryParse(line, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
                    Play(seconds);
                    break;
            }
            Console.WriteLine(Status());
        }
    }

    public static void Start()
    {
        // The stub's LoadScene clears Engine.objects and calls the builder stored under the
        // scene's name, so Build must be registered first.
        Engine.scenes[SceneName] = Build;
        SceneManager.LoadScene(SceneName);
    }

    public static void Play(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds / Step); frame++)
        {
            // Scripts get Step times Time.timeScale as deltaTime, so at a time scale of 0 frames
            // still run but no time passes for them.
            Engine.Frame(Step);
        }
    }

    public static string Status()
    {
        // The enemy prefab is tagged Enemy but inactive, and FindGameObjectsWithTag skips inactive
        // objects, so only its copies are counted.
        return (cycle.IsNight ? "night" : "day")
            + (nightsLeft.gameObject.activeSelf ? ", nights left: " + nightsLeft.text : "")
            + ", enemies: " + GameObject.FindGameObjectsWithTag("Enemy").Length
            + ", fire: " + (!flames.isPlaying ? "out" : flames.main.loop ? "burning" : "burning, no longer looping")
            + (deathPanel.activeSelf ? ", DEATH PANEL" : "")
            + (victoryPanel.activeSelf ? ", VICTORY PANEL" : "");
    }

    /// <summary>
    /// Each call creates a separate GameObject to hold the new component, and the GameObject's
    /// constructor registers it in Engine.objects.
    /// </summary>
    private static T Add<T>(string name) where T : Component, new() => new GameObject(name).AddComponent<T>();

    private static void Build()
    {
        RenderSettings.skybox = new Material();
        cycle = Add<DayNightCycle>("Sky");
        cycle.dayLight = Add<Light>("Sun");
        cycle.nightLight = Add<Light>("Moon");

        CycleCountDisplay display = Add<CycleCountDisplay>("Display");
        display.dayNightCycle = cycle;
        display.menuImage = Add<Image>("Menu");
        display.menuImage.color = new Color { a = 0.5f };
        display.cycleText = nightsLeft = Add<Text>("Count");
        display.extraText1 = Add<Text>("Label");
        display.extraText1.text = "nights left";

        GameObject player = new GameObject("Player") { tag = "Player" };
        player.AddComponent<Collider>();
        EnergyBlastController blaster = player.AddComponent<EnergyBlastController>();
        blaster.energyButton = energy = Add<Button>("Energy");
        blaster.energyBlastImage = Add<Image>("Blast");
        blaster.energyBlastImage.enabled = false;
        // 1 << 8 is 256, a mask holding only layer 8, the enemies' layer.
        blaster.affectedLayers = 1 << 8;

        FireButton fireButton = Add<FireButton>("Fire");
        fireButton.particleSystem = flames = Add<ParticleSystem>("Flames");
        fire = fireButton.gameObject.AddComponent<Button>();
        fire.onClick.AddListener(fireButton.OnButtonPressed);

        // The enemy prefab, and the area near the player where its copies appear by day.
        GameObject enemy = new GameObject("Enemy") { tag = "Enemy", layer = 8 };
        enemy.AddComponent<Collider>();
        enemy.AddComponent<Rigidbody>();
        // While inactive, the prefab gets no messages and is skipped by Live and by
        // FindGameObjectsWithTag. The stub's Instantiate makes its copies active.
        enemy.SetActive(false);
        SpawnArea spawner = Add<SpawnArea>("Spawner");
        spawner.transform.position = new Vector3(3f, 0f, 0f);
        spawner.prefabToSpawn = enemy;
        spawner.spawnAreaCollider = spawner.gameObject.AddComponent<Collider>();
        // With the spawner at (3, 0, 0), this box spans x 2 to 4, y 0 and z -1 to 1.
        spawner.spawnAreaCollider.size = new Vector3(2f, 0f, 2f);
        WaveController waves = Add<WaveController>("Waves");
        waves.dayNightCycle = cycle;
        waves.dayScript = spawner;

        // The pit, beyond the spawn area, where blasted enemies fly.
        GameObject pit = new GameObject("Pit");
        pit.transform.position = new Vector3(15f, 0f, 0f);
        Collider pitCollider = pit.AddComponent<Collider>();
        // Centred at (15, 0, 0), the box spans x 10 to 20, y -5 to 5 and z -10 to 10, clear of the
        // spawn area.
        pitCollider.size = new Vector3(10f, 10f, 20f);
        // As a trigger, it makes Engine.Frame send OnTriggerEnter to the pit's scripts when
        // another collider first overlaps it.
        pitCollider.isTrigger = true;
        pit.AddComponent<DestroyOnContact>();

        DeathScreen death = Add<DeathScreen>("Death");
        death.targetTag = "Player";
        death.objectToActivate = deathPanel = new GameObject("Death panel");
        deathPanel.SetActive(false);
        VictoryScreen victory = Add<VictoryScreen>("Victory");
        victory.dayNightCycle = cycle;
        victory.objectToActivate = victoryPanel = new GameObject("Victory panel");
        victoryPanel.SetActive(false);

        SceneLoader loader = Add<SceneLoader>("Loader");
        loader.sceneName = SceneName;
        restart = Add<Button>("Restart");
        // Listeners run in the order they were added, so the time scale is reset before LoadScene
        // rebuilds the scene and replaces Game's fields.
        restart.onClick.AddListener(loader.SetTimeScaleToOne);
        restart.onClick.AddListener(loader.LoadScene);
    }
}
