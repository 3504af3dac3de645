/*
 * Switches between control states by toggling these: movement, mouse look, cursor locking, head
 * bob, camera zoom, the HUD canvas, the player and cutscene cameras, and the mission bars.
 * SetState is the single entry point. It applies the new state's settings, remembers the previous
 * state for ReturnToLastState, and refuses to re-enter the current state. Start stores this
 * instance in RM.control and turns the cutscene camera off.
 */
using Fungus;
using UnityEngine;

public class ControlManager : MonoBehaviour
{

    public enum State
    {
        PlayerControl,
        Reading,
        Interface,
        PauseMenu,
        Cutscene,
        Console
    }

    public FirstPersonDrifter drifter;
    public CharacterController characterController;
    public MouseLook[] mouseLook;
    public LockMouse lockMouse;
    public HeadBob headBob;
    public CanvasGroup playerControlCanvas;
    public CameraZoom camZoom;
    
    public CanvasGroup dialogCanvasGroup;
    public Flowchart flowchart;

    public ReadingUIManager readingManager;

    public State currentState;
    State lastState;

    // Use this for initialization
    void Start()
    {
        RM.control = this;
        SetCutCameraEnabled(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Returns at once when drifter is missing, so none of the other player components or the
    /// canvas are touched in that case.
    /// </summary>
    void SetCharacterControl(bool canControl)
    {
        if (drifter != null)
        {
            drifter.enabled = canControl;
        }
        else
        {
            return;
        }
        drifter.shadowProjector.SetActive(canControl);

        for (int i = 0; i < mouseLook.Length; i++)
        {
            mouseLook[i].enabled = canControl;
        }
        lockMouse.LockCursor(canControl);
        lockMouse.enabled = canControl;
        headBob.enabled = canControl;

        // The control canvas is fully shown with control and fully transparent without it.
        float alpha = 1;
        if (!canControl)
        {
            alpha = 0;
        }
        playerControlCanvas.alpha = alpha;

        camZoom.enabled = canControl;
    }

    void SetDialogControl(bool canDialog)
    {
    }

    void SetCameraEnabled(bool enabled)
    {
        if (RM.playerCam != null)
            RM.playerCam.enabled = enabled;
    }

    void SetCutCameraEnabled(bool enabled)
    {
        if (RM.cutsceneCam != null)
            RM.cutsceneCam.enabled = enabled;
    }

    public bool SetState(State newState)
    {
        if (newState != currentState)
        {
            if (newState == State.PlayerControl)
            {
                RM.gameMissionUI.SetBars(false);
                SetCharacterControl(true);
                SetDialogControl(true);
                SetCameraEnabled(true);
                SetCutCameraEnabled(false);

            }
            else if (newState == State.Reading)
            {
                // Reading leaves the player camera as it was, unlike Interface and Cutscene, which
                // turn it off.
                RM.gameMissionUI.SetBars(false);
                SetCharacterControl(false);
                SetDialogControl(false);
            }
            else if (newState == State.Interface)
            {
                RM.gameMissionUI.SetBars(false);
                SetCharacterControl(false);
                SetDialogControl(false);
                SetCameraEnabled(false);
            }
            else if (newState == State.PauseMenu)
            {
                // Pausing while reading does not enter PauseMenu. Instead it closes the reading
                // UI, restores player control, records PlayerControl directly and returns false.
                if (currentState == State.Reading)
                {
                    RM.readingUI.OnPressedDone();
                    RM.gameMissionUI.SetBars(false);
                    SetCharacterControl(true);
                    SetDialogControl(true);
                    SetCameraEnabled(true);
                    SetCutCameraEnabled(false);

                    lastState = currentState;
                    currentState = State.PlayerControl;

                    Cursor.lockState = CursorLockMode.Locked;
                    return false;
                }
                SetCharacterControl(false);
                SetDialogControl(false);
            }
            else if (newState == State.Cutscene)
            {
                RM.gameMissionUI.SetBars(true);
                SetCharacterControl(false);
                SetDialogControl(false);
                SetCameraEnabled(false);
                SetCutCameraEnabled(true);
            }
			else if (newState == State.Console)
            {
                // Console changes neither the cameras nor the mission bars.
                SetCharacterControl(false);
                SetDialogControl(false);
            }
            lastState = currentState;
            currentState = newState;
            return true;
        }
        else
        {
            // Re-entering the current state changes nothing and returns false. This also happens
            // through ReturnToLastState when lastState equals the current state.
            Debug.LogWarning("tried to set control state to something we already were");
            return false;
        }
    }

    public State GetState()
    {
        return currentState;
    }

    public void ReturnToLastState()
    {
        // lastState starts as the enum's first value, PlayerControl, until SetState records
        // another.
        SetState(lastState);   
    }

    public bool CompareState(State cState)
    {
        return cState == currentState;
    }

}
