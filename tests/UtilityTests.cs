/*
 * Tests stand-alone utilities: the TorvaBex easing and debug drawing components, AmplitudeChecker,
 * CacheFonts, IKControl, ForceOneEventSystem, the static Utils and AudioClipUtil helpers, and
 * NoteDataRow. Most build their objects with Make and need no scene.
 */
using System.Collections.Generic;
using System.Linq;
using Google2u;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class UtilityTests : GameTest
{
    [Fact]
    public void EaseComponentAppliesEasedValuesAfterItsDelay()
    {
        TorvaBexEaseComponent ease = Make<TorvaBexEaseComponent>("Ease");
        // With a 0.5 s delay, OnStart has not fired at 0.45 s but has by 1.05 s, when the ease-in
        // slide is near 2.7 of its 10 units.
        ease.Delay = 0.5f;
        ease.EaseType = TorvaBexEasing.EaseType.EaseInQuad;
        PositionApplier slide = ease.gameObject.AddComponent<PositionApplier>();
        slide.EndValue = new Vector3(0, 10, 0);
        ease.EaseAppliers.Add(slide);
        TorvaBexEaseComponent sub = Make<TorvaBexEaseComponent>("Sub");
        sub.Length = 2;
        ease.SubEaseComponents.Add(sub);
        List<float> eased = new List<float>();
        ease.OnEase.AddListener(eased.Add);
        int started = 0, finished = 0, called = 0;
        ease.OnStart.AddListener(() => started++);
        ease.OnFinish.AddListener(() => finished++);
        ease.Play(() => called++);
        Run(0.45f);
        Assert.Equal(0, started);
        Run(0.6f);
        Assert.Equal(1, started);
        Near(2.7f, slide.transform.localPosition.y, 0.5f);
        // The slide reaches 10 by 2.05 s. OnFinish waits for the 2 s sub-ease and fires by 3.15 s,
        // once, along with the Play callback.
        Run(1);
        Near(10, slide.transform.localPosition.y);
        Assert.Equal(0, finished);
        Run(1.1f);
        Assert.Equal(1, finished);
        Assert.Equal(1, called);
        // The values reported through OnEase never decrease.
        Assert.Equal(eased, eased.OrderBy(v => v));
    }

    [Fact]
    public void DebugShapesDrawOnlyInDebugMode()
    {
        Make<TorvaBexDebugText>("Label");
        Make<TorvaBexDebugLineArray>("Path").linePoints = new[] { Spot("A"), Spot("B"), Spot("C") };
        // Nothing is drawn outside debug mode; with it on, a step draws four lines.
        int lines = Debug.drawnLineCount;
        Step(3);
        Assert.Equal(lines, Debug.drawnLineCount);
        Globals.debugMode = true;
        Step(3);
        lines = Debug.drawnLineCount;
        Step();
        Assert.Equal(4, Debug.drawnLineCount - lines);
    }

    [Fact]
    public void AmplitudeTurnsTheCameraHolder()
    {
        AmplitudeChecker checker = Make<AmplitudeChecker>("Music");
        checker.Sensitivity = 2;
        checker.speedMod = 0.01f;
        checker.camHolder = Spot("Holder");
        float[] buffer = new float[2048];
        // Interleaved samples of magnitude 0.5 on 2 channels. The expected 512 equals 2048 × 0.5 /
        // 2, and the 10.24° turn equals 512 × Sensitivity 2 × speedMod 0.01.
        for (int i = 0; i < buffer.Length; i++)
            buffer[i] = i % 2 == 0 ? 0.5f : -0.5f;
        checker.OnAudioFilterRead(buffer, 2);
        Assert.Equal(512, checker.RawAmplitude);
        Step();
        Near(10.24f, checker.camHolder.eulerAngles.y);
    }

    [Fact]
    public void FontGlyphsAreRequestedOneAFrame()
    {
        CacheFonts cache = Make<CacheFonts>("Fonts", false);
        // The second font has no size set. It requests "a" as soon as the component is enabled,
        // and two steps later the first font has "abc". After 100 more steps the second ends with
        // "?/ " and the first holds 95 characters.
        cache.myCustomFonts = new[] { new CacheFonts.CacheFont { theFont = new Font(), fontSize = 12 }, new CacheFonts.CacheFont { theFont = new Font() } };
        cache.gameObject.SetActive(true);
        Assert.Equal("a", cache.myCustomFonts[1].theFont.requestedCharacters);
        Step(2);
        Assert.Equal("abc", cache.myCustomFonts[0].theFont.requestedCharacters);
        Step(100);
        Assert.EndsWith("?/ ", cache.myCustomFonts[1].theFont.requestedCharacters);
        Assert.Equal(95, cache.myCustomFonts[0].theFont.requestedCharacters.Length);
    }

    [Fact]
    public void HandIKFollowsTargetsOrZeroes()
    {
        IKControl ik = Make<IKControl>("Body");
        ik.rightHandObj = Spot("Cup");
        ik.rightHandObj.position = new Vector3(1, 2, 3);
        ik.lookObj = ik.rightHandObj;
        ik.ikActive = true;
        Animator animator = ik.GetComponent<Animator>();
        // While ikActive is on, the right hand and look-at weights are 1 and the hand sits on the
        // target; once it is off, the weights drop to 0.
        Step(2);
        Assert.Equal(1, animator.GetIKPositionWeight(AvatarIKGoal.RightHand));
        Near(new Vector3(1, 2, 3), animator.GetIKPosition(AvatarIKGoal.RightHand));
        Assert.Equal(1, animator.lookAtWeight);
        ik.ikActive = false;
        Step();
        Assert.Equal(0, animator.GetIKRotationWeight(AvatarIKGoal.RightHand));
        Assert.Equal(0, animator.lookAtWeight);
    }

    [Fact]
    public void OnlyTheFirstEventSystemStays()
    {
        EventSystem first = Make<EventSystem>("First");
        first.gameObject.AddComponent<ForceOneEventSystem>();
        EventSystem second = Make<EventSystem>("Second");
        second.gameObject.AddComponent<ForceOneEventSystem>();
        // Within two steps the second EventSystem's object is destroyed and the first one stays.
        Step(2);
        Assert.True(first != null && second == null);
    }

    [Fact]
    public void UtilsHelpersGiveRightResults()
    {
        Transform source = Spot("Source"), near = Spot("Near", 1), far = Spot("Far", 5);
        source.tag = near.tag = far.tag = "Crate";
        // The closest by distance wins, so near at 1 beats far at 5, and an unused tag gives null.
        Assert.Same(near, Utils.FindClosestTransformWithTag(source, "Crate"));
        Assert.Null(Utils.FindClosestTransformWithTag(source, "None"));
        // 5 in the range 0 to 10 scales to 0.5, and the int array survives a round trip through
        // its string form.
        Assert.Equal(0.5f, Utils.ScaleFloatToRange(5, 0, 10));
        Assert.Equal(new[] { 4, 0, 2 }, Utils.StringToIntArray(Utils.IntArrayToString(new[] { 4, 0, 2 })));
        // (2, 4.905, 0) covers 2 units in 1 s and has an upward speed of 9.81 × 1 / 2.
        Near(new Vector3(2, 4.905f, 0), Utils.CalculateForceToPosition(Vector3.zero, new Vector3(2, 0, 0), 1));
        // Green 0.5 rounds to 128, which is hex 80; "123456" reads as the bytes 0x12, 0x34, 0x56,
        // which are 18, 52, 86.
        Assert.Equal("<color=#FF8000>hot</color>", Utils.SetStringRichColor("hot", new Color(1, 0.5f, 0)));
        Assert.Equal(new Color32(18, 52, 86, 255), (Color32)Utils.HexToColor("123456"));
        Camera to = Make<Camera>("To"), start = Make<Camera>("Start"), end = Make<Camera>("End");
        end.transform.position = new Vector3(0, 0, 8);
        end.fieldOfView = 20;
        // EaseInQuad at 0.5 gives 0.25. So z = 8 × 0.25 = 2, and the field of view is 60 + (20 −
        // 60) × 0.25 = 50, starting from a new camera's default of 60.
        Utils.CopyCameraLerp(ref to, start, end, 0.5f, TorvaBexEasing.EaseType.EaseInQuad);
        Near(new Vector3(0, 0, 2), to.transform.position);
        Near(50, to.fieldOfView);
        Utils.CopyCamera(ref to, end);
        Near(20, to.fieldOfView);
    }

    [Fact]
    public void OneShotClipsPlayAndCleanUp()
    {
        // A null clip returns no source. The one-shot at a point is placed there and is gone by
        // 0.3 s. The looping clip keeps playing, and its object is destroyed within two steps
        // after Stop.
        Assert.Null(AudioClipUtil.PlayClip(null));
        AudioSource once = AudioClipUtil.PlayClipAtPoint(Clip("ping", 0.5f), new Vector3(1, 1, 1), 2);
        AudioSource loop = AudioClipUtil.PlayClip(Clip("hum", 0.5f), 1, true, 0.3f, 0.2f);
        Near(new Vector3(1, 1, 1), once.transform.position);
        Run(0.3f);
        Assert.True(once == null);
        Run(1);
        Assert.True(loop.isPlaying);
        loop.Stop();
        Step(2);
        Assert.True(loop == null);
    }

    [Fact]
    public void NoteRowsReadByIndexAndColumn()
    {
        // Values are trimmed, and index -1 or an unknown or wrongly cased column name gives an
        // empty string.
        NoteDataRow row = new NoteDataRow("ID", "  Title ", "Body\n");
        Assert.Equal(new[] { "Title", "Body", "" }, new[] { row[0], row.GetStringDataByIndex(1), row[-1] });
        Assert.Equal(new[] { "Title", "Body", "" }, new[] { row.GetStringData("Name"), row.GetStringData("Text"), row.GetStringData("text") });
    }
}
