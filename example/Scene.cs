using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds in code the scene Unity would load: the managers, the main camera, the borders, the UI
/// canvas, and the prefabs (levels, characters, balls, effects) under one inactive holder. Every
/// serialized field is set before the scene root is activated, so each Awake sees a wired scene.
/// Art is blank: named materials, sprites and clips, and particle objects that draw nothing.
/// </summary>
public static partial class Scene
{
    // World layout: the boy stands at y 1 on his raft, zones follow each other along +z, and each
    // zone's ships lie ahead of its player position.
    public const float BoyHeight = 1f;
    public const float ZoneSpacing = 40f;
    public const float ShipDistance = 25f;
    public const float BorderX = 6f;

    private static readonly string[] CharacterNames = { "Bobby", "Tiger", "Ninja", "Pirate", "Robot", "Viking", "Astronaut", "King" };
    private static readonly string[] BallNames = { "Baseball", "TennisBall", "Cannonball", "Coconut" };
    private static readonly string[] EnvironmentNames = { "Ocean", "Lagoon", "Storm" };

    private static List<GameObject> panels = new List<GameObject>();
    private static List<Image> bars = new List<Image>();

    /// <summary>The scene root, active once Build has finished.</summary>
    public static GameObject Root { get; private set; }

    /// <summary>The inactive holder of every prefab.</summary>
    public static GameObject Prefabs { get; private set; }

    /// <summary>The UI canvas (1080 × 1920), holding GameUI and every panel.</summary>
    public static GameObject Canvas { get; private set; }

    /// <summary>The tabs the UI scripts switch on and off, as `show` names them.</summary>
    public static IList<GameObject> Panels
    {
        get { return panels; }
    }

    /// <summary>The fill images (level, onboarding and other bars) that `show` reports.</summary>
    public static IList<Image> Bars
    {
        get { return bars; }
    }

