/*
 * Drives the title, loading and level-start scenes end to end. Each test loads a scene, works its
 * components and the simulated input, then moves time on with Step or Run. It then checks scene
 * state, audio, the log and the Loaded scene list. Globals and PlayerPrefs are shared static
 * state, so a test sets what it depends on, such as Globals.sceneToLoad, before loading.
 */
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using Xunit;

public class LevelTests : GameTest
{
    [Fact]
    public void TitleScreenListsResolutionsAndAppliesSettings()
    {
        Load("Loader");
        Loader loader = Object.FindObjectOfType<Loader>();
        Button[] buttons = loader.resolutionPanel.Cast<Transform>().Select(t => t.GetComponent<Button>()).ToArray();
        // There is one button per entry in Screen.resolutions, labelled "width x height" in the
        // same order, and the next assertion shows they are the only buttons in the scene.
        Assert.Equal(Screen.resolutions.Select(r => r.width + " x " + r.height), buttons.Select(b => b.GetComponentInChildren<Text>().text));
        Assert.Equal(buttons, Object.FindObjectsOfType<Button>());
        // The resolution list starts hidden, and OnToggleVideoSettings shows it.
        Assert.False(loader.resoHolder.activeSelf);
        loader.OnToggleVideoSettings();
        Assert.True(loader.resoHolder.activeSelf);

        // Toggling fullscreen takes a frame to apply and leaves the screen windowed at 1920 wide;
        // pressing the first resolution button then sets a width of 1280.
        loader.OnChangedFullscreen();
        Step();
        Assert.False(Screen.fullScreen);
        Assert.Equal(1920, Screen.width);
        loader.OnResoButtonPress(buttons[0]);
        Step();
        Assert.Equal(1280, Screen.width);
    }

    [Fact]
    public void TitleScreenFollowsTheMouseAndKeys()
    {
        Load("Loader");
        Loader loader = Object.FindObjectOfType<Loader>();
        // The vignette starts near full intensity and has faded to almost nothing a few seconds
        // later.
        Near(1, loader.vignette.intensity, 0.1f);
        // With the mouse at the right edge, vertically centred, the music pitch must rise above
        // 1.01 but stay within 0.9 to 1.1 on every one of the 30 frames.
        Input.mousePosition = new Vector3(Screen.width, Screen.height * 0.5f, 0);
        float highestPitch = 0;
        for (int i = 0; i < 30; i++)
        {
            Step();
            highestPitch = Mathf.Max(highestPitch, loader.menuMusic.pitch);
            Assert.InRange(loader.menuMusic.pitch, 0.9f, 1.1f);
        }
        Assert.True(highestPitch > 1.01f);
        Run(3);
        Near(50, loader.GetComponentInChildren<Vortex>().angle, 1f);
        Assert.True(loader.vignette.intensity < 0.01f);
        Assert.True(loader.transform.eulerAngles.y > 180, "the yaw turns against the mouse");

        bool quit = false;
        System.Action onQuit = () => quit = true;
        // Application.quitting is a static event, so the handler is removed before the last assert
        // to keep it from firing in later tests.
        Application.quitting += onQuit;
        PlayerPrefs.SetInt("volume", 3);
        // Holding Shift and releasing the right bracket clears the volume preference without
        // quitting; a later Escape release quits.
        Input.PressKey(KeyCode.LeftShift);
        Input.ReleaseKey(KeyCode.RightBracket);
        Step();
        Assert.False(PlayerPrefs.HasKey("volume"));
        Assert.False(quit);
        Input.ReleaseKey(KeyCode.Escape);
        Step();
        Application.quitting -= onQuit;
        Assert.True(quit);
    }

    [Fact]
    public void LoginLoadsTheLevelThroughTheLoadingScreenOnce()
    {
        Load("Loader");
        Loader loader = Object.FindObjectOfType<Loader>();
        // A second login press must not start a second load: the Loaded list shows each scene
        // once, from LoadingScreen through capsule_cutscene to EngineClean.
        loader.OnPressLogin();
        loader.OnPressLogin();
        Step(6);
        Assert.Equal("capsule_cutscene", Globals.sceneToLoad);
        Assert.True(Globals.hasPlayed);
        Assert.Equal(new[] { "Loader", "LoadingScreen", "capsule_cutscene", "EngineClean" }, Loaded);
    }

    [Fact]
    public void LoadingScreenLoadsTheSceneInGlobals()
    {
        // LoadingScreen reads its target from the static Globals.sceneToLoad, so that value is set
        // before loading.
        Globals.sceneToLoad = "developer_sandbox";
        Load("LoadingScreen");
        Assert.Equal("developer_sandbox", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelStartPlacesPlayerAndFreesTheRobotWithoutIntro()
    {
        // Without the intro the robot is neither frozen nor kinematic, and the player stands on
        // the PlayerStart. Template-tagged objects are gone, the fade is black and clearing, and
        // control goes straight to the player.
        Load("developer_sandbox");
        Assert.NotNull(RM.gameManager);
        Assert.False(RM.robot.startFrozenInPlace);
        Assert.False(RM.robot.GetComponent<Rigidbody>().isKinematic);
        Near(GameObject.FindGameObjectWithTag("PlayerStart").transform.position, GameObject.FindGameObjectWithTag("Player").transform.position);
        Assert.Null(GameObject.FindGameObjectWithTag("Template"));
        Assert.True(CameraFade.instance.alpha < 1 && CameraFade.instance.fadeColor == Color.black);
        Assert.Equal(ControlManager.State.PlayerControl, RM.control.GetState());
        Assert.False(RM.gameMissionUI.bars.activeSelf || RM.gameMissionUI.tutorial.gameObject.activeSelf);
        Assert.Contains("Game Started", Log.ToString());

        // A second GameManager loses its component within two steps, leaving only one.
        GameManager second = Make<GameManager>("Second");
        Step(2);
        Assert.Null(second.GetComponent<GameManager>());
    }

    [Fact]
    public void IntroShotEndsInPlayerControlWithTheRobotFree()
    {
        Load("capsule_cutscene");
        // The intro shot holds the Cutscene state at 1 s and hands over to PlayerControl by 2.5 s,
        // freeing the robot.
        Run(1);
        Assert.Equal(ControlManager.State.Cutscene, RM.control.GetState());
        Run(1.5f);
        Assert.Equal(ControlManager.State.PlayerControl, RM.control.GetState());
        Assert.False(RM.robot.startFrozenInPlace || RM.robot.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void EngineSandboxWarnsAboutMissingStarts()
    {
        Load("EngineClean");
        // The object is created inactive so that isEngineSandbox is set before activation runs its
        // startup code.
        GameManager manager = Make<GameManager>("GameManager", false);
        manager.isEngineSandbox = true;
        manager.gameObject.SetActive(true);
        Step(2);
        // EngineClean is not loaded again after the first load, and the missing starts are logged
        // but the game still starts.
        Assert.DoesNotContain("EngineClean", Loaded.Skip(1));
        Assert.Contains("Couldn't find a Player Start!!", Log.ToString());
        Assert.Contains("Couldn't find a Bot Start!!", Log.ToString());
        Assert.Contains("Game Started", Log.ToString());
    }
}
