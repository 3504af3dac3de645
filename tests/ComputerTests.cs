/*
 * Exercises the in-game computer screens (note list, paged text, memory budget, movie browser,
 * screenshot viewer and the full-screen interface view) by building each component on bare
 * GameObjects, wiring its fields by hand, then stepping or running the engine and asserting on UI
 * text, colours, alpha and played clips. Most components are created inactive so every field is
 * set before the object is switched on. Button clicks are simulated through onClick.Invoke, and
 * timing through Step or Run from GameTest.
 */
using System.Linq;
using Google2u;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ComputerTests : GameTest
{
    [Fact]
    public void NoteComputerMakesAButtonPerNote()
    {
        // Created inactive so that notes, the template button and the content text are all
        // assigned before activation and the first Step.
        ComputerInterface computer = Make<ComputerInterface>("Computer", false);
        computer.notes = new[] { NoteData.rowIds.NOTE_01, NoteData.rowIds.NOTE_03 };
        computer.interfaceButton = Make<Button>("NoteButton");
        // The template button needs a parent because the generated note buttons are read back as
        // its siblings.
        computer.interfaceButton.transform.SetParent(Make<CanvasGroup>("List").transform);
        Make<Text>("Label").transform.SetParent(computer.interfaceButton.transform);
        computer.contentText = Make<Text>("Content");
        computer.gameObject.SetActive(true);
        Step();
        // Skip(1) drops the first child, which is the template itself; the remaining children are
        // the buttons generated for NOTE_01 and NOTE_03, in order.
        Button[] buttons = computer.interfaceButton.transform.parent.Cast<Transform>().Skip(1).Select(t => t.GetComponent<Button>()).ToArray();
        Assert.Equal(new[] { "Note 01", "Note 03" }, buttons.Select(b => b.GetComponentInChildren<Text>().text));
        // The template is hidden once the copies exist, so only the per-note buttons remain
        // visible.
        Assert.False(computer.interfaceButton.gameObject.activeSelf);
        Assert.Equal("Text of note 01.", computer.contentText.text);
        // The note currently shown has its button disabled and green, which marks it as selected.
        Assert.False(buttons[0].interactable);
        Assert.Equal(Color.green, buttons[0].colors.normalColor);

        // Clicking the second note swaps the roles: its button turns non-interactable and the
        // first button becomes clickable and red.
        buttons[1].onClick.Invoke();
        Assert.Equal("Text of note 03.", computer.contentText.text);
        Assert.True(buttons[0].interactable && !buttons[1].interactable);
        Assert.Equal(Color.red, buttons[0].colors.normalColor);

        GameObject other = Make<Image>("Other", false).gameObject;
        // Selecting an "other" panel shows that panel, re-enables every note button and clears the
        // content text; choosing a note again hides the panel.
        computer.OnButtonSelectOther(other);
        Assert.True(other.activeSelf && buttons.All(b => b.interactable));
        Assert.Equal("", computer.contentText.text);
        computer.OnButtonSelect(0);
        Assert.False(other.activeSelf);
    }

    [Fact]
    public void PagedComputerClampsAndFadesIn()
    {
        MultiPageComputer computer = Make<MultiPageComputer>("Pages");
        computer.texts = new[] { "one", "two" };
        computer.alphaGroup = Make<CanvasGroup>("Group");
        computer.textBox = Make<Text>("Text");
        computer.pageFlipClip = Clip("flip");
        Step();
        Assert.Equal("one", computer.textBox.text);
        // Paging back from the first page keeps "one" but still plays the flip clip.
        computer.OnChangePage(false);
        Assert.Equal("one", computer.textBox.text);
        Assert.NotNull(Playing(computer.pageFlipClip));
        // Two forward flips with only two texts stop at "two", so paging is clamped rather than
        // wrapped.
        computer.OnChangePage(true);
        computer.OnChangePage(true);
        Assert.Equal("two", computer.textBox.text);
        // A page change resets the group alpha to 0, and within one second of Run it fades back
        // above 0.95.
        Assert.Equal(0, computer.alphaGroup.alpha);
        Run(1);
        Assert.True(computer.alphaGroup.alpha > 0.95f);
    }

    [Fact]
    public void MemoryComputerKeepsProgramsWithinBudget()
    {
        // Created inactive so that the buttons, colours and budget texts are set before
        // activation.
        JamesComputer computer = Make<JamesComputer>("Memory", false);
        // Programs of size 6, 3 and 5; only the 6 starts active, so with the 10-unit total shown
        // in the text, 10 - 6 = 4 units are free.
        computer.jamesButtons = new[] { 6, 3, 5 }.Select(size => new JamesSpecialButton
        {
            b = Make<Button>("Program"), img = Make<Image>("Icon"), sizeText = Make<Text>("Size"), size = size, activated = size == 6
        }).ToArray();
        computer.slider = Make<Slider>("Slider");
        computer.sliderImg = Make<Image>("SliderImage");
        computer.memoryText = Make<Text>("Free");
        computer.memoryText2 = Make<Text>("Free2");
        computer.activatedColor = Color.green;
        computer.deactivatedColor = computer.flashTextColor = Color.red;
        computer.deactivatedButAvailableColor = Color.blue;
        computer.textColor = Color.white;
        computer.failSound = Clip("fail");
        computer.correctButton = 1;
        int correct = 0;
        computer.onPressCorrectButton.AddListener(() => correct++);
        computer.gameObject.SetActive(true);
        // Two frames let the computer lay out sizes, free memory and icon colours.
        Step(2);
        Assert.Equal("4/10", computer.memoryText.text);
        Assert.Equal("3MB", computer.jamesButtons[1].sizeText.text);
        // Green marks the active program, blue the inactive 3 that fits in the 4 free, red the
        // inactive 5 that does not.
        Assert.Equal(new[] { Color.green, Color.blue, Color.red }, computer.jamesButtons.Select(j => j.img.color));

        // Activating the 5 with only 4 free is refused: it stays off, the free-memory text flashes
        // red and the fail sound plays, then after three seconds the text is white again.
        computer.jamesButtons[2].b.onClick.Invoke();
        Assert.False(computer.jamesButtons[2].activated);
        Assert.Equal(Color.red, computer.memoryText.color);
        Assert.NotNull(Playing(computer.failSound));
        Run(3);
        Assert.Equal(Color.white, computer.memoryText.color);

        // Three clicks on the 3 switch it on, off and on; the correct-button event fires once, and
        // 10 - 6 - 3 = 1 free unit is shown in both the text and the slider.
        computer.jamesButtons[1].b.onClick.Invoke();
        computer.jamesButtons[1].b.onClick.Invoke();
        computer.jamesButtons[1].b.onClick.Invoke();
        Assert.Equal(1, correct);
        Assert.Equal("1/10", computer.memoryText.text);
        Assert.Equal(1, computer.slider.value);
        // Switching the 6 off frees its space: 10 - 3 = 7.
        computer.jamesButtons[0].b.onClick.Invoke();
        Assert.Equal("7/10", computer.memoryText.text);
    }

    [Fact]
    public void EntertainmentCenterWrapsThroughMovies()
    {
        // Created inactive so the movie list and UI references are set before activation.
        EntertainmentCenter center = Make<EntertainmentCenter>("TV", false);
        Sprite poster = new Sprite();
        // Only the second movie has a sprite, so the poster check can tell which entry is shown.
        center.movies = new[] { new EntMovie { title = "A", description = "first" }, new EntMovie { title = "B", description = "second", sprite = poster } };
        center.titleBox = Make<Text>("Title");
        center.descriptionBox = Make<Text>("Description");
        center.alphaGroup = Make<CanvasGroup>("Group");
        center.image = Make<Image>("Poster");
        center.gameObject.SetActive(true);
        Step();
        Assert.Equal("A", center.titleBox.text);
        // Moving to the next movie updates title, description and poster and restarts the fade
        // from alpha 0, which passes 0.9 within two seconds.
        center.OnHitNextMovie();
        Assert.Equal("second", center.descriptionBox.text);
        Assert.Same(poster, center.image.sprite);
        Assert.Equal(0, center.alphaGroup.alpha);
        Run(2);
        Assert.True(center.alphaGroup.alpha > 0.9f);
        // Moving past the last movie wraps to the first.
        center.OnHitNextMovie();
        Assert.Equal("A", center.titleBox.text);
    }

    [Fact]
    public void ScreenshotViewerClampsAndFadesIn()
    {
        ScreenshotUI viewer = Make<ScreenshotUI>("Viewer");
        viewer.sprites = new[] { new Sprite(), new Sprite() };
        viewer.img = Make<Image>("Image");
        viewer.alphaGroup = Make<CanvasGroup>("Group");
        int switches = 0;
        viewer.onSwitch.AddListener(() => switches++);
        // Two forward switches with two sprites stop at the second, and two backward switches stop
        // at the first, so the index is clamped.
        viewer.OnSwitchImage(true);
        viewer.OnSwitchImage(true);
        Assert.Same(viewer.sprites[1], viewer.img.sprite);
        viewer.OnSwitchImage(false);
        viewer.OnSwitchImage(false);
        Assert.Same(viewer.sprites[0], viewer.img.sprite);
        // The switch event fires on every call, including the two that hit an end, giving 4.
        Assert.Equal(4, switches);
        Assert.Equal(0, viewer.alphaGroup.alpha);
        // The fade from 0 reaches full alpha within 13 frames.
        Step(13);
        Assert.True(viewer.alphaGroup.alpha >= 1);
    }

    [Fact]
    public void InterfaceViewEntersAndExitsOnAnyKeyButEscape()
    {
        // The sandbox scene supplies the control manager that entering and leaving the terminal
        // switch.
        Load("developer_sandbox");
        Make<EventSystem>("EventSystem");
        // Created inactive so camera, holder, UI group and clips are set before activation; once
        // active, the view starts with its camera off and its holder hidden.
        PlayerInterface view = Make<PlayerInterface>("Terminal", false);
        view.cam = Make<Camera>("TerminalCamera");
        view.interfaceHolder = Make<CanvasGroup>("Holder").gameObject;
        view.interfaceUIGroup = Make<CanvasGroup>("UI");
        Button first = Make<Button>("First");
        // The button placed under the UI group is expected to receive selection on entry.
        first.transform.SetParent(view.interfaceUIGroup.transform);
        view.enterClip = Clip("enter");
        view.exitClip = Clip("exit");
        view.pressAnyKeyToExit = true;
        int entered = 0, exited = 0;
        view.OnEnterEvent.AddListener(() => entered++);
        view.OnExitEvent.AddListener(() => exited++);
        view.gameObject.SetActive(true);
        Step();
        Assert.False(view.cam.enabled || view.interfaceHolder.activeSelf);

        PlayerInterfaceTrigger trigger = Make<PlayerInterfaceTrigger>("Trigger");
        trigger.interfaceToTrigger = view;
        // Triggering twice while already inside enters only once, which the entered counter
        // confirms as 1.
        trigger.OnTrigger();
        trigger.OnTrigger();
        Assert.True(view.cam.enabled && view.interfaceHolder.activeSelf);
        Assert.Equal(1, view.interfaceUIGroup.alpha);
        Assert.Same(first.gameObject, EventSystem.current.currentSelectedGameObject);
        Assert.NotNull(Playing(view.enterClip));
        Assert.Equal(ControlManager.State.Interface, RM.control.GetState());
        // With pressAnyKeyToExit set, Escape is ignored but another key such as E leaves the
        // interface, returns to player control, deactivates the camera object and plays the exit
        // clip.
        Input.PressKey(KeyCode.Escape);
        Step();
        Assert.Equal(ControlManager.State.Interface, RM.control.GetState());
        Input.PressKey(KeyCode.E);
        Step();
        Assert.Equal(ControlManager.State.PlayerControl, RM.control.GetState());
        Assert.False(view.cam.gameObject.activeSelf);
        Assert.NotNull(Playing(view.exitClip));
        Assert.Equal(1, entered);
        Assert.Equal(1, exited);
    }
}
