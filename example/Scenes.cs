/*
 * Builds each scene the code loads, in code, when SceneManager.sceneLoaded fires. Build picks a
 * builder by scene name, and the builders use Make, Add and Clip to create objects, set the
 * components' fields and link them to one another. Where a component reads its fields in Awake,
 * its object is kept inactive until those fields are set, as they would already be in a loaded
 * scene. The scenes form a chain: capsule_cutscene names developer_sandbox as its next scene, and
 * developer_sandbox names Loader.
 */
using Fungus;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Wenzil.Console;

/// <summary>
/// The scenes the code names, filled with the project's classes as the scene files would hold
/// them. Art and clips are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Build(Scene scene, LoadSceneMode mode)
    {
        Debug.Log("Scene loaded: " + scene.name);
        // A scene name that has no case here only gets the log line above, and nothing is built
        // for it.
        switch (scene.name)
        {
            case "Loader": BuildLoader(); break;
            case "LoadingScreen": Make("LoadingScreen").AddComponent<LoadingScreen>(); break;
            case "EngineClean": BuildEngineClean(); break;
            // The first argument turns on the intro cutscene, and the second is passed on as the
            // manager's onCompleteScene.
            case "capsule_cutscene": BuildLevel(true, "developer_sandbox"); break;
            case "developer_sandbox": BuildLevel(false, "Loader"); break;
        }
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the new object's local position at zero under
    /// its parent, while a null parent leaves it at the root.
    /// </summary>
    public static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent, false);
        return g;
    }

    /// <summary>
    /// Makes a mono clip at 44100 Hz with no sample data set, so its sample count is seconds times
    /// 44100; the 0.3 s thud has 13230 samples and the 60 s menu music has 2,646,000.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1f)
    {
        return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Make(name, parent).AddComponent<T>();
    }

    static void BuildLoader()
    {
        GameObject root = Make("Loader");
        // The root stays inactive until the end of this method, so the Awake of Loader and of
        // every child runs only after all their fields below are set.
        root.SetActive(false);
        Loader loader = root.AddComponent<Loader>();
        GameObject cam = Make("MenuCamera", root.transform);
        cam.AddComponent<Camera>();
        loader.vortex = cam.AddComponent<Vortex>();
        loader.vignette = cam.AddComponent<VignetteAndChromaticAberration>();
        loader.resoHolder = Make("VideoSettings", root.transform);
        loader.resolutionPanel = Make("ResolutionPanel", root.transform).transform;
        // The button template is held as a prefab is: under an inactive holder, outside the shown
        // scene.
        GameObject prefabs = Make("Prefabs");
        // While this holder is inactive, the template and its Label never wake, and
        // FindObjectsOfType does not return them.
        prefabs.SetActive(false);
        loader.resolutionButtonTemplate = Add<Button>("ResolutionButton", prefabs.transform);
        Add<Text>("Label", loader.resolutionButtonTemplate.transform);
        loader.fullscreenToggle = Add<Toggle>("Fullscreen", loader.resoHolder.transform);
        // These take the screen size at the moment the scene is built.
        loader.resWidth = Screen.width;
        loader.resHeight = Screen.height;
        loader.menuMusic = Add<AudioSource>("MenuMusic", root.transform);
        loader.menuMusic.clip = Clip("menu_music", 60f);
        loader.menuMusic.loop = true;
        loader.menuMusic.Play();
        loader.sceneToLoad = "capsule_cutscene";
        // The title slides up into place as the menu opens.
        TorvaBexEaseComponent titleEase = Make("Title", root.transform).AddComponent<TorvaBexEaseComponent>();
        // PositionApplier sets localPosition, so the title moves from one unit below its parent to
        // the parent's origin.
        PositionApplier titleSlide = titleEase.gameObject.AddComponent<PositionApplier>();
        titleSlide.StartValue = Vector3.down;
        titleSlide.EndValue = Vector3.zero;
        titleEase.EaseAppliers.Add(titleSlide);
        // This is set before the root is activated, so the component's Awake already sees it.
        titleEase.PlayOnAwake = true;
        root.SetActive(true);
        // The console is its own root object, built after the menu is active.
        BuildConsole();
        Add<EventSystem>("EventSystem").gameObject.AddComponent<ForceOneEventSystem>();
    }

    static void BuildConsole()
    {
        // ConsoleController registers itself in RM.consoleController only in its Start, so the
        // console can be reached only after the first frame that follows this build.
        ConsoleController console = Add<ConsoleController>("Console");
        console.consoleHolder = Make("ConsolePanel", console.transform);
        console.consoleText = Add<Text>("ConsoleText", console.consoleHolder.transform);
    }

    static void BuildEngineClean()
    {
        // Inactive until its cameras are set, as a scene's fields are in place before Awake.
        GameObject rmObject = Make("RM");
        rmObject.SetActive(false);
        RM rm = rmObject.AddComponent<RM>();
        GameObject player = Make("Player", null, "Player");
        Camera playerCam = Add<Camera>("PlayerCamera", player.transform);
        playerCam.gameObject.AddComponent<AudioListener>();
        Camera cutsceneCam = Add<Camera>("CutsceneCamera");
        cutsceneCam.gameObject.AddComponent<AmplifyColorEffect>();
        rm.playerCamera = playerCam;
        rm.cutsceneCamera = cutsceneCam;
        // Activating the object runs RM.Awake, which copies both cameras into the static
        // RM.playerCam and RM.cutsceneCam before any component added below this line wakes.
        rmObject.SetActive(true);

        ControlManager control = Add<ControlManager>("ControlManager");
        control.drifter = player.AddComponent<FirstPersonDrifter>();
        control.drifter.shadowProjector = Make("ShadowProjector", player.transform);
        control.characterController = player.AddComponent<CharacterController>();
        // Two MouseLook components go into the array: the first is on the player body and the
        // second is on its camera.
        control.mouseLook = new[] { player.AddComponent<MouseLook>(), playerCam.gameObject.AddComponent<MouseLook>() };
        control.lockMouse = player.AddComponent<LockMouse>();
        control.headBob = playerCam.gameObject.AddComponent<HeadBob>();
        control.camZoom = playerCam.gameObject.AddComponent<CameraZoom>();
        control.playerControlCanvas = Add<CanvasGroup>("PlayerControlCanvas");
        control.dialogCanvasGroup = Add<CanvasGroup>("DialogCanvas");
        control.flowchart = Add<Flowchart>("Flowchart");
        // The flowchart gets a single Block, named Intro.
        control.flowchart.gameObject.AddComponent<Block>().blockName = "Intro";

        GameMissionUI ui = Add<GameMissionUI>("GameMissionUI");
        ui.mainUIGroup = ui.gameObject.AddComponent<CanvasGroup>();
        ui.chapterTitleGroup = Add<CanvasGroup>("ChapterTitle", ui.transform);
        ui.chapterTitleText = ui.chapterTitleGroup.gameObject.AddComponent<Text>();
        ui.chapterTitleCueClip = Clip("chapter_cue");
        ui.tutorial = Add<CanvasGroup>("Tutorial", ui.transform);
        ui.tutorial.gameObject.SetActive(false);
        ui.bars = Make("Bars", ui.transform);
        // The tutorial group and the bars start hidden.
        ui.bars.SetActive(false);

        ReadingUIManager reading = Add<ReadingUIManager>("ReadingUI");
        reading.readingHolder = Make("ReadingPanel", reading.transform);
        reading.noteNameText = Add<Text>("NoteName", reading.readingHolder.transform);
        reading.noteText = Add<Text>("NoteText", reading.readingHolder.transform);
        control.readingManager = reading;

        WeaponManager weapon = Add<WeaponManager>("WeaponManager", playerCam.transform);
        weapon.currentWeapon = Make("Pistol", weapon.transform).transform;
        weapon.equippedTransform = Make("Equipped", weapon.transform).transform;
        // These three points are local to WeaponManager, which sits under the player camera, so
        // they move with the view.
        weapon.equippedTransform.localPosition = new Vector3(0.3f, -0.2f, 0.5f);
        weapon.holsterTransform = Make("Holster", weapon.transform).transform;
        weapon.holsterTransform.localPosition = new Vector3(0.3f, -1f, 0.3f);
        weapon.fireTransform = Make("Fire", weapon.transform).transform;
        weapon.fireTransform.localPosition = new Vector3(0.3f, -0.1f, 0.3f);
        weapon.equipClip = Clip("equip");
        weapon.shootClip = Clip("shoot");

        Add<ParticleSystem>("ImpactParticles").gameObject.AddComponent<ImpactParticles>();
        Add<TapeRack>("Rack");
        GameObject robot = Make("Robot", null, "Robot");
        robot.layer = LayerMask.NameToLayer("Draggable");
        // The robot starts kinematic, so physics does not move it. In the intro, the pull-out
        // listener in BuildLevel turns this off.
        robot.AddComponent<Rigidbody>().isKinematic = true;
        robot.AddComponent<BoxCollider>();
        Hover hover = robot.AddComponent<Hover>();
        hover.hoverHeight = 1.5f;
        hover.followForce = 2;
        hover.heightWobble = 0.2f;
        hover.followObject = player.transform;
        robot.AddComponent<HoverStabilizer>();
        // Robot registers in RM.robot in its Awake, which runs here because the robot object is
        // already active.
        robot.AddComponent<Robot>().buttonPressClip = Clip("button");
        MusicPlayer music = robot.AddComponent<MusicPlayer>();
        music.source = robot.AddComponent<AudioSource>();
        music.filter = robot.AddComponent<AudioLowPassFilter>();
        music.musicClip = Clip("robot_song", 120f);
        music.startPlayClip = Clip("tape_start");
        RobotFaceManager face = robot.AddComponent<RobotFaceManager>();
        // There are five slots, one for each Expression value. ShowFace treats the slot index as
        // the enum value, so slot 0 must be Neutral and slot 4 Surprised.
        face.faces = new GameObject[5];
        for (int i = 0; i < face.faces.Length; i++)
            face.faces[i] = Make("Face_" + (RobotFaceManager.Expression)i, robot.transform);
        // The engine scene gets its own console and event system, like the loader.
        BuildConsole();
        Add<EventSystem>("EventSystem").gameObject.AddComponent<ForceOneEventSystem>();
    }

    static void BuildLevel(bool intro, string nextScene)
    {
        GameManager manager = Add<GameManager>("GameManager");
        manager.sandboxIntroCutscene = intro;
        // Only the level without the intro spawns the player by itself; in the intro, the shot's
        // onComplete spawns it.
        manager.spawnPlayerAutomatically = !intro;
        manager.onCompleteScene = nextScene;
        manager.defaultCollisionSound = Clip("thud", 0.3f);
        manager.spawnPlayerClip = Clip("spawn");
        // These are empty markers found by tag, with only a position.
        Make("PlayerStart", null, "PlayerStart").transform.position = new Vector3(0, 1, -4);
        Make("BotStart", null, "BotStart").transform.position = new Vector3(1, 1.5f, -3);
        Make("Template", null, "Template");
        // The floor box is 1 unit high with its centre at y = -0.5, so its top is at y = 0, and it
        // spans 50 by 50 units.
        Transform floor = Add<BoxCollider>("Floor").transform;
        floor.position = new Vector3(0, -0.5f, 0);
        floor.localScale = new Vector3(50, 1, 50);
        if (intro)
        {
            // The intro: a shot between two placeholder cameras once the engine scene is in, then
            // the player spawns and the robot is pulled out, freed as the level without it does.
            CutsceneShot shot = Add<CutsceneShot>("IntroShot");
            // The shot stays inactive until the manager's onSceneStart listener below activates
            // it.
            shot.gameObject.SetActive(false);
            shot.startCam = Add<Camera>("IntroStartCam", shot.transform);
            shot.startCam.transform.position = new Vector3(0, 3, -10);
            shot.endCam = Add<Camera>("IntroEndCam", shot.transform);
            shot.endCam.transform.position = new Vector3(0, 2, -6);
            shot.shotTime = 2;
            shot.startOnSceneStart = true;
            manager.onSceneStart.AddListener(() => shot.gameObject.SetActive(true));
            // Listeners run in the order they are added, so the player spawns before the robot is
            // pulled out.
            shot.onComplete.AddListener(manager.SpawnPlayer);
            shot.onComplete.AddListener(manager.OnPullOutRobot);
            manager.onPullOutRobot.AddListener(() =>
            {
                // RM.robot is read when the event fires, not when the listener is added, so the
                // engine scene's Robot must have registered by then.
                RM.robot.startFrozenInPlace = false;
                RM.robot.GetComponent<Rigidbody>().isKinematic = false;
            });
        }
        Light sun = Add<Light>("Directional Light");
        // Points the light down at 50 degrees, turned 30 degrees about the vertical axis.
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);
    }
}
