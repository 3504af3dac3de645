using UnityEngine;
using Wenzil.Console;

/// <summary>
/// The registry every script reads. Each owner sets its own field when it starts; the two cameras
/// belong to no script and come from the engine scene, where this component holds them.
/// </summary>
public class RM : MonoBehaviour
{
    public static GameManager gameManager;
    public static ControlManager control;
    public static GameMissionUI gameMissionUI;
    public static WeaponManager weaponManager;
    public static ParticleSystem impactParticles;
    public static HardcorePartyManager hardcoreParty;
    public static TapeWall tapeWall;
    public static Robot robot;
    public static ReadingUIManager readingUI;
    public static RobotFaceManager faceManager;
    public static TapeRack rack;
    public static ConsoleController consoleController;
    public static Camera playerCam;
    public static Camera cutsceneCam;

    public Camera playerCamera;
    public Camera cutsceneCamera;

    void Awake()
    {
        // Set before any Start, since ControlManager turns the cutscene camera off in its own.
        playerCam = playerCamera;
        cutsceneCam = cutsceneCamera;
    }
}
