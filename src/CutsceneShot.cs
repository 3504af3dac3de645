using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Drives the cutscene camera from startCam's settings to endCam's over shotTime seconds. The two
/// source cameras are disabled so only the cutscene camera renders.
/// </summary>
public class CutsceneShot : MonoBehaviour {

    /// <summary>
    /// The cam that we start at
    /// </summary>
    public Camera startCam;
    public Camera endCam;

    /// <summary>
    /// The cam we want the render to actually use
    /// </summary>
    Camera mainCam;

    /// <summary>
    /// The type of easing to use 
    /// </summary>
    public TorvaBexEasing.EaseType easeType;

    /// <summary>
    /// how long the shot should last 
    /// </summary>
    public float shotTime = 10.0f;

    /// <summary>
    /// shotTimer
    /// </summary>
    float shotTimer = 100.0f;

    /// <summary>
    /// The shot's progress between 1 - 0 (1 = complete)
    /// </summary>
    float shotProgress = 1;

    bool _isPlaying;

    public bool startOnSceneStart;
    public UnityEvent onStart;
    public UnityEvent onComplete;

    void Start()
    {
        // Play runs before mainCam is assigned below, but Update only uses mainCam from the next
        // frame, so the order holds.
        if (startOnSceneStart)
            Play();

        startCam.enabled = false;
        endCam.enabled = false;
        mainCam = RM.cutsceneCam;
    }
    void Update()
    {
        //Check if the shot is still going
        if(_isPlaying)
        {
            //change the shot timer
            shotTimer -= 1*Time.deltaTime;
            //normalize the timer to get the progress
            shotProgress = 1.0f-(shotTimer/shotTime);
            //use the progress to lerpshot
            Utils.CopyCameraLerp(ref mainCam, startCam, endCam, shotProgress, easeType);
            //check if the shot is over
            if (shotTimer <= 0)
                Stop();
        }
    }
    /// <summary>
    /// Stops the shot
    /// </summary>
    public void Stop()
    {
        _isPlaying = false;
        if (onComplete != null)
            onComplete.Invoke();
        // Clears any orthographic setting that endCam may have copied onto the shared cutscene
        // camera.
        mainCam.orthographic = false;
    }
    /// <summary>
    /// Play starts the shot and uses the camera parameters to change the cutscene cam
    /// </summary>
    public void Play()
    {
        _isPlaying = true;
        shotTimer = shotTime;

        // Switches state only when it differs, so SetState is not run again during a cutscene.
        if(RM.control != null && RM.control.currentState != ControlManager.State.Cutscene)
            RM.control.SetState(ControlManager.State.Cutscene);
        
        if(RM.cutsceneCam != null)
            RM.cutsceneCam.gameObject.SetActive(true);
        
        if (onStart != null)
            onStart.Invoke();

    }
}
