/*
 * Exercises robot and camera behaviour in developer_sandbox: MusicPlayer pitch ramps, the
 * WeaponManager equip and fire cycle, a Car on a two-node spline, CutsceneShot camera easing, and
 * the robot's hover and follow motion. Where debug drawing matters, a test turns on
 * Globals.debugMode. It then compares Debug.drawnLineCount before and after a step.
 */
using SuperSplines;
using UnityEngine;
using Xunit;

public class RobotTests : GameTest
{
    [Fact]
    public void RobotMusicStartsWarpsAndWindsDown()
    {
        Load("developer_sandbox");
        MusicPlayer music = Object.FindObjectOfType<MusicPlayer>();
        // Play starts the source with its start clip and ramps the pitch from below 0.5 up to 1
        // within 2 s; playing again restarts the ramp.
        music.Play();
        Assert.True(music.source.isPlaying);
        Assert.NotNull(Playing(music.startPlayClip));
        Step();
        Assert.InRange(music.source.pitch, 0.01f, 0.5f);
        Run(2);
        Near(1, music.source.pitch);
        music.Play();
        Step();
        Assert.True(music.source.pitch < 0.5f);
        // Stop winds the pitch down to 0 but leaves the source playing, and only ForceStop halts
        // it.
        music.Stop();
        Run(2);
        Near(0, music.source.pitch);
        Assert.True(music.source.isPlaying);
        music.ForceStop();
        Assert.False(music.source.isPlaying);
    }

    [Fact]
    public void WeaponEquipsAndShootsInPlayerControl()
    {
        Load("developer_sandbox");
        RM.robot.gameObject.SetActive(false);
        WeaponManager weapon = RM.weaponManager;
        // Equip plays its clip and brings the weapon to equippedTransform within 2 s.
        weapon.SetEquip(true);
        Assert.NotNull(Playing(weapon.equipClip));
        Run(2);
        Near(weapon.equippedTransform.position, weapon.currentWeapon.position);
        Globals.debugMode = true;
        int lines = Debug.drawnLineCount;
        // In debug mode a shot moves the weapon to fireTransform and tints the fade red at 0.4
        // alpha. It also writes a missing bulletCapacity type to the console, and on the next step
        // more than 40 lines are drawn.
        Input.PressButton("Fire1");
        Step();
        Near(weapon.fireTransform.position, weapon.currentWeapon.position, 0.05f);
        Assert.Equal(new Color(1, 0, 0, 0.4f), CameraFade.instance.fadeColor);
        Assert.EndsWith("bulletCapacity type not found!</color>", RM.consoleController.consoleText.text);
        Step();
        Assert.True(Debug.drawnLineCount > lines + 40);
        // After 3.1 s no more lines are drawn, and a second shot leaves the console text on a
        // single line.
        Run(3.1f);
        lines = Debug.drawnLineCount;
        Step();
        Assert.Equal(lines, Debug.drawnLineCount);
        Input.PressButton("Fire1");
        Step();
        Assert.DoesNotContain("\n", RM.consoleController.consoleText.text);
        weapon.SetEquip(false);
        Assert.False(weapon.currentWeapon.gameObject.activeSelf);
    }

    [Fact]
    public void CarDrivesTheSplineAndSkipsTheCutscene()
    {
        Load("developer_sandbox");
        // The car is built inactive so every reference is set before it starts driving. The road
        // runs from z 0 to z 100, with a linear acceleration curve and a 100 s song.
        Car car = Make<Car>("Ride", false);
        car.carSpline = Make<Spline>("Road");
        car.carSpline.nodes = new[] { Spot("A"), Spot("B") };
        car.carSpline.nodes[1].position = new Vector3(0, 0, 100);
        car.car = Spot("Car");
        car.cam = Make<Camera>("CarCam");
        car.accelCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
        car.song = car.gameObject.AddComponent<AudioSource>();
        car.song.clip = Clip("song", 100);
        car.cutscene = Make<CutsceneShot>("Shot");
        car.cutscene.startCam = car.cutscene.endCam = car.cam;
        int skipped = 0;
        car.cutscene.onComplete.AddListener(() => skipped++);
        car.gameObject.SetActive(true);
        Run(2);
        // After 2 s the car is 15 to 25 along the road and faces +z; by 4.5 s it is past the
        // midpoint.
        Assert.InRange(car.car.position.z, 15, 25);
        Assert.True(car.car.forward.z > 0.99f);
        Run(2.5f);
        Assert.True(car.car.position.z > 50, "progress wraps back to the end");
        // While the cutscene plays, the first Fire1 release does not skip it, but the second one
        // completes it.
        car.cutscene.Play();
        Input.ReleaseButton("Fire1");
        Step();
        Assert.Equal(0, skipped);
        Input.ReleaseButton("Fire1");
        Step();
        Assert.Equal(1, skipped);
        // Stopping the drive pauses the song. Resuming carries on from where it stopped, past 0.9
        // s, rather than from the start.
        car.SetDriving(false);
        car.SetDriving(true);
        Run(1);
        car.SetDriving(false);
        Assert.False(car.song.isPlaying);
        car.SetDriving(true);
        Assert.True(car.song.isPlaying && car.song.time > 0.9f);
    }

