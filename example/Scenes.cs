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
        switch (scene.name)
        {
            case "Loader": BuildLoader(); break;
            case "LoadingScreen": Make("LoadingScreen").AddComponent<LoadingScreen>(); break;
            case "EngineClean": BuildEngineClean(); break;
            case "capsule_cutscene": BuildLevel(true, "developer_sandbox"); break;
            case "developer_sandbox": BuildLevel(false, "Loader"); break;
        }
    }

    public static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject g = new GameObject(name) { tag = tag };
        g.transform.SetParent(parent, false);
        return g;
    }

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
        root.SetActive(false);
        Loader loader = root.AddComponent<Loader>();
        GameObject cam = Make("MenuCamera", root.transform);
        cam.AddComponent<Camera>();
        loader.vortex = cam.AddComponent<Vortex>();
        loader.vignette = cam.AddComponent<VignetteAndChromaticAberration>();
        loader.resoHolder = Make("VideoSettings", root.transform);
        loader.resolutionPanel = Make("ResolutionPanel", root.transform).transform;
        loader.resolutionButtonTemplate = Add<Button>("ResolutionButton", root.transform);
        Add<Text>("Label", loader.resolutionButtonTemplate.transform);
        loader.fullscreenToggle = Add<Toggle>("Fullscreen", loader.resoHolder.transform);
        loader.menuMusic = Add<AudioSource>("MenuMusic", root.transform);
        loader.menuMusic.clip = Clip("menu_music", 60f);
        loader.menuMusic.loop = true;
        loader.menuMusic.Play();
        loader.sceneToLoad = "capsule_cutscene";
        // The title slides up into place as the menu opens.
        TorvaBexEaseComponent titleEase = Make("Title", root.transform).AddComponent<TorvaBexEaseComponent>();
        PositionApplier titleSlide = titleEase.gameObject.AddComponent<PositionApplier>();
        titleSlide.StartValue = Vector3.down;
        titleSlide.EndValue = Vector3.zero;
        titleEase.EaseAppliers.Add(titleSlide);
        titleEase.PlayOnAwake = true;
        root.SetActive(true);
        BuildConsole();
        Add<EventSystem>("EventSystem").gameObject.AddComponent<ForceOneEventSystem>();
    }

    static void BuildConsole()
    {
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
        rmObject.SetActive(true);

        ControlManager control = Add<ControlManager>("ControlManager");
        control.drifter = player.AddComponent<FirstPersonDrifter>();
        control.drifter.shadowProjector = Make("ShadowProjector", player.transform);
        control.characterController = player.AddComponent<CharacterController>();
        control.mouseLook = new[] { player.AddComponent<MouseLook>(), playerCam.gameObject.AddComponent<MouseLook>() };
        control.lockMouse = player.AddComponent<LockMouse>();
        control.headBob = playerCam.gameObject.AddComponent<HeadBob>();
        control.camZoom = playerCam.gameObject.AddComponent<CameraZoom>();
        control.playerControlCanvas = Add<CanvasGroup>("PlayerControlCanvas");
        control.dialogCanvasGroup = Add<CanvasGroup>("DialogCanvas");
        control.flowchart = Add<Flowchart>("Flowchart");
        control.flowchart.gameObject.AddComponent<Block>().blockName = "Intro";

        GameMissionUI ui = Add<GameMissionUI>("GameMissionUI");
        ui.mainUIGroup = ui.gameObject.AddComponent<CanvasGroup>();
        ui.chapterTitleGroup = Add<CanvasGroup>("ChapterTitle", ui.transform);
        ui.chapterTitleText = ui.chapterTitleGroup.gameObject.AddComponent<Text>();
        ui.chapterTitleCueClip = Clip("chapter_cue");
        ui.tutorial = Add<CanvasGroup>("Tutorial", ui.transform);
        ui.bars = Make("Bars", ui.transform);

        ReadingUIManager reading = Add<ReadingUIManager>("ReadingUI");
        reading.readingHolder = Make("ReadingPanel", reading.transform);
        reading.noteNameText = Add<Text>("NoteName", reading.readingHolder.transform);
        reading.noteText = Add<Text>("NoteText", reading.readingHolder.transform);
        control.readingManager = reading;

        WeaponManager weapon = Add<WeaponManager>("WeaponManager", playerCam.transform);
        weapon.currentWeapon = Make("Pistol", weapon.transform).transform;
        weapon.equippedTransform = Make("Equipped", weapon.transform).transform;
        weapon.holsterTransform = Make("Holster", weapon.transform).transform;
        weapon.fireTransform = Make("Fire", weapon.transform).transform;
        weapon.equipClip = Clip("equip");
        weapon.shootClip = Clip("shoot");

        Add<ParticleSystem>("ImpactParticles").gameObject.AddComponent<ImpactParticles>();
        Add<TapeRack>("Rack");
        GameObject robot = Make("Robot", null, "Robot");
        robot.AddComponent<Rigidbody>().isKinematic = true;
        robot.AddComponent<Robot>().buttonPressClip = Clip("button");
        MusicPlayer music = robot.AddComponent<MusicPlayer>();
        music.source = robot.AddComponent<AudioSource>();
        music.filter = robot.AddComponent<AudioLowPassFilter>();
        music.musicClip = Clip("robot_song", 120f);
        music.startPlayClip = Clip("tape_start");
        RobotFaceManager face = robot.AddComponent<RobotFaceManager>();
        face.faces = new GameObject[5];
        for (int i = 0; i < face.faces.Length; i++)
            face.faces[i] = Make("Face_" + (RobotFaceManager.Expression)i, robot.transform);
        BuildConsole();
        Add<EventSystem>("EventSystem").gameObject.AddComponent<ForceOneEventSystem>();
    }

    static void BuildLevel(bool intro, string nextScene)
    {
        GameManager manager = Add<GameManager>("GameManager");
        manager.sandboxIntroCutscene = intro;
        manager.spawnPlayerAutomatically = !intro;
        manager.onCompleteScene = nextScene;
        manager.defaultCollisionSound = Clip("thud", 0.3f);
        manager.spawnPlayerClip = Clip("spawn");
        Make("PlayerStart", null, "PlayerStart").transform.position = new Vector3(0, 1, -4);
        Make("BotStart", null, "BotStart").transform.position = new Vector3(1, 1.5f, -3);
        Make("Template", null, "Template");
        Light sun = Add<Light>("Directional Light");
        sun.transform.rotation = Quaternion.Euler(50, -30, 0);
    }
}