    /// <summary>
    /// Empties the engine's scene, builds a fresh one and runs its first frame, as a new start of
    /// the game would. Set Application.platform before calling; saved progress (PlayerPrefs) is kept.
    /// </summary>
    public static void Build()
    {
        Engine.Reset();
        Commands.Pointer(false, 0f, 0f);
        ResetStatics();
        panels = new List<GameObject>();
        bars = new List<Image>();

        Prefabs = new GameObject("Prefabs");
        Prefabs.SetActive(false);
        Root = new GameObject("Scene");
        Root.SetActive(false);

        Effects effects = BuildEffects();
        GameObject[] balls = new GameObject[BallNames.Length];
        for (int i = 0; i < balls.Length; i++)
        {
            balls[i] = BuildBall(BallNames[i], false, effects);
        }
        GameObject bomb = BuildBall("Bomb", true, effects);

        // The managers come first, so their Awake runs before anything that asks them (the ad
        // checks of GameCore and GameInput reach the scene's ADManager).
        GameObject adObject = Make("ADManager", Root);
        adObject.AddComponent<ADManager>();
        GameObject dataObject = Make("GameData", Root);
        GameData gameData = dataObject.AddComponent<GameData>();
        GameObject coreObject = Make("GameCore", Root);
        coreObject.AddComponent<GameCore>();
        GameObject inputObject = Make("GameInput", Root);
        GameInput gameInput = inputObject.AddComponent<GameInput>();
        AudioManager audioManager = BuildAudioManager();
        GameObject vibrationObject = Make("VibrationManager", Root);
        VibrationManager vibrationManager = vibrationObject.AddComponent<VibrationManager>();
        BallSpawner ballSpawner = BuildBallSpawner();
        PowerUpsManager powerUpsManager = BuildPowerUpsManager();
        GameObject camera = BuildCamera();
        BuildBorder("BorderLeft", -1f);
        BuildBorder("BorderRight", 1f);
        BuildCanvas(gameInput, camera);

        GameObject[] players = new GameObject[CharacterNames.Length];
        GameObject[] playersRounded = new GameObject[CharacterNames.Length];
        GameObject[] skins = new GameObject[CharacterNames.Length];
        GameObject[] skinsRounded = new GameObject[CharacterNames.Length];
        for (int i = 0; i < CharacterNames.Length; i++)
        {
            GameObject ball = balls[i % balls.Length];
            players[i] = BuildCharacter("Player_" + CharacterNames[i], CharacterNames[i], ball, effects);
            playersRounded[i] = BuildCharacter("Player_" + CharacterNames[i] + "_Rounded", CharacterNames[i] + " Rounded", ball, effects);
            skins[i] = BuildSkin("Skin_" + CharacterNames[i], CharacterNames[i]);
            skinsRounded[i] = BuildSkin("Skin_" + CharacterNames[i] + "_Rounded", CharacterNames[i]);
        }

        List<GameObject> levels = new List<GameObject>();
        for (int i = 0; i < EnvironmentNames.Length; i++)
        {
            levels.Add(BuildLevel("Level_" + EnvironmentNames[i], EnvironmentNames[i], new[] { 2, 2, 3 }, new float[] { 3, 4, 5 }, balls[0], false));
        }
        List<GameObject> easyLevels = new List<GameObject>();
        for (int i = 0; i < 5; i++)
        {
            // Levels 1 to 3 have two zones (the two-stage bar), levels 4 and 5 three.
            if (i < 3)
            {
                easyLevels.Add(BuildLevel("EasyLevel_" + (i + 1), "Bay", new[] { 1, 2 }, new float[] { 3, 4 }, balls[0], false));
            }
            else
            {
                easyLevels.Add(BuildLevel("EasyLevel_" + (i + 1), "Bay", new[] { 2, 2, 2 }, new float[] { 3, 4, 4 }, balls[0], false));
            }
        }
        GameObject onboardingLevel = BuildLevel("OnBoardingLevel", "Harbour", new[] { 1 }, new float[] { 4 }, balls[0], true);

        Wire.Set(gameData, "levels", levels);
        Wire.Set(gameData, "easyLevels", easyLevels);
        Wire.Set(gameData, "inGamePlayers", players);
        Wire.Set(gameData, "inGamePlayersRounded", playersRounded);
        Wire.Set(gameData, "skins", skins);
        Wire.Set(gameData, "skinsRounded", skinsRounded);
        Wire.Set(gameData, "boyMoveSpeed", 5f);
        Wire.Set(gameData, "boyRotationSpeed", 800f);
        Wire.Set(gameData, "boyStaggerColor", new Color(1f, 0.2f, 0.2f, 1f));
        Wire.Set(gameData, "powerUpsManager", powerUpsManager);
        Wire.Set(gameData, "hurricaneVfx", effects.Hurricane);
        Wire.Set(gameData, "coinPrefab", BuildCoin());
        Wire.Set(gameData, "coinPickParticle", effects.CoinPick);
        Wire.Set(gameData, "bombPrefab", bomb);
        Wire.Set(gameData, "ballSpawner", ballSpawner);
        Wire.Set(gameData, "ballPrefab", balls[0]);
        Wire.Set(gameData, "DEBUG_ballPrefabsList", new List<GameObject>(balls));
        Wire.Set(gameData, "ballSpawnMinWidth", 0.2f);
        Wire.Set(gameData, "ballSpawnMaxWidth", 0.7f);
        Wire.Set(gameData, "ballSpawnMissWidth", 4f);
        Wire.Set(gameData, "ballSpawnTimerMin", 0.8f);
        Wire.Set(gameData, "ballSpawnTimerMax", 1.6f);
        Wire.Set(gameData, "audioManager", audioManager);
        Wire.Set(gameData, "vibrationManager", vibrationManager);
        Wire.Set(gameData, "waterSplashes", effects.WaterSplashes);
        Wire.Set(gameData, "onboardingLevel", onboardingLevel);
        Wire.Set(gameData, "onboardingBall", balls[0]);

        Resources.Register("ExitPanel", BuildExitPanel());

        Root.SetActive(true);
        // The first frame, so every Start has run before any input, as when Unity shows the scene.
        Engine.Step(Commands.FrameSeconds);
    }

    // A new process starts with the scripts' static state at its defaults; a second Build in the
    // same process (the tests) puts it back the same way.
    private static void ResetStatics()
    {
        SetStatic(typeof(ADManager), "isExist", false);
        SetStatic(typeof(ADManager), "_instance", null);
        SetStatic(typeof(ADManager), "isExistExitPanel", false);
        SetStatic(typeof(ADManager), "isAdReady", true);
        SetStatic(typeof(ADManager), "isAdOpen", true);
        SetStatic(typeof(EventManager), "eventManager", Activator.CreateInstance(typeof(EventManager), true));
    }

