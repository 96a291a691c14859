/*
 * Runs the game without the real engine or player input. Main fills in shared settings objects,
 * registers Menu and Mission as the builders for the scene names that loading asks for, then
 * drives a session frame by frame. It loads the menu, gives a game name, starts a new game, walks
 * the player, moves the mouse, calls artillery on spawned enemies, ends the mission and reads back
 * the saved-game list. The builders store the controllers they make in static fields, and Main
 * waits for those through StepUntil before it uses them. Say prints each result.
 */
using System;
using System.IO;
using Pathfinding;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Dalvavex.Example
{
    /// <summary>
    /// Starts the game as the engine would: the menu and mission scenes are built in code, with blank clips and
    /// no art, and the real scripts run as frames are stepped.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Built once in Main and handed by Managers to the managers of every scene, so both scenes
        /// share the same settings objects.
        /// </summary>
        static readonly GameScheme scheme = new GameScheme();
        static readonly ConfigEntity musicVolume = new ConfigEntity();
        static readonly ConfigEntity fxVolume = new ConfigEntity();
        static readonly SoundTrack sounds = new SoundTrack();
        static readonly AudioSettings audioSettings = new AudioSettings();

        /// <summary>
        /// Set by the scene builders and read by Main; each holds the controller from the latest
        /// build of its scene, or null before that.
        /// </summary>
        static NewGameController newGame;
        static MissionLoadController missionLoad;
        static MissionController mission;
        static PlayerController player;
        static AttackAimController artilleryAim;
        static SpawnerController spawner;

        static void Main(string[] args)
        {
            // The first command-line argument names the game; with no arguments the name is
            // Example.
            string gameName = args.Length > 0 ? args[0] : "Example";
            // Saved games go to a data folder beside the program instead of the per-user default
            // folder.
            Application.persistentDataPath = Path.Combine(AppContext.BaseDirectory, "data");
            scheme.mainMenuScene = "Menu";
            // A single mission whose buildName, Mission, matches the scene name registered below,
            // with an empty Sprite as its image.
            scheme.missions = new[] { new MissionScheme { missionName = "Defence", buildName = "Mission", missionImage = new Sprite() } };
            musicVolume.entityName = "MusicVolume";
            musicVolume.entityFloatDefault = 0.3f;
            fxVolume.entityName = "FXVolume";
            fxVolume.entityFloatDefault = 0.5f;
            // The chained assignment makes both volume entries Float.
            musicVolume.configEntityType = fxVolume.configEntityType = ConfigEntityType.Float;
            // AudioClip.Create gives length = samples / frequency, so Blank1 lasts 88200 / 44100 =
            // 2 seconds and Blank2 lasts 1 second; neither makes a sound.
            sounds.clips = new[] { AudioClip.Create("Blank1", 88200, 1, 44100, false), AudioClip.Create("Blank2", 44100, 1, 44100, false) };
            audioSettings.mutingTime = 0.2f;
            // Loading a scene by one of these names runs the matching builder method, which makes
            // that scene's objects.
            SceneManager.Register("Menu", Menu);
            SceneManager.Register("Mission", Mission);

            // Loading completes inside stepped frames, so newGame stays null until StepUntil has
            // stepped far enough for Menu to run.
            SceneManager.LoadSceneAsync("Menu", LoadSceneMode.Single);
            StepUntil(() => newGame, "the menu");
            newGame.SetGameName(gameName);
            // Play% is built non-interactable in Menu, so this shows its state after the name was
            // set.
            Say("Game name " + gameName + " given; Play% interactable: " + newGame.transform.Find("Play%").GetComponent<Button>().interactable);
            newGame.PlayNewGame();
            StepUntil(() => GameplayController.GameOn, "the mission");
            Say("Mission started as game " + GameController.GameName + " #" + GameController.GameId + ": " + Status());

            // Press and Release take effect at the next frame, so W counts as held for the 60
            // frames between them: one second at the default 1/60 s step. DalvavexInput maps W to
            // player.WalkUp.
            Input.Press(KeyCode.W);
            Engine.Steps(60);
            Input.Release(KeyCode.W);
            Say("Held W for a second: player at " + player.transform.position);
            // The Main Camera's orthographicSize of 10.8 on the 1920 by 1080 screen gives 2 × 10.8
            // / 1080 = 0.02 world units per pixel. This point is 540 and 160 pixels from the
            // screen centre, so it lies 10.8 and 3.2 units from the camera.
            Input.mousePosition = new Vector3(1500, 700, 0);
            Engine.Steps(5);
            Say("Mouse moved to " + Input.mousePosition + ": player faces " + player.transform.up);

            // StepUntil allows up to 600 frames, which is ten seconds of game time, for the
            // spawner at (4, 2) to list three enemies.
            StepUntil(() => SpawnerController.EnemyList.Count >= 3, "three enemies");
            Say(SpawnerController.EnemyList.Count + " enemies at " + spawner.transform.position);
            // The aim object was built inactive; Rise is called and one frame is stepped before
            // the click.
            artilleryAim.Rise();
            Engine.Step();
            // Converts the spawner's world position into a mouse position using
            // AttackAimController's static real, scale and resolutionScale, so the click is aimed
            // at the spawn point.
            Input.mousePosition = AttackAimController.real + spawner.transform.position * AttackAimController.scale * AttackAimController.resolutionScale.x;
            artilleryAim.Clicked();
            Say("Artillery called on the enemies at mouse " + Input.mousePosition);
            // 180 frames are three seconds of game time at the default step.
            Engine.Steps(180);
            Say("The booms have fallen: " + Status() + ", enemies left " + SpawnerController.EnemyList.Count);

            // missionLoad is cleared so that the controller from the earlier menu cannot end the
            // wait at once. The wait ends only when Menu runs again and assigns a new controller.
            mission.MissionFinished();
            missionLoad = null;
            StepUntil(() => missionLoad, "the menu");
            // One Details% text serves every button: each click below rewrites it, so it is read
            // right after each click.
            Text details = missionLoad.transform.Find("MissionDetails%/Details%").GetComponent<Text>();
            // Iterating a Transform visits its children, so each child of Content% is treated as a
            // mission button.
            foreach (Transform button in missionLoad.transform.Find("MissionSelectPanel%/RectedPanel%/Content%"))
            {
                button.GetComponent<MissionButtonController>().Clicked();
                // Newlines in the details are replaced so that each saved game prints on one
                // console line.
                Say("Saved game listed: " + button.Find("MissionName%").GetComponent<Text>().text + ", " + button.Find("MissionDate%").GetComponent<Text>().text
                    + "; clicked, its details: " + details.text.Replace("\n", " | "));
            }
        }

        /// <summary>
        /// Reads the mission's static counters, so it reflects the current frame without needing
        /// the controller instance.
        /// </summary>
        static string Status()
        {
            return "score " + MissionController.MissionScore + ", super HP " + MissionController.SuperHP + ", ammo " + MissionController.Ammo;
        }

        static void Say(string line)
        {
            Console.WriteLine("> " + line);
        }

        /// <summary>
        /// Checks done before each frame and throws once 600 frames pass without it. It then steps
        /// one more frame, because a scene built at the end of a frame gets its Start calls only in
        /// the next one. If done already holds, exactly one frame runs.
        /// </summary>
        static void StepUntil(Func<bool> done, string what)
        {
            for (int i = 0; !done(); i++)
            {
                if (i == 600)
                    throw new TimeoutException("No " + what + " after 600 frames");
                Engine.Step();
            }
            Engine.Step();
            Say("Loaded " + what);
        }

        /// <summary>
        /// Every object gets a RectTransform so that it can sit in UI paths. Passing false to
        /// SetParent keeps the child's local values instead of its world position.
        /// </summary>
        static GameObject Make(string name, GameObject parent = null)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent == null ? null : parent.transform, false);
            return go;
        }

        /// <summary>
        /// Both scene builders call this, so each load makes a fresh set of managers wired to the
        /// same static settings. The three child objects Music@, Music2nd@ and FX@ each carry an
        /// AudioSource.
        /// </summary>
        static void Managers()
        {
            GameObject managers = Make("Managers");
            managers.AddComponent<ConfigController>().configEntities = new[] { musicVolume, fxVolume };
            managers.AddComponent<GameController>().gameScheme = scheme;
            AudioController audio = managers.AddComponent<AudioController>();
            audio.audioSettings = audioSettings;
            // One SoundTrack with the two blank clips serves as the music, the test effect and the
            // beep set.
            audio.soundTrack = audio.testFX = audio.noBeeps = sounds;
            foreach (string source in new[] { "Music@", "Music2nd@", "FX@" })
                Make(source, managers).AddComponent<AudioSource>();
            GameObject loading = Make("LoadingScreen");
            loading.AddComponent<LoadingScreenController>();
            Make("Slider", loading).AddComponent<Slider>();
        }

        static void Menu()
        {
            Managers();
            GameObject prefabs = Make("Prefabs");
            // Prefabs is inactive, so templates under it never wake. Engine.Clone copies a
            // template's own active flag, which is true, so copies placed under an active parent
            // do wake.
            prefabs.SetActive(false);
            GameObject missionButton = Make("MissionButton", prefabs);
            missionButton.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 40);
            missionButton.AddComponent<MissionButtonController>();
            Make("MissionName%", missionButton).AddComponent<Text>();
            Make("MissionDate%", missionButton).AddComponent<Text>();

            newGame = Make("NewGame").AddComponent<NewGameController>();
            Make("Play%", newGame.gameObject).AddComponent<Button>().interactable = false;
            GameObject load = Make("MissionLoad");
            GameObject details = Make("MissionDetails%", load);
            Make("Image%", details).AddComponent<Image>();
            Make("Details%", details).AddComponent<Text>();
            GameObject panel = Make("MissionSelectPanel%", load);
            Make("Content%", Make("RectedPanel%", panel));
            Make("Nothing%", panel);
            // missionLoad is assigned here, which ends the second wait in Main.
            missionLoad = load.AddComponent<MissionLoadController>();
            missionLoad.missionButtonPrefab = missionButton;
            GameObject loadButton = Make("Load");
            loadButton.AddComponent<Button>();
            loadButton.AddComponent<InteractableOnCanLoadController>();
        }

        static void Mission()
        {
            Managers();
            GameObject prefabs = Make("Prefabs");
            prefabs.SetActive(false);
            // One boom's damage of 50 is above the baseHP of 40 given to the enemy template below.
            BoomController boom = Make("Boom", prefabs).AddComponent<BoomController>();
            boom.damage = 50;
            boom.radius = 2;
            GameObject enemy = Make("Enemy", prefabs);
            enemy.tag = "Enemy";
            enemy.AddComponent<HPController>().baseHP = 40;
            enemy.AddComponent<EnemyController>().walkSpeed = 1;
            enemy.AddComponent<Animator>();
            enemy.AddComponent<AIDestinationSetter>();
            enemy.AddComponent<TargetSelectController>().targetType = TargetType.Player;
            // The template points exactObject at itself. Engine.Clone remaps references inside the
            // copied tree, so each spawned enemy points at its own copy.
            enemy.AddComponent<GetExactObject>().exactObject = enemy;
            // Collider2D keeps its default radius of 0.5, so two enemies overlap when their
            // centres are within 1 unit.
            enemy.AddComponent<Collider2D>();
            GameObject trench = Make("Trench", prefabs);
            trench.tag = "Target";
            GameObject allay = Make("Allay", prefabs);
            allay.tag = "Allay";
            allay.AddComponent<HPController>().baseHP = 10;
            GameObject obstacle = Make("Obstacle", prefabs);
            obstacle.tag = "Obstacle";

            Make("AStar").AddComponent<AstarPath>();
            BordersController borders = Make("Borders").AddComponent<BordersController>();
            borders.maxPlayerPosition = new Vector3(8, 4.5f, 0);
            borders.maxProjectilePosition = new Vector3(12, 8, 0);
            GameObject cameraRig = Make("CameraRig");
            cameraRig.AddComponent<CameraController>();
            cameraRig.AddComponent<EffectController>();
            GameObject mainCamera = Make("Main Camera", cameraRig);
            mainCamera.tag = "MainCamera";
            // orthographicSize 10.8 makes the 1080-pixel-high screen 21.6 world units tall.
            mainCamera.AddComponent<Camera>().orthographicSize = 10.8f;

            GameObject hud = Make("Mission");
            mission = hud.AddComponent<MissionController>();
            mission.startSuperHP = 100;
            mission.startAmmo = 10;
            mission.endScreen = Make("EndScreen", hud);
            // The end screen is hidden when the mission is built.
            mission.endScreen.SetActive(false);
            hud.AddComponent<SuperHPGUIController>();
            Make("SuperHPSlider%", hud).AddComponent<Slider>();
            hud.AddComponent<AmmoGUIController>();
            Make("AmmoSlider%", hud).AddComponent<Slider>();
            hud.AddComponent<ScoreController>();
            Make("ScoreText%", hud).AddComponent<Text>();

            // The player is a child of the HUD object, so it wakes and is destroyed together with
            // it.
            player = Make("Player", hud).AddComponent<PlayerController>();
            player.walkSpeed = 3;
            player.gameObject.AddComponent<Animator>();
            Make("Aim", player.gameObject).AddComponent<AimController>();
            DalvavexInput input = Make("Input").AddComponent<DalvavexInput>();
            // Only two keys are defined; W and S call WalkUp and WalkDown through their buttonHold
            // events.
            input.definedKeys = new[] { Key("Up", KeyCode.W, player.WalkUp), Key("Down", KeyCode.S, player.WalkDown) };

            ArtilleryController artillery = Make("Artillery").AddComponent<ArtilleryController>();
            artillery.cooldownSlider = Make("Cooldown", artillery.gameObject).AddComponent<Slider>();
            artillery.waitSlider = Make("Wait", artillery.gameObject).AddComponent<Slider>();
            artillery.coolDownTime = 10;
            artillery.waitTime = 1;
            artillery.noOfBooms = 5;
            artillery.radius = 0.5f;
            artillery.timeDelay = 0.2f;
            // The artillery gets the inactive Boom template, the same one that carries damage 50
            // and radius 2.
            artillery.boom = boom.gameObject;
            artilleryAim = Make("ArtilleryAim").AddComponent<AttackAimController>();
            artilleryAim.attachedAttack = artillery;
            // It stays inactive until Main calls Rise on it.
            artilleryAim.gameObject.SetActive(false);

            spawner = Make("Spawner").AddComponent<SpawnerController>();
            // Main reads this position again to aim the artillery.
            spawner.transform.position = new Vector3(4, 2, 0);
            spawner.enemies = new[] { enemy };
            spawner.minTime = 0.5f;
            spawner.maxTime = 1;
            ObstaclesController obstacles = Make("Obstacles").AddComponent<ObstaclesController>();
            obstacles.trenchPrefab = trench;
            obstacles.allayPrefab = allay;
            obstacles.obstaclePrefabs = new[] { obstacle };
            obstacles.borderOutside = new Vector3(10, 6, 0);
            obstacles.borderInside = new Vector3(7, 4, 0);
            obstacles.trenchValue = 0.7f;
            obstacles.allayValue = 0.6f;
            obstacles.obstacleValue = 0.5f;
            obstacles.scale = 0.3f;
        }

        /// <summary>
        /// buttonHold is created here because AddListener needs an event right away, before any
        /// waking could fill a null one.
        /// </summary>
        static KeyController Key(string keyMap, KeyCode key, UnityAction held)
        {
            KeyController keyController = new KeyController { keyMap = keyMap, primaryDefault = key, buttonHold = new UnityEvent() };
            keyController.buttonHold.AddListener(held);
            return keyController;
        }
    }
}
