/*
 * Runs a memory-budget puzzle on a UI panel. Each button toggles a module of a given size, and a
 * module can be switched on only while the sum of active sizes stays within availableMemory.
 * SetupButtons wires each click to OnToggleSpecialButton with that button's index.
 * OnToggleSpecialButton plays a sound and either flips the state or flashes the memory text on
 * refusal. It then calls UpdateButtonStates to recolour the buttons and refresh the slider and
 * free-memory readout.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// One toggleable module: its button, tinted image, size label, size in MB and whether it is
/// currently on.
/// </summary>
[System.Serializable]
public class JamesSpecialButton
{
    public Button b;
    public Image img;
    public Text sizeText;
    public int size;

    public bool activated = true;
}

public class JamesComputer : MonoBehaviour
{
    public JamesSpecialButton[] jamesButtons;
    private int totalMemory;
    private int currentUsedMemory;
    public int availableMemory = 10;

    public Color activatedColor;
    public Color deactivatedColor;
    public Color deactivatedButAvailableColor;

    public Slider slider;
    public Image sliderImg;

    public Text memoryText;
    public Text memoryText2;
    public Color textColor;
    public Color flashTextColor;

    public AudioClip powerUpSound;
    public AudioClip powerDownSound;
    public AudioClip failSound;

    public int correctButton;
    public UnityEvent onPressCorrectButton;
    private bool pressedCorrectButtonOnce = false;

	void Start()
    {
        SetupButtons();
        Invoke("UpdateButtonStates", 0.01f);
	}

    void SetupButtons()
    {
        for(int i = 0; i < jamesButtons.Length; i++)
        {
            // Copied per iteration so each lambda keeps its own index, since a for loop variable
            // is shared by all closures.
            int capturedIndex = i;
            jamesButtons[i].b.onClick.AddListener(() => OnToggleSpecialButton(capturedIndex));
            jamesButtons[i].sizeText.text = jamesButtons[i].size.ToString() + "MB";
            Debug.Log("adding listener to index " + i);
        }
    }

    public void UpdateButtonStates()
    {
        currentUsedMemory = 0;
        totalMemory = 0;
        for(int i = 0; i < jamesButtons.Length; i++)
        {
            totalMemory += jamesButtons[i].size;
            if(jamesButtons[i].activated)
            {
                currentUsedMemory += jamesButtons[i].size;
            }
        }

        for(int i = 0; i < jamesButtons.Length; i++)
        {
            // Example: with availableMemory 10 and 6 MB in use, an inactive 5 MB button gets
            // deactivatedColor (11 > 10), while an inactive 4 MB one gets
            // deactivatedButAvailableColor.
            if(jamesButtons[i].activated)
            {
                jamesButtons[i].img.CrossFadeColor(activatedColor, 0.025f, false, false);
            }
            else if ( (jamesButtons[i].size + currentUsedMemory) > availableMemory)
            {
                jamesButtons[i].img.CrossFadeColor(deactivatedColor, 0.1f, false, false);
            }
            else
            {
                jamesButtons[i].img.CrossFadeColor(deactivatedButAvailableColor, 0.1f, false, false);
            }
        }

        slider.maxValue = availableMemory;
        slider.minValue = 0;

        // Shows free memory over the budget, e.g. 4/10 when 6 MB are on; the slider shows the same
        // free amount.
        memoryText.text = (availableMemory - currentUsedMemory).ToString() + "/" + availableMemory;

        slider.value = availableMemory - currentUsedMemory;
    }

    void Update()
    {
        // Eases the text colour back to textColor after a failure flash; the second text and
        // slider image mirror it.
        memoryText.color = Color.Lerp(memoryText.color, textColor, 4f * Time.deltaTime);
        memoryText2.color = memoryText.color;
        sliderImg.color = memoryText.color;
    }

    public void OnToggleSpecialButton(int index)
    {
        Debug.Log("attempted press using index " + index);
        bool state = !jamesButtons[index].activated;

        // Turning a module off is always allowed; turning one on is refused when it would exceed
        // the budget, leaving its state unchanged.
        if(state == true)
        {
            if(currentUsedMemory + jamesButtons[index].size > availableMemory)
            {
                Debug.Log("Could not activate! Not enough available Memory!");
                memoryText.color = flashTextColor;
                AudioClipUtil.PlayClip(failSound, 1f);
            }
            else
            {
                // onPressCorrectButton fires once per instance, even if the correct button is
                // toggled off and on again.
                if(index == correctButton && pressedCorrectButtonOnce == false)
                {
                    pressedCorrectButtonOnce = true;
                    onPressCorrectButton.Invoke();
                }
                AudioClipUtil.PlayClip(powerUpSound, 1f);
                jamesButtons[index].activated = state;
            }
        }
        else
        {
            AudioClipUtil.PlayClip(powerDownSound, 1f);
            jamesButtons[index].activated = state;
        }

        UpdateButtonStates();
    }
}