    private static void SetStatic(Type type, string field, object value)
    {
        type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, value);
    }

    // ---- building blocks ----

    private static GameObject Make(string name, GameObject parent)
    {
        return Make(name, parent, new Vector3(0f, 0f, 0f));
    }

    private static GameObject Make(string name, GameObject parent, Vector3 localPosition)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        go.transform.localPosition = localPosition;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        return go;
    }

    // A visible part with its own blank material.
    private static MeshRenderer Model(string name, GameObject parent, Vector3 localPosition, Material material)
    {
        MeshRenderer renderer = Make(name, parent, localPosition).AddComponent<MeshRenderer>();
        renderer.sharedMaterial = material;
        return renderer;
    }

    // A particle object (blank), here as a prefab or a child.
    private static GameObject Particle(string name, GameObject parent, bool active)
    {
        GameObject go = Make(name, parent);
        go.AddComponent<ParticleSystem>();
        go.SetActive(active);
        return go;
    }

    private static Rigidbody Body(GameObject go, RigidbodyConstraints constraints)
    {
        Rigidbody body = go.AddComponent<Rigidbody>();
        body.useGravity = false;
        body.constraints = constraints;
        return body;
    }

    private static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.center = center;
        box.size = size;
        box.isTrigger = trigger;
        return box;
    }

    private static SphereCollider Sphere(GameObject go, float radius, bool trigger)
    {
        SphereCollider sphere = go.AddComponent<SphereCollider>();
        sphere.radius = radius;
        sphere.isTrigger = trigger;
        return sphere;
    }

    // ---- managers ----

    private static AudioManager BuildAudioManager()
    {
        GameObject go = Make("AudioManager", Root);
        AudioManager audioManager = go.AddComponent<AudioManager>();
        // One named blank clip per clip field, three per clip list.
        foreach (FieldInfo field in typeof(AudioManager).GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (field.FieldType == typeof(AudioClip))
            {
                field.SetValue(audioManager, new AudioClip(field.Name));
            }
            else if (field.FieldType == typeof(AudioClip[]))
            {
                field.SetValue(audioManager, new[] { new AudioClip(field.Name + "1"), new AudioClip(field.Name + "2"), new AudioClip(field.Name + "3") });
            }
        }
        return audioManager;
    }

    private static BallSpawner BuildBallSpawner()
    {
        GameObject go = Make("BallSpawner", Root);
        BallSpawner ballSpawner = go.AddComponent<BallSpawner>();
        GameObject ballParent = Make("Balls", Root);
        Wire.Set(ballSpawner, "ballParent", ballParent.transform);
        return ballSpawner;
    }

    private static PowerUpsManager BuildPowerUpsManager()
    {
        GameObject go = Make("PowerUpsManager", Root);
        PowerUpsManager manager = go.AddComponent<PowerUpsManager>();
        Wire.Set(manager, "superBitPowerUp", BuildPowerUp("PowerUp_BigBat", 0));
        Wire.Set(manager, "superSpinPowerUp", BuildPowerUp("PowerUp_SuperSpin", 1));
        Wire.Set(manager, "clonesPowerUp", BuildPowerUp("PowerUp_Clones", 2));
        Wire.Set(manager, "spawnChance", 0.5f);
        // Within the borders, and 2 behind the play position: the boy moves over it (or sweeps it
        // with the bat) to take it.
        Wire.Set(manager, "spawnDistanceMin", 3f);
        Wire.Set(manager, "spawnDistanceMax", 5f);
        Wire.Set(manager, "spawnYPos", BoyHeight);
        return manager;
    }

    private static GameObject BuildPowerUp(string name, int buffCode)
    {
        GameObject go = Make(name, Prefabs);
        Sphere(go, 0.8f, true);
        Model("Model", go, new Vector3(0f, 0f, 0f), new Material(name));
        PowerUpBehavior behavior = go.AddComponent<PowerUpBehavior>();
        Wire.Set(behavior, "buffCode", buffCode);
        return go;
    }

    // The main camera follows the boy from behind and above; it hears the game too.
    private static GameObject BuildCamera()
    {
        GameObject go = Make("Main Camera", Root);
        go.tag = "MainCamera";
        Camera camera = go.AddComponent<Camera>();
        camera.fieldOfView = 60f;
        go.AddComponent<AudioListener>();
        GameObject lookAt = Make("LookAtHelper", go);
        GameCamera gameCamera = go.AddComponent<GameCamera>();
        Wire.Set(gameCamera, "startPosition", new Vector3(0f, 12f, -16f));
        Wire.Set(gameCamera, "startRotation", new Vector3(32f, 0f, 0f));
        Wire.Set(gameCamera, "bridgePosition", new Vector3(0f, 16f, -18f));
        Wire.Set(gameCamera, "bridgeRotation", new Vector3(40f, 0f, 0f));
        Wire.Set(gameCamera, "deathRotation", new Vector3(55f, 0f, 0f));
        Wire.Set(gameCamera, "ballFollowPosition", new Vector3(0f, 1.5f, -4f));
        Wire.Set(gameCamera, "lookAtObj", lookAt.transform);
        return go;
    }

    // A short wall beside each zone's play position: a trigger from BorderX outwards stops the boy
    // (at about BorderX - 0.5), and a solid part one unit further out drops the balls that reach it
    // near him. Short, so the balls of a ship that arrived off to the side still reach the lane.
    private static void BuildBorder(string name, float side)
    {
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Make(name, Root, new Vector3(side * (BorderX + 1f), BoyHeight, ZoneSpacing * i));
            go.tag = name;
            Box(go, new Vector3(side * 0.5f, 0f, 0f), new Vector3(1f, 6f, 6f), false);
            Box(go, new Vector3(-side * 0.5f, 0f, 0f), new Vector3(1f, 6f, 6f), true);
            Border border = go.AddComponent<Border>();
            Wire.Set(border, "isItRightBorder", side > 0f);
        }
    }

    // ---- effects, balls, coins ----

    private sealed class Effects
    {
        public GameObject Smoke;
        public GameObject Hit;
        public GameObject MissHit;
        public GameObject ShipHit;
        public GameObject TokenNotHit;
        public GameObject TokenHit;
        public GameObject TokenLastHit;
        public GameObject WaterSplashes;
        public GameObject Hurricane;
        public GameObject CoinPick;
        public GameObject PerfectParticle;
        public GameObject NotPerfectParticle;
    }

    private static Effects BuildEffects()
    {
        Effects effects = new Effects();
        effects.Smoke = Particle("ShotSmoke", Prefabs, true);
        effects.Hit = Particle("HitVfx", Prefabs, true);
        effects.MissHit = Particle("MissHitVfx", Prefabs, true);
        effects.ShipHit = Particle("ShipHitBurst", Prefabs, true);
        effects.TokenNotHit = Particle("TokenNotHit", Prefabs, true);
        effects.TokenHit = Particle("TokenHit", Prefabs, true);
        effects.TokenLastHit = Particle("TokenLastHit", Prefabs, true);
        effects.WaterSplashes = Particle("WaterSplashes", Prefabs, true);
        effects.Hurricane = Particle("Hurricane", Prefabs, true);
        effects.CoinPick = Particle("CoinPickParticle", Prefabs, true);
        effects.PerfectParticle = Particle("PerfectParticle", Prefabs, true);
        effects.NotPerfectParticle = Particle("NotPerfectParticle", Prefabs, true);
        return effects;
    }

    // A ball (or bomb) flies on its own body, its y held at the boy's height by Ball itself.
    private static GameObject BuildBall(string name, bool isBomb, Effects effects)
    {
        GameObject go = Make(name, Prefabs);
        go.tag = "Ball";
        Sphere(go, 0.35f, false);
        Body(go, RigidbodyConstraints.None);
        TrailRenderer trail = go.AddComponent<TrailRenderer>();
        MeshRenderer body = Model("Body", go, new Vector3(0f, 0f, 0f), new Material(name));
        GameObject perfectFire = Particle("PerfectFire", go, false);
        Ball ball = go.AddComponent<Ball>();
        Wire.Set(ball, "smokeParticle", effects.Smoke);
        Wire.Set(ball, "targetHitParticle", effects.ShipHit);
        Wire.Set(ball, "perfectFire", perfectFire);
        Wire.Set(ball, "hitVfx", effects.Hit);
        Wire.Set(ball, "missHitVfx", effects.MissHit);
        Wire.Set(ball, "_trail", trail);
        Wire.Set(ball, "body", body.gameObject);
        Wire.Set(ball, "riseFromWater", false);
        Wire.Set(ball, "waterSplash", effects.WaterSplashes);
        Wire.Set(ball, "notHittedToken", effects.TokenNotHit);
        Wire.Set(ball, "hittedToken", effects.TokenHit);
        Wire.Set(ball, "lastHitToken", effects.TokenLastHit);
        ball.isBomb = isBomb;
        return go;
    }

    private static GameObject BuildCoin()
    {
        GameObject go = Make("Coin", Prefabs);
        Sphere(go, 0.5f, true);
        Model("Model", go, new Vector3(0f, 0f, 0f), new Material("Coin"));
        go.AddComponent<CoinBehavior>();
        return go;
    }

    private static GameObject BuildExitPanel()
    {
        GameObject panel = MakeUI("ExitPanel", Prefabs);
        MakeText("Title", panel, "EXIT THE GAME?");
        MakeText("YesButton", panel, "YES");
        MakeText("NoButton", panel, "NO");
        return panel;
    }
}
