/*
 * Tests level-wide services: the game manager's event handlers, the control manager's state
 * machine, the debug time-scale key, level completion and loading, the chapter title fade and note
 * reading. Each test loads a scene so the global RM references are filled in, then calls handlers
 * directly and checks cameras, UI objects, cursor lock, audio and the current control state.
 * Several tests depend on RM.control keeping a previous state alongside the current one.
 */
using Google2u;
using UnityEngine;
using Xunit;

public class ControlTests : GameTest
{
    [Fact]
    public void LevelEventsReachTheirTargets()
    {
        // The cutscene scene starts outside player control, so spawning the player is what
        // switches to PlayerControl.
        Load("capsule_cutscene");
        GameManager manager = RM.gameManager;
        Transform player = GameObject.FindGameObjectWithTag("Player").transform;
        manager.SpawnPlayer();
        Assert.Equal(ControlManager.State.PlayerControl, RM.control.GetState());
        Assert.NotNull(Playing(manager.spawnPlayerClip));
        Transform spot = Spot("Spot");
        spot.position = new Vector3(5, 0, 5);
        manager.TeleportPlayer(spot);
        Near(spot.position, player.position);

        int pulled = 0;
        manager.onPullOutRobot.AddListener(() => pulled++);
        // Pulling out the robot twice fires the event only once.
        manager.OnPullOutRobot();
        manager.OnPullOutRobot();
        Assert.Equal(1, pulled);

        GameObject tutorial = RM.gameMissionUI.tutorial.gameObject;
        Assert.False(tutorial.activeSelf || RM.gameMissionUI.bars.activeSelf);
        manager.ShowTutorial(true);
        manager.ShowBars(true);
        Assert.True(tutorial.activeSelf && RM.gameMissionUI.bars.activeSelf);
        manager.ShowTutorial(false);
        Assert.False(tutorial.activeSelf);
        manager.PlayChapterTitle("Chapter One");
        Assert.Equal("Chapter One", RM.gameMissionUI.chapterTitleText.text);
        manager.ForceEquipWeapon();
        Assert.True(RM.weaponManager.currentWeapon.gameObject.activeSelf);
        // The URL is not opened; the call is checked through the text written to standard output,
        // which GameTest captures in Log.
        manager.OpenURL("http://localhost/");
        Assert.Contains("OpenURL: http://localhost/", Log.ToString());
        AudioClip bang = Clip("bang");
        manager.ForcePlaySound(bang);
        Assert.NotNull(Playing(bang));
        Texture2D lut = new Texture2D();
        manager.SetCutsceneColorCorrection(lut);
        Assert.Same(lut, RM.cutsceneCam.GetComponent<AmplifyColorEffect>().LutTexture);
        MusicPlayer music = Object.FindObjectOfType<MusicPlayer>();
        manager.ForceStopRobotMusic();
        // Stopping the robot music is seen as the music player's tape spring target dropping to 0.
        Assert.Equal(0, music.tapeSpring.TargetValue);

        GameObject door = Spot("Door").gameObject;
        manager.hideOnError = new[] { door };
        // The no-swap variant reports the error but leaves hideOnError objects active; the other
        // variant hides them.
        manager.ForceConsoleErrorNoObjectSwap("first error");
        Assert.True(door.activeSelf);
        manager.ForceConsoleError("second error");
        Assert.False(door.activeSelf);
        Assert.True(RM.consoleController.consoleHolder.activeSelf);
        // Both errors end up in the console text in order, and the console is left open in the
        // Console state.
        Assert.EndsWith("first error\nsecond error", RM.consoleController.consoleText.text);
        Assert.Equal(ControlManager.State.Console, RM.control.GetState());
    }

