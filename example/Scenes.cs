// The host's part of the game: builds the menu scene (0) and the road scene (1) in code from the game's own
// components, with the settings the Unity scenes would hold, and keeps the buttons, menus and texts they show.
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// One entry per button: its name, an empty object under its panel, and the action it stands
    /// for. The object gets no component, so a click happens only when something reading this list
    /// calls the action. Names repeat across panels, as Restart and Menu do in the road scene.
    /// </summary>
    public static readonly List<(string name, GameObject button, System.Action click)> buttons = new List<(string, GameObject, System.Action)>();
    /// <summary>
    /// Holds only panels made through Menu. The HUD and GameMenu objects are made with Make and are
    /// not listed.
    /// </summary>
    public static readonly List<GameObject> menus = new List<GameObject>();
    /// <summary>
    /// Every text made through Text, in creation order, across all panels of the current scene.
    /// </summary>
    public static readonly List<TextMeshProUGUI> texts = new List<TextMeshProUGUI>();

    /// <summary>
    /// The order of these calls sets the build indices: BuildMenu becomes scene 0 and BuildRoad
    /// scene 1, the index a scene load picks from sceneBuilders. Calling this a second time appends
    /// both builders again, at indices 2 and 3.
    /// </summary>
    public static void Register()
    {
        SceneManager.sceneBuilders.Add(BuildMenu);
        SceneManager.sceneBuilders.Add(BuildRoad);
    }

    /// <summary>
    /// The parent is set before localPosition, so x, y and z are relative to the parent, or world
    /// coordinates when parent is null.
    /// </summary>
    static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float z = 0, string tag = "Untagged")
    {
        var gameObject = new GameObject(name) { tag = tag };
        gameObject.transform.SetParent(parent);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        return gameObject;
    }

    /// <summary>
    /// Each call makes a fresh object holding just this one component, so every sound and helper
    /// built with it sits on its own object.
    /// </summary>
    static T Add<T>(string name, Transform parent = null, float x = 0, float y = 0, float z = 0) where T : Component
    {
        return Make(name, parent, x, y, z).AddComponent<T>();
    }

    static TextMeshProUGUI Text(string name, Transform parent)
    {
        TextMeshProUGUI text = Add<TextMeshProUGUI>(name, parent);
        texts.Add(text);
        return text;
    }

    static void Button(string name, GameObject panel, System.Action click)
    {
        buttons.Add((name, Make(name, panel.transform), click));
    }

    /// <summary>
    /// Menus are root objects. One built inactive stays hidden, and its behaviours get no messages
    /// until something activates it.
    /// </summary>
    static GameObject Menu(string name, bool active)
    {
        GameObject menu = Make(name, null);
        menu.SetActive(active);
        menus.Add(menu);
        return menu;
    }

    /// <summary>
    /// Size is the full extent, so a box 10 deep spans 5 either side of the object's z unless
    /// center is moved.
    /// </summary>
    static BoxCollider Box(GameObject gameObject, float x, float y, float z, bool trigger)
    {
        BoxCollider box = gameObject.AddComponent<BoxCollider>();
        box.size = new Vector3(x, y, z);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// The three lists are static and outlive a scene, so each builder clears them first. Without
    /// that, the previous scene's buttons would still point at objects that are gone.
    /// </summary>
    static void BuildMenu()
    {
        buttons.Clear();
        menus.Clear();
        texts.Clear();
        GameObject camera = Make("Main Camera", null, tag: "MainCamera");
        camera.AddComponent<Camera>();
        CameraMover cameraMover = camera.AddComponent<CameraMover>();
        // The second camera place sits 12 to the right of the main one and is turned 60 degrees
        // about y. cameraPositions keeps the main place first.
        Transform settingsPlace = Make("CameraSettingsPlace", null, 12, 2, -10).transform;
        settingsPlace.localRotation = Quaternion.Euler(0, 60, 0);
        Host.Set(cameraMover, "cameraPositions", new[] { Make("CameraMainPlace", null, 0, 2, -10).transform, settingsPlace });
        AudioSource buttonSound = Add<AudioSource>("ButtonSound");

        GameObject mainPanel = Menu("MainMenu", true);
        GameObject settingsPanel = Menu("SettingsMenu", false);
        SettingsGetter settingsGetter = Add<SettingsGetter>("SettingsGetter");
        // TimeOfDay loops between its two choices and Difficulty does not. Both are set on the
        // SettingsGetter through its private fields.
        Host.Set(settingsGetter, "TimeOfDay", Scroller("TimeOfDay", settingsPanel, true, buttonSound, "Day", "Night"));
        Host.Set(settingsGetter, "Difficulty", Scroller("Difficulty", settingsPanel, false, buttonSound, "Easy", "Normal", "Hard"));

        MainMenuScript mainMenu = Add<MainMenuScript>("MainMenuScript");
        Host.Set(mainMenu, "buttonSound", buttonSound);
        Host.Set(mainMenu, "settingsGetter", settingsGetter);
        Host.Set(mainMenu, "cameraMover", cameraMover);
        Host.Set(mainMenu, "menu1", mainPanel);
        Host.Set(mainMenu, "menu2", settingsPanel);
        Button("Play", mainPanel, mainMenu.LoadGame);
        // Settings and Back share ChangeMenuState, which the menu script gets with both panels, as
        // menu1 and menu2.
        Button("Settings", mainPanel, mainMenu.ChangeMenuState);
        Button("Exit", mainPanel, mainMenu.ExitGame);
        Button("Back", settingsPanel, mainMenu.ChangeMenuState);
        Add<SpriteRenderer>("RyanMode", null, 0, 2, 0).gameObject.AddComponent<RyanMode>();
    }

    /// <summary>
    /// Builds a choice row on the panel: a text named name plus Text, and two buttons named name
    /// plus Left and Right. For example, Difficulty gives DifficultyText, DifficultyLeft and
    /// DifficultyRight. All of them share the menu's button sound.
    /// </summary>
    static Scroller Scroller(string name, GameObject panel, bool loop, AudioSource sound, params string[] choices)
    {
        Scroller scroller = Add<Scroller>(name, panel.transform);
        scroller.loop = loop;
        Host.Set(scroller, "textObj", Text(name + "Text", panel.transform));
        Host.Set(scroller, "texts", choices);
        Host.Set(scroller, "sound", sound);
        Button(name + "Left", panel, scroller.Left);
        Button(name + "Right", panel, scroller.Right);
        return scroller;
    }

    static void BuildRoad()
    {
        buttons.Clear();
        menus.Clear();
        texts.Clear();
        GameObject hud = Make("HUD", null);
        GameObject gameMenu = Make("GameMenu", null);
        GameObject pauseMenu = Menu("PauseMenu", false);
        GameObject gameOverMenu = Menu("GameOverMenu", false);

        // The player starts at x 1.75, the second of the road's lane positions, and carries the
        // Player tag that collision code compares against.
        GameObject player = Make("Player", null, 1.75f, 0.5f, 0, "Player");
        player.AddComponent<Rigidbody>();
        // Same 2 by 1 by 4 solid box as the traffic cars.
        Box(player, 2, 1, 4, false);
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        PlayerLife life = player.AddComponent<PlayerLife>();
        player.AddComponent<Scorer>();
        EngineSound engine = player.AddComponent<EngineSound>();
        Host.Set(player.AddComponent<Collector>(), "sound", Add<AudioSource>("CollectSound"));
        // Both the car body and the camera position carry a Tilter, so the view leans with the car
        // when steering.
        Make("Car", player.transform).AddComponent<Tilter>();
        GameObject cameraPosition = Make("CameraPosition", player.transform, 0, 3, -8);
        cameraPosition.AddComponent<Tilter>();
        // The headlights sit 2 ahead of the player and start switched off.
        Light carLights = Add<Light>("CarLights", player.transform, 0, 0, 2);
        carLights.enabled = false;
        carLights.gameObject.AddComponent<LightSwitch>();

        // Host.Set reaches private fields by name, so each string here must match a field of the
        // component exactly; a wrong name makes GetField return null and the call throw. Public
        // fields such as brakingPower below are assigned directly.
        Host.Set(movement, "speedText", Text("Speed", hud.transform));
        Host.Set(movement, "gearText", Text("Gear", hud.transform));
        Host.Set(movement, "brakingSound", Add<AudioSource>("BrakingSound"));
        Host.Set(movement, "gearshiftSound", Add<AudioSource>("GearshiftSound"));
        Host.Set(movement, "handlingAcceleration", 0.5f);
        Host.Set(movement, "handlingDrag", 0.5f);
        Host.Set(movement, "accelerationDrag", 0.1f);
        Host.Set(movement, "gearRatios", new float[] { 700, 1100, 1500, 1900 });
        Host.Set(movement, "Speedometer", Make("Speedometer", hud.transform).transform);
        Host.Set(movement, "RPMmeter", Make("RPMmeter", hud.transform).transform);
        movement.brakingPower = 2f;
        movement.handling = 6f;
        movement.SetPower(1f);

        Host.Set(engine, "soundOn", Add<AudioSource>("EngineOn"));
        Host.Set(engine, "soundOff", Add<AudioSource>("EngineOff"));
        Host.Set(engine, "soundIdle", Add<AudioSource>("EngineIdle"));
        Host.Set(engine, "soundMax", Add<AudioSource>("EngineMax"));
        Host.Set(engine, "varPitch", 0.5f);
        Host.Set(engine, "defualtPitch", 1f);
        Host.Set(engine, "soundTransitionSpeed", 5f);

        // The Info tag matters: Scorer finds this board in its Start by that tag.
        InfoBoard info = Make("InfoBoard", hud.transform, tag: "Info").AddComponent<InfoBoard>();
        Host.Set(info, "board1", new[] { Text("Info1", hud.transform), Text("Info2", hud.transform) });
        Host.Set(info, "board2", new[] { Text("Message1", hud.transform), Text("Message2", hud.transform), Text("Message3", hud.transform) });

        Host.Set(life, "gameOverMenu", gameOverMenu);
        Host.Set(life, "gameOverScoreText", Text("GameOverScore", gameOverMenu.transform));
        Host.Set(life, "gameOverEarnedText", Text("GameOverEarned", gameOverMenu.transform));
        Host.Set(life, "gameOverSound", Add<AudioSource>("GameOverSound"));
        Host.Set(life, "info", info);
        Host.Set(life, "durabilityText", Text("Durability", hud.transform));
        Host.Set(life, "durabilityBar", Add<Image>("DurabilityBar", hud.transform).gameObject);
        Host.Set(life, "Durabilitymeter", Make("Durabilitymeter", hud.transform).transform);
        Host.Set(life, "impact1", Add<AudioSource>("Impact1"));
        Host.Set(life, "impact2", Add<AudioSource>("Impact2"));
        Host.Set(life, "impact3", Add<AudioSource>("Impact3"));
        Host.Set(life, "smoke1", Add<ParticleSystem>("Smoke1", player.transform));
        Host.Set(life, "smoke2", Add<ParticleSystem>("Smoke2", player.transform));
        life.SetDurability(200);

        GameMenuScript gameMenuScript = gameMenu.AddComponent<GameMenuScript>();
        Host.Set(gameMenuScript, "PauseMenu", pauseMenu);
        Host.Set(gameMenuScript, "pm", movement);
        Host.Set(gameMenuScript, "es", engine);
        Host.Set(gameMenuScript, "sound", Add<AudioSource>("MenuSound"));
        // Restart and Menu are registered once for the pause panel and once for the game-over
        // panel, calling the same methods; only the parent panel object tells the pairs apart.
        Button("Pause", hud, gameMenuScript.ToPause);
        Button("Resume", pauseMenu, gameMenuScript.ToResume);
        Button("Restart", pauseMenu, gameMenuScript.ToRestart);
        Button("Menu", pauseMenu, gameMenuScript.ToMenu);
        Button("Restart", gameOverMenu, gameMenuScript.ToRestart);
        Button("Menu", gameOverMenu, gameMenuScript.ToMenu);

        // The road scene's camera has no CameraMover. CameraPositioner gets the position object
        // that rides on the player, 3 up and 8 behind.
        GameObject camera = Make("Main Camera", null, tag: "MainCamera");
        Host.Set(camera.AddComponent<CameraPositioner>(), "Position", cameraPosition.transform);
        NightLevel nightLevel = Add<NightLevel>("Sky");
        Host.Set(nightLevel, "mainCamera", camera.AddComponent<Camera>());
        Host.Set(nightLevel, "mainLight", Add<Light>("Sun"));
        Add<Billboard>("Billboard", null, 12, 4, 60);
        // A wide solid barrier 40 behind the start, tagged LevelCollider, carrying
        // TrafficAnihilator.
        GameObject barrier = Make("TrafficBarrier", null, 0, 0.5f, -40, "LevelCollider");
        Box(barrier, 30, 4, 1, false);
        barrier.AddComponent<TrafficAnihilator>();

        // Road builds the segment outside the scene, so only this instance, placed at the origin
        // and named Level0, is live. A new prefab is built on every load of the road scene.
        Object.Instantiate(Road(), new Vector3(0, 0, 0), Quaternion.identity).name = "Level0";
    }

    // The road segment prefab: two lanes each side, its spawners and triggers, a hole.
    static GameObject Road()
    {
        GameObject road = Make("Road", null);
        // Lane x positions run from right to left, 3.5 apart. The loop below puts markers at z 50,
        // 80, 110 and 140 on each lane, 16 in all.
        float[] laneX = { 5.25f, 1.75f, -1.75f, -5.25f };
        for (int lane = 0; lane < 4; lane++)
        {
            Transform markers = Make("LaneMarkers" + (lane + 1), road.transform, laneX[lane], 0.5f, 0).transform;
            for (int z = 50; z <= 140; z += 30)
            {
                Make("Marker", markers, 0, 0, z);
            }
        }
        // One car prefab is shared by both spawners.
        GameObject car = Car();
        // The spawner trigger at z 5 is 10 deep, so it covers z 0 to 10 of the segment. Its width
        // of 14 spans all four lanes, whose centres reach 5.25 either side.
        TrafficSpawner spawner = Add<TrafficSpawner>("TrafficSpawner", road.transform, 0, 0.5f, 5);
        Box(spawner.gameObject, 14, 4, 10, true);
        Host.Set(spawner, "carPrefabs", new[] { car });
        Host.Set(spawner, "obstaclePrefabs", new[] { Obstacle("Cone") });
        // Each collectible turns on one OnCollect field named by its kind: repair, multiplier or
        // speed.
        Host.Set(spawner, "collectiblePrefabs", new[] { Collectible("Repair", "repair"), Collectible("Multiplier", "multiplier"), Collectible("Boost", "speed") });
        TrafficSpawnerRP spawnerRP = Add<TrafficSpawnerRP>("TrafficSpawnerRP", road.transform, 0, 0.5f, 0);
        // TrafficSpawnerRP carries two triggers on one object, centred at z 12 and 186 of the
        // segment.
        Box(spawnerRP.gameObject, 14, 4, 2, true).center = new Vector3(0, 0, 12);
        Box(spawnerRP.gameObject, 14, 4, 2, true).center = new Vector3(0, 0, 186);
        Host.Set(spawnerRP, "carPrefabs", new[] { car });
        // Near the far end, the RoadColliderMover trigger sits at z 188, the Infinitor at 190, and
        // the LevelDestructor at 195, spanning 192 to 198. The next segment's position mark is at
        // 198.5.
        Box(Add<RoadColliderMover>("RoadColliderMover", road.transform, 0, 0.5f, 188).gameObject, 14, 4, 2, true);
        Infinitor infinitor = Add<Infinitor>("Infinitor", road.transform, 0, 0.5f, 190);
        Box(infinitor.gameObject, 14, 4, 2, true);
        Host.Set(infinitor, "roadPosition", Make("RoadPosition", road.transform, 0, 0, 198.5f).transform);
        Host.Set(infinitor, "road", road);
        Box(Add<LevelDestructor>("LevelDestructor", road.transform, 0, 0.5f, 195).gameObject, 14, 4, 6, true);
        SidewalkObstacleSpawner sidewalk = Add<SidewalkObstacleSpawner>("SidewalkObstacleSpawner", road.transform);
        Host.Set(sidewalk, "posRight", Make("SidewalkRight", road.transform, 9, 0.5f, 100).transform);
        Host.Set(sidewalk, "posLeft", Make("SidewalkLeft", road.transform, -9, 0.5f, 100).transform);
        Host.Set(sidewalk, "ObstaclePrefabs", new[] { Obstacle("Bench") });
        // The hole lies in the player's starting lane, at x 1.75 and z 170.
        Box(Add<Hole>("Hole", road.transform, 1.75f, 0.5f, 170).gameObject, 3, 1, 2, true);
        // Prefab is called once the whole segment is built, which takes the road and all its
        // children out of the scene. The car, cone, bench and collectible prefabs are root
        // objects, each taken out by its own call.
        Host.Prefab(road);
        return road;
    }

    static GameObject Car()
    {
        GameObject car = Make("TrafficCar", null, tag: "Traffic");
        car.AddComponent<Rigidbody>().drag = 0.5f;
        Box(car, 2, 1, 4, false);
        // CollisionSide is added before TrafficDestroyer. The host here sends collision messages
        // in component order, so side is worked out before the destroyer reads it.
        car.AddComponent<CollisionSide>();
        TrafficDestroyer destroyer = car.AddComponent<TrafficDestroyer>();
        // A hit wrecks the car when the player's damage times the damageToObstacleMultiplier
        // exceeds 40. Anything below that counts as a scratch.
        destroyer.damageToDestroy = 40;
        destroyer.destroyScore = 500;
        destroyer.scratchScore = 50;
        destroyer.destroyMultiplierIncrease = 0.5f;
        destroyer.scratchMultiplierIncrease = 0.1f;
        // Pushes with a force of 10 along the car's forward axis on each physics step.
        car.AddComponent<TrafficCarMovement>().forwardForce = 10;
        Host.Prefab(car);
        return car;
    }

    static GameObject Obstacle(string name)
    {
        GameObject obstacle = Make(name, null);
        obstacle.AddComponent<Rigidbody>();
        Box(obstacle, 1, 1, 1, false);
        obstacle.AddComponent<CollisionSide>();
        ObstacleDestroyer destroyer = obstacle.AddComponent<ObstacleDestroyer>();
        destroyer.damageMultiplier = 1;
        destroyer.damageToDestroy = 30;
        destroyer.scoreForDestroy = 200;
        destroyer.scoreMultiplierIncrease = 0.2f;
        Host.Prefab(obstacle);
        return obstacle;
    }

    static GameObject Collectible(string name, string kind)
    {
        // Collectibles are 1-unit trigger cubes with no Rigidbody.
        GameObject collectible = Make(name, null, tag: "Collectible");
        Box(collectible, 1, 1, 1, true);
        Host.Set(collectible.AddComponent<OnCollect>(), kind, true);
        collectible.AddComponent<Wave>();
        Host.Prefab(collectible);
        return collectible;
    }
}
