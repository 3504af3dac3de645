using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a note's name and text while the control manager is in Reading.
/// </summary>
public class ReadingUIManager : MonoBehaviour
{
    public GameObject readingHolder;
    public Text noteNameText;
    public Text noteText;

    void Start()
    {
        RM.readingUI = this;
        readingHolder.SetActive(false);
    }

    void Update()
    {
        // Done only hides the note, and control comes back here on the next frame. Pausing while
        // reading closes the note through ControlManager, which sets the state itself.
        if (!readingHolder.activeSelf && RM.control != null && RM.control.CompareState(ControlManager.State.Reading))
            RM.control.SetState(ControlManager.State.PlayerControl);
    }

    public void SetCurrentNote(Note note)
    {
        noteNameText.text = note.noteName;
        noteText.text = note.noteText;
        readingHolder.SetActive(true);
        RM.control.SetState(ControlManager.State.Reading);
    }

    public void OnPressedDone()
    {
        readingHolder.SetActive(false);
    }
}