    [Fact]
    public void HoldingZRunsTimeFasterInDebugModeOnly()
    {
        Load("developer_sandbox");
        // Holding Z has no effect until debug mode is on, then sets time scale to 3.5.
        Input.PressKey(KeyCode.Z);
        Step();
        Assert.Equal(1f, Time.timeScale);
        Globals.debugMode = true;
        Step();
        Assert.Equal(3.5f, Time.timeScale);
        RM.control.SetState(ControlManager.State.PauseMenu);
        // In the pause menu the key no longer overrides time scale, so a 0 set there stays 0.
        Time.timeScale = 0;
        Step();
        Assert.Equal(0f, Time.timeScale);
        RM.control.SetState(ControlManager.State.PlayerControl);
        Input.ReleaseKey(KeyCode.Z);
        Step();
        // Releasing Z back in player control restores normal speed.
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LevelCompleteFadesOnceThenLoadsTheNextScene()
    {
        Load("developer_sandbox");
        RM.gameManager.OnGameComplete();
        Run(1);
        // A second completion call during the fade is ignored; one second in, the scene has not
        // changed.
        RM.gameManager.OnGameComplete();
        Assert.Equal("developer_sandbox", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        // After the fade and two more frames the loader scene is active, and the loading screen
        // has been loaded exactly once.
        Run(1.2f);
        Step(2);
        Assert.Equal("Loader", Globals.sceneToLoad);
        Assert.Equal("Loader", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Single(Loaded, "LoadingScreen");
    }

    [Fact]
    public void ControlStatesSwitchPlayerScriptsCamerasAndBars()
    {
        Load("capsule_cutscene");
        ControlManager control = RM.control;
        // In the cutscene scene the cutscene camera and letterbox bars are on, player movement,
        // mouse lock and zoom are off, and the robot starts frozen and kinematic at the BotStart
        // marker.
        Assert.True(RM.cutsceneCam.enabled && !RM.playerCam.enabled && RM.gameMissionUI.bars.activeSelf);
        Assert.False(control.drifter.enabled || control.lockMouse.enabled || control.camZoom.enabled);
        Assert.True(RM.robot.startFrozenInPlace && RM.robot.GetComponent<Rigidbody>().isKinematic);
        Near(GameObject.FindGameObjectWithTag("BotStart").transform.position, RM.robot.transform.position);

        // Switching to player control enables movement, head bob, the second mouse-look script and
        // the drifter's shadow projector, locks the cursor, shows the player canvas and swaps
        // cameras.
        Assert.True(control.SetState(ControlManager.State.PlayerControl));
        Assert.True(control.drifter.enabled && control.headBob.enabled && control.mouseLook[1].enabled && control.drifter.shadowProjector.activeSelf);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        Assert.Equal(1, control.playerControlCanvas.alpha);
        Assert.True(RM.playerCam.enabled && !RM.cutsceneCam.enabled && !RM.gameMissionUI.bars.activeSelf);

        // Interface unlocks the cursor and hides the player canvas; Console turns both cameras
        // off.
        control.SetState(ControlManager.State.Interface);
        Assert.False(control.drifter.enabled || RM.playerCam.enabled);
        Assert.Equal(CursorLockMode.None, Cursor.lockState);
        Assert.Equal(0, control.playerControlCanvas.alpha);

        control.SetState(ControlManager.State.Console);
        Assert.False(RM.playerCam.enabled || RM.cutsceneCam.enabled);
        control.SetState(ControlManager.State.Reading);
        Assert.False(control.drifter.enabled);
    }

    [Fact]
    public void StateRulesPauseWhileReadingSameStateAndReturn()
    {
        Load("developer_sandbox");
        ControlManager control = RM.control;
        // Setting the current state again returns false and logs a warning.
        Assert.False(control.SetState(ControlManager.State.PlayerControl));
        Assert.Contains("tried to set control state to something we already were", Log.ToString());

        control.SetState(ControlManager.State.Cutscene);
        control.SetState(ControlManager.State.PauseMenu);
        // ReturnToLastState swaps current and previous states, so two calls alternate between
        // Cutscene and PauseMenu.
        control.ReturnToLastState();
        Assert.Equal(ControlManager.State.Cutscene, control.GetState());
        control.ReturnToLastState();
        Assert.Equal(ControlManager.State.PauseMenu, control.GetState());

        control.SetState(ControlManager.State.PlayerControl);
        // A pause request after a note is opened returns false, leaves PlayerControl with the
        // reading panel hidden and movement and cursor lock active, and leaves Reading as the
        // previous state.
        RM.readingUI.SetCurrentNote(new Note { noteName = "n", noteText = "t" });
        Assert.False(control.SetState(ControlManager.State.PauseMenu));
        Assert.Equal(ControlManager.State.PlayerControl, control.GetState());
        Assert.False(RM.readingUI.readingHolder.activeSelf);
        Assert.True(control.drifter.enabled);
        Assert.Equal(CursorLockMode.Locked, Cursor.lockState);
        control.ReturnToLastState();
        Assert.Equal(ControlManager.State.Reading, control.GetState());
    }

    [Fact]
    public void ChapterTitleFadesInHoldsAndFadesOut()
    {
        Load("developer_sandbox");
        GameMissionUI ui = RM.gameMissionUI;
        Run(1);
        // Started one second in; the title begins at alpha 0 with its cue playing, is about half
        // visible after 0.5 s, fully visible after 1.5 s and faded out by 2.7 s.
        ui.PlayChapterTitle("Chapter Two", 1.5f);
        Assert.Equal(0, ui.chapterTitleGroup.alpha);
        Assert.NotNull(Playing(ui.chapterTitleCueClip));
        Run(0.5f);
        Near(0.5f, ui.chapterTitleGroup.alpha, 0.05f);
        Run(1);
        Assert.True(ui.chapterTitleGroup.alpha >= 1);
        Run(1.2f);
        Assert.True(ui.chapterTitleGroup.alpha <= 0);
    }

    [Fact]
    public void ReadingANoteShowsItsRowOrTheOverride()
    {
        Load("developer_sandbox");
        GucciPhysicsObject note = Make<GucciPhysicsObject>("Note");
        note.noteData = NoteData.rowIds.NOTE_02;
        // With no override, name and text come from the note's data row.
        note.OnRead();
        Assert.Equal("Note 02", RM.readingUI.noteNameText.text);
        Assert.Equal("Text of note 02.", RM.readingUI.noteText.text);
        Assert.True(RM.readingUI.readingHolder.activeSelf);
        Assert.Equal(ControlManager.State.Reading, RM.control.GetState());

        // Closing the note takes one frame to hide the panel and return to player control.
        RM.readingUI.OnPressedDone();
        Step();
        Assert.False(RM.readingUI.readingHolder.activeSelf);
        Assert.Equal(ControlManager.State.PlayerControl, RM.control.GetState());

        // With the override flag set, the inspector name is used and the text becomes a fixed
        // override string.
        note.editorNoteOverride = true;
        note._noteOverrideName = "Inspector name";
        note.OnRead();
        Assert.Equal("Inspector name", RM.readingUI.noteNameText.text);
        Assert.Equal("Note Override Text", RM.readingUI.noteText.text);
    }
}
