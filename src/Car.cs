/*
 * Moves a car along a spline each frame while driving, easing its speed in along a curve, and lets
 * the player stop a running cutscene by releasing Fire1. SetDriving resets acceleration and the
 * click latch, and starts or pauses the song.
 */
using UnityEngine;
using SuperSplines;

public class Car : MonoBehaviour
{
    public Spline carSpline;
    public Transform car;
    public Camera cam;

    Vector3 camOffset;
    Vector3 camRotOffset;

    public bool isDriving = true;

    public float rotPrediction = 0.05f;
    public float pathSpeed = 0.1f;

    public AnimationCurve accelCurve;

    float pathProgress = 0.361010f;
    float accel;
    public float timeToFullAccel = 2;

    public CutsceneShot cutscene;
    bool liftedClick;

    public AudioSource song;

    void Start()
    {
        camOffset = cam.transform.position - car.position;
        camRotOffset = cam.transform.eulerAngles - car.eulerAngles;
    }

    void Update()
    {
        if (isDriving)
        {
            UpdateCar();

            // The first Fire1 release after driving starts only sets the latch, so a click begun
            // earlier cannot stop the cutscene. Later releases stop it while the state is
            // Cutscene.
            if (!liftedClick)
            {
                if (Input.GetButtonUp("Fire1"))
                    liftedClick = true;
            }
            else
            {
                if (RM.control.GetState() == ControlManager.State.Cutscene && Input.GetButtonUp("Fire1"))
                {
                    cutscene.Stop();
                }
            }
        }
    }

    void UpdateCar()
    {
        // accel rises by timeToFullAccel per second, clamped to 0–1. With the default 2 it reaches
        // 1 after half a second.
        accel += timeToFullAccel * Time.deltaTime;
        accel = Mathf.Clamp01(accel);
        // Progress runs backwards along the spline and wraps from below 0 to 1, looping the path.
        pathProgress -= accelCurve.Evaluate(accel) * pathSpeed * Time.deltaTime;
        if (pathProgress < 0)
        {
            pathProgress = 1;
        }
        pathProgress = Mathf.Clamp01(pathProgress);

        car.position = Vector3.Lerp(car.position, carSpline.GetPositionOnSpline(pathProgress), 10 * Time.deltaTime);
        // Rotation is sampled rotPrediction behind progress, wrapped by Repeat; progress 0.02 with
        // 0.05 samples at 0.97.
        car.rotation = carSpline.GetOrientationOnSpline(Mathf.Repeat(pathProgress - rotPrediction, 1));
    }

    public void SetDriving(bool driving)
    {
        if (isDriving != driving)
        {
            liftedClick = false;
            isDriving = driving;
            accel = 0;
            if (driving)
            {
                RM.gameManager.ForceStopRobotMusic();
                song.Play();
            }
            else
            {
                song.Pause();
            }
        }
    }


}
