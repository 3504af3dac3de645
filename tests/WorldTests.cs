/*
 * Checks small world props driven by input, timers or events: drum pads, Ibey, a lightswitch, a
 * fliptop desk, the hardcore party lights and environment swaps. No test loads a scene. Each one
 * builds its components with Make and Spot and reads back transforms, audio, UnityEvents and
 * render settings.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : GameTest
{
    [Fact]
    public void DrumPadsPlayWhileSeatedAndTurnTheMountains()
    {
        DrumPadManager drums = Make<DrumPadManager>("Drums");
        drums.pads = Enumerable.Range(0, 5).Select(i => new DrumPad { clip = Clip("pad" + i), pitchRange = 0.2f }).ToArray();
        drums.padObjs = Enumerable.Range(0, 5).Select(i => Make<Light>("Pad" + i).gameObject).ToArray();
        drums.secretMountain1 = Spot("Mountain1").gameObject;
        drums.secretMountain2 = Spot("Mountain2").gameObject;
        // Pressing S while not seated plays nothing. Seated, it plays pad 0 at pitch 1 ±
        // pitchRange 0.2 and shrinks the pad, which grows back to scale 1 within a second.
        Input.PressKey(KeyCode.S);
        Step();
        Assert.Null(Playing(drums.pads[0].clip));
        drums.SetSitDown(true);
        Input.PressKey(KeyCode.S);
        Step();
        Assert.InRange(Playing(drums.pads[0].clip).pitch, 0.8f, 1.2f);
        Assert.True(drums.padObjs[0].transform.localScale.x < 1);
        Run(0.2f);
        Input.PressKey(KeyCode.S);
        Step();
        // G turns the two secret mountains to yaw 90 and 270, and F plays pad 4.
        Input.PressKey(KeyCode.G);
        Run(1);
        Near(Vector3.one, drums.padObjs[0].transform.localScale);
        Near(90, drums.secretMountain1.transform.eulerAngles.y, 0.1f);
        Near(270, drums.secretMountain2.transform.eulerAngles.y, 0.1f);
        Input.PressKey(KeyCode.F);
        Step();
        Assert.NotNull(Playing(drums.pads[4].clip));
    }

    static Ibey MakeIbey(float shutdown)
    {
        Ibey ibey = Make<Ibey>("Ibey");
        ibey.timeBetweenBarks = new Vector2(1, 1);
        ibey.barkClip = Clip("bark", 0.2f);
        ibey.ibeyBody = Make<Rigidbody>("Body");
        ibey.rockForce = Vector3.up;
        ibey.speaker = Spot("Speaker");
        ibey.speakerScale = 2;
        ibey.timeBeforeAutoShutdown = shutdown;
        ibey.cheese = Make<Rigidbody>("Cheese").transform;
        ibey.cheeseLandingPosition = Spot("Plate", 0, 1);
        return ibey;
    }

    [Fact]
    public void IbeyBarksUntilShutdownOrCheese()
    {
        // Gravity is off, so the bodies' velocities come only from the rocking force.
        Physics.gravity = Vector3.zero;
        Ibey ibey = MakeIbey(2.5f), cheesed = MakeIbey(10);
        Step();
        ibey.OnEnterSight();
        ibey.OnEnterSight();
        cheesed.OnEnterSight();
        Assert.Equal(2, ibey.speaker.localScale.x);
        Assert.NotNull(Playing(ibey.barkClip));
        Run(1.5f);
        cheesed.OnCheeseTrigger();
        Run(4);
        // Barks are 1 s apart, and the one Ibey shuts down at 2.5 s while the other gets cheese at
        // 1.5 s. The expected y velocities, 3 and 2 times the upward rockForce, count the pushes
        // before each stopped. Afterwards the cheese is kinematic and parented to the plate, at
        // the plate's position.
        Assert.Equal(3, ibey.ibeyBody.velocity.y);
        Assert.Equal(2, cheesed.ibeyBody.velocity.y);
        Near(Vector3.one, ibey.speaker.localScale);
        Assert.True(cheesed.cheese.GetComponent<Rigidbody>().isKinematic);
        Assert.Same(cheesed.cheeseLandingPosition, cheesed.cheese.parent);
        Near(new Vector3(0, 1, 0), cheesed.cheese.position);
    }

    [Fact]
    public void LightswitchAppliesItsStartAndToggles()
    {
        Lightswitch light = Make<Lightswitch>("Switch");
        light.switchTrans = Spot("Lever");
        light.rotationLimits = new Vector2(-30, 30);
        light.startOn = true;
        light.switchClip = Clip("click");
        int on = 0, off = 0;
        light.onSwitchOn.AddListener(() => on++);
        light.onSwitchOff.AddListener(() => off++);
        // The first step applies startOn: onSwitchOn fires and the lever sits at the upper limit
        // of 30°. Toggling fires onSwitchOff and moves the lever to −30°, read back as 330, with
        // the click clip.
        Step();
        Assert.Equal(1, on);
        Near(30, light.switchTrans.localEulerAngles.x, 0.01f);
        light.OnToggleSwitch();
        Assert.Equal(1, off);
        Near(330, light.switchTrans.localEulerAngles.x, 0.01f);
        Assert.NotNull(Playing(light.switchClip));
    }

    [Fact]
    public void FliptopDeskMovesItsHingeTarget()
    {
        FliptopDesk desk = Make<FliptopDesk>("Desk");
        desk.hinge = desk.gameObject.AddComponent<HingeJoint>();
        // Passing false sets the hinge spring target to 90, and passing true sets it to 0.
        desk.OnChangeDeskState(false);
        Assert.Equal(90, desk.hinge.spring.targetPosition);
        desk.OnChangeDeskState(true);
        Assert.Equal(0, desk.hinge.spring.targetPosition);
    }

    [Fact]
    public void PartyStrobesFlashersAndGoesDarkAtTheEndOfEachCycle()
    {
        HardcorePartyManager party = Make<HardcorePartyManager>("Party");
        party.partyDefaults = new[] { Spot("Disco").gameObject };
        party.flashers = new[] { Spot("Flash1").gameObject, Spot("Flash2").gameObject };
        party.strobeRarity = 1;
        party.partySpeed = 0.4f;
        // The party defaults start hidden, and SetParty through RM.hardcoreParty shows them.
        Step();
        Assert.False(party.partyDefaults[0].activeSelf);
        RM.hardcoreParty.SetParty(true);
        Assert.True(party.partyDefaults[0].activeSelf);
        // With strobeRarity 1 and a partySpeed of 0.4, all flashers are on just after the first
        // 0.4 s cycle and all off again by 0.76 s; a rarity of 0 keeps them off.
        Run(0.42f);
        Assert.True(party.flashers.All(f => f.activeSelf));
        Run(0.34f);
        Assert.True(party.flashers.All(f => !f.activeSelf));
        party.strobeRarity = 0;
        Run(0.1f);
        Assert.True(party.flashers.All(f => !f.activeSelf));
    }

    [Fact]
    public void EnvironmentsSwapSkyboxAndAmbience()
    {
        EnvironmentManager environments = Make<EnvironmentManager>("Environments");
        environments.enviros = new[] { new EnvironmentArt { skybox = new Material(), ambientClip = Clip("wind") }, new EnvironmentArt { skybox = new Material(), ambientClip = Clip("rain") } };
        environments.ambientSource = environments.gameObject.AddComponent<AudioSource>();
        // The first step applies environment 0 and loops its ambience without a GI update, and
        // SetEnviro(1) adds exactly one update.
        int updates = DynamicGI.environmentUpdates;
        Step();
        Assert.Same(environments.enviros[0].skybox, RenderSettings.skybox);
        Assert.True(environments.ambientSource.loop && environments.ambientSource.isPlaying);
        Assert.Equal(updates, DynamicGI.environmentUpdates);
        environments.SetEnviro(1);
        Assert.Same(environments.enviros[1].ambientClip, environments.ambientSource.clip);
        Assert.Equal(updates + 1, DynamicGI.environmentUpdates);
        // Index 2 is past the two entries, so an error is logged and the skybox stays at
        // environment 1.
        environments.SetEnviroForceGI(2);
        Assert.Contains("Enviro Index Out of range", Log.ToString());
        Assert.Same(environments.enviros[1].skybox, RenderSettings.skybox);
    }
}
