/*
 * Switches the player into and out of a dedicated interface view. Entering enables the interface
 * camera and holder, fades, plays a sound, and makes the UI group visible and interactable. It
 * also selects the group's first button and puts the control manager into Interface state. Exiting
 * reverses this and returns control to PlayerControl. Each transition runs only from the opposite
 * state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class PlayerInterface : MonoBehaviour
{
    public Camera cam;
    private bool _isActive = false;
    public GameObject interfaceHolder;
    public CanvasGroup interfaceUIGroup;
    public AudioClip enterClip;
    public AudioClip exitClip;
    private Vector3 _interfaceStartScale;

    public UnityEvent OnEnterEvent;
    public UnityEvent OnExitEvent;

    public bool pressAnyKeyToExit = false;
    public float yStretchTime = 0.75f;

    void Start()
    {
        _interfaceStartScale = interfaceHolder.transform.localScale;
        // Forces the closed state at start, which also plays exitClip and a fade.
        SetUI(false);
    }

    void Update()
    {
        if (pressAnyKeyToExit)
        {
            if(RM.control == null)
            {
                return;
            }
            if(RM.control.CompareState(ControlManager.State.PauseMenu))
            {
                return;
            }

            // With pressAnyKeyToExit, any key except Escape closes the view, but not while the
            // pause menu is up or before RM.control exists.
            if (!Input.GetKeyDown(KeyCode.Escape) && Input.anyKeyDown)
                OnTryExitInterface();
        }
    }

    void SetUI(bool active)
    {
        cam.enabled = active;
        cam.gameObject.SetActive(active);

        if (active)
        {
            CameraFade.StartAlphaFade(Color.black, true, 3f);
            AudioClipUtil.PlayClip(enterClip, 1f);
            if (interfaceUIGroup != null)
            {
                interfaceUIGroup.alpha = 1;
                // The first Button found becomes selected, giving keyboard or gamepad navigation a
                // starting point.
                Button butn = interfaceUIGroup.GetComponentInChildren<Button>();
                if (butn != null)
                    butn.Select();
            }
        }
        else
        {
            AudioClipUtil.PlayClip(exitClip, 1f);
            CameraFade.StartAlphaFade(Color.black, true, 1f);
            if (interfaceUIGroup != null)
            {
                interfaceUIGroup.alpha = 0;
            }
        }

        interfaceHolder.SetActive(active);

        if(interfaceUIGroup != null)
        {    
            interfaceUIGroup.interactable = active;
        }

        _isActive = active;
    }

    public void OnPlayerInteract()
    {
        if(!_isActive)
        {
            SetUI(true);
            RM.control.SetState(ControlManager.State.Interface);
            if(OnEnterEvent != null)
                OnEnterEvent.Invoke();
        }
    }

    public void OnTryExitInterface()
    {
        if(_isActive)
        {
            SetUI(false);
            RM.control.SetState(ControlManager.State.PlayerControl);
            if(OnExitEvent != null)
                OnExitEvent.Invoke();
        }
    }
}
