/*
 * Builds one note button per NoteData row id in notes by cloning a template button. Selecting a
 * note shows its row text and colours the selected button. OnButtonSelectOther shows a separate
 * object instead, which is hidden again when the next note or other object is chosen.
 */
using UnityEngine;
using UnityEngine.UI;
using Google2u;

public class ComputerInterface : MonoBehaviour 
{

    public NoteData.rowIds[] notes;
    public Button interfaceButton;
    public Text contentText;

    public Color _noteSelectedColor = Color.green;
    public Color _noteNotSelectedColor = Color.red;

    Button[] _noteButtons;
    int _selectedButtonIndex;

    GameObject lastOtherObj;

	void Start () 
    {
        PopulateData();
	}

    void Update()
    {

    }

    public void OnButtonSelect(int buttonIndex)
    {
		_selectedButtonIndex = buttonIndex;
        NoteDataRow row = NoteData.Instance.GetRow(notes[_selectedButtonIndex]);
        contentText.text = row._Text;
        SetSelectedButtonColor(_selectedButtonIndex);
        if(lastOtherObj)
            lastOtherObj.SetActive(false);
    }

    public void OnButtonSelectOther(GameObject objToEnable)
    {
        if(lastOtherObj)
            lastOtherObj.SetActive(false);
        lastOtherObj = objToEnable;
        contentText.text = string.Empty;
        // -100 matches no index, so every note button becomes unselected and interactable.
        SetSelectedButtonColor(-100);
        objToEnable.SetActive(true);
    }


    void SetSelectedButtonColor(int buttonIndex)
    {
        for(int i = 0; i < _noteButtons.Length; ++i)
        {
            ColorBlock theColors = _noteButtons[i].colors;
            // The selected button is made non-interactable, so it cannot be clicked again while
            // shown.
            if(i == buttonIndex)
            {
                theColors.normalColor = _noteSelectedColor;
                _noteButtons[i].interactable = false;
            }
            else
            {
                _noteButtons[i].interactable = true;
                theColors.normalColor = _noteNotSelectedColor;
            }
            _noteButtons[i].colors = theColors;
        }
    }

    void PopulateData()
    {
        _noteButtons = new Button[notes.Length];
		
        for(int i = 0; i < notes.Length; ++i)
        {
            GameObject createdButton = Instantiate(interfaceButton.gameObject);
            // Clones share the template's parent, and scale and rotation are reset after
            // reparenting.
            createdButton.transform.SetParent(interfaceButton.transform.parent);

            NoteDataRow row = NoteData.Instance.GetRow(notes[i]);
            createdButton.GetComponentInChildren<Text>().text = row._Name;

            createdButton.transform.localScale = Vector3.one;
            createdButton.transform.localRotation = Quaternion.identity;

            _noteButtons[i] = createdButton.GetComponent<Button>();
            // Copying i gives each listener its own index; capturing the loop variable would give
            // every button the final value.
            int capturedIndex = i;
            _noteButtons[i].onClick.AddListener(() => { OnButtonSelect(capturedIndex); });
        }
        interfaceButton.gameObject.SetActive(false);
        // Hides the template and selects the first note, so notes must hold at least one entry.
        OnButtonSelect(0);

    }

}