    [Fact]
    public void CutsceneShotEasesTheCameraBetweenShots()
    {
        Load("developer_sandbox");
        // The shot stays inactive until startOnSceneStart and the cameras are set, so it starts on
        // activation.
        CutsceneShot shot = Make<CutsceneShot>("Shot", false);
        shot.startCam = Make<Camera>("Start");
        shot.endCam = Make<Camera>("End");
        shot.endCam.transform.position = new Vector3(10, 0, 0);
        shot.endCam.fieldOfView = 30;
        shot.shotTime = 1;
        int started = 0, completed = 0;
        shot.onStart.AddListener(() => started++);
        shot.onComplete.AddListener(() => completed++);
        shot.startOnSceneStart = true;
        shot.gameObject.SetActive(true);
        Step();
        // During the shot, control is in the Cutscene state and both source cameras are disabled;
        // RM.cutsceneCam is the camera that moves.
        Assert.Equal(ControlManager.State.Cutscene, RM.control.GetState());
        Assert.False(shot.startCam.enabled || shot.endCam.enabled);
        // With a shotTime of 1, the camera is about halfway along x at 0.5 s (5 of 10). By 1.1 s
        // it sits on the end camera with a 30° field of view, and start and complete have each
        // fired once.
        Run(0.5f);
        Near(5, RM.cutsceneCam.transform.position.x, 0.2f);
        Run(0.6f);
        Near(new Vector3(10, 0, 0), RM.cutsceneCam.transform.position);
        Near(30, RM.cutsceneCam.fieldOfView);
        Assert.Equal(1, started);
        Assert.Equal(1, completed);
    }

    [Fact]
    public void RobotHoversOverTheFloorFollowsThePlayerAndStaysUpright()
    {
        Load("developer_sandbox");
        Transform robot = RM.robot.transform, player = GameObject.FindGameObjectWithTag("Player").transform;
        // Tilted 40°, the robot rights itself to within 20° of vertical in 1 s.
        robot.rotation = Quaternion.Euler(40, 0, 0);
        Run(1);
        Assert.True(Vector3.Dot(robot.up, Vector3.up) > Mathf.Cos(20 * Mathf.Deg2Rad));
        float low = 9, high = 0, closest = 9;
        // Over 240 steps the robot bobs between roughly 2.1 and 2.65 high and passes within 0.2 of
        // the player horizontally.
        for (int i = 0; i < 240; i++)
        {
            Step();
            low = System.Math.Min(low, robot.position.y);
            high = System.Math.Max(high, robot.position.y);
            closest = System.Math.Min(closest, Vector3.Scale(robot.position - player.position, new Vector3(1, 0, 1)).magnitude);
        }
        Assert.InRange(low, 2.1f, 2.25f);
        Assert.InRange(high, 2.5f, 2.65f);
        Assert.True(closest < 0.2f, "pulled across to the player");

        Globals.debugMode = true;
        // With the player at y -5 in debug mode, the ground line is drawn and the robot sinks to
        // about 1.4; at y 150, a step draws no line.
        player.position = new Vector3(0, -5, 0);
        int lines = Debug.drawnLineCount;
        Run(3);
        Assert.True(Debug.drawnLineCount > lines, "the ground line is drawn");
        Near(1.4f, robot.position.y, 0.3f);
        robot.position = Vector3.up * 150;
        lines = Debug.drawnLineCount;
        Step();
        Assert.Equal(lines, Debug.drawnLineCount);
    }
}
