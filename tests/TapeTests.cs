/*
 * Covers making and collecting tapes. TapeConverter turns convertible objects in its chamber into
 * a tape, and TapeHolder places tapes and reports them to a TapeWall. TapeWall counts them against
 * minTapesForMeter and updates its counter, meter, exporter lock and conversation trigger.
 * Globals.songsToExportValues records the song of a tape held on an export holder.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TapeTests : GameTest
{
    [Fact]
    public void ConverterTurnsChamberObjectsIntoTapes()
    {
        Load("developer_sandbox");
        // The converter is built inactive so all UI and spawn references are set before it starts;
        // with nothing inside, the convert button is disabled.
        TapeConverter converter = Make<TapeConverter>("Converter", false);
        converter.playerInterface = Make<PlayerInterface>("Terminal");
        converter.playerInterface.cam = Make<Camera>("Cam");
        converter.playerInterface.interfaceHolder = Make<Image>("Holder").gameObject;
        converter.uiConvertButton = Make<Button>("Convert");
        converter.uiStatusText = Make<Text>("Status");
        converter.tapePrefab = Make<Tape>("Tape").gameObject;
        converter.tapeSpawnPoint = Spot("Spawn");
        converter.tapeSpawnPoint.position = new Vector3(0, 2, 0);
        converter.tapeDoor = Make<BoxCollider>("Door").gameObject;
        converter.gameObject.SetActive(true);
        Step();
        Assert.False(converter.uiConvertButton.interactable);
        GucciPhysicsObject record = Make<GucciPhysicsObject>("Record");
        record.canBeConvertedIntoMusic = true;
        // Only objects with canBeConvertedIntoMusic are listed; the lamp is ignored.
        converter.SendMessage("OnTriggerEnter", record.gameObject.AddComponent<BoxCollider>());
        converter.SendMessage("OnTriggerEnter", Make<GucciPhysicsObject>("Lamp").gameObject.AddComponent<BoxCollider>());
        Assert.Equal("Ready for conversion:\n-Record\n", converter.uiStatusText.text);
        Assert.True(converter.uiConvertButton.interactable);

        // Converting hides the record at once and activates the door. By 2.5 s the record is
        // destroyed and a tape sits at the spawn point. After 2 s more, the status text resets and
        // the door has moved to y -1.
        converter.OnPressConvertButton();
        Assert.False(record.gameObject.activeSelf);
        Assert.True(converter.tapeDoor.activeSelf);
        Run(2.5f);
        Assert.True(record == null);
        Tape tape = Object.FindObjectOfType<Tape>();
        Near(new Vector3(0, 2, 0), tape.transform.position);
        Run(2);
        Assert.Equal(converter.noObjectsText, converter.uiStatusText.text);
        Near(-1, converter.tapeDoor.transform.position.y);
    }

    /// <summary>
    /// Builds a wall with every reference it uses and a target of min tapes.
    /// </summary>
    static TapeWall Wall(int min)
    {
        TapeWall wall = Make<TapeWall>("Wall");
        wall.minTapesForMeter = min;
        wall.meter = Spot("Meter");
        wall.exporterLock = Spot("Lock").gameObject;
        wall.exporterDoor = Spot("ExportDoor").gameObject;
        wall.doorShakeParticles = Make<ParticleSystem>("Dust");
        wall.textMeshCounter = Make<TextMesh>("Counter");
        wall.tapeWallConvos = Make<BlockTrigger>("Convos");
        return wall;
    }

    [Fact]
    public void HoldersCountTapesOnTheWallAndRack()
    {
        Load("developer_sandbox");
        TapeWall wall = Wall(2);
        int enough = 0;
        wall.onCollectedEnoughTapes.AddListener(() => enough++);
        TapeHolder export = Make<TapeHolder>("Export");
        export.setTapeToExport = true;
        TapeHolder plain = Make<TapeHolder>("Plain");
        plain.transform.position = new Vector3(3, 0, 0);
        Collider[] tapes = new Collider[2];
        for (int i = 0; i < 2; i++)
        {
            tapes[i] = Make<BoxCollider>("Tape" + i);
            tapes[i].tag = "Tape";
            tapes[i].gameObject.AddComponent<Tape>().songIndex = i + 4;
            tapes[i].gameObject.AddComponent<Rigidbody>();
        }
        Step();

        // The export holder takes one tape at a time, so the second enter is ignored. The counter
        // reads 1 / 2, song 4 is marked for export and the tape is made kinematic.
        export.SendMessage("OnTriggerEnter", tapes[0]);
        export.SendMessage("OnTriggerEnter", tapes[1]);
        Assert.Equal("1 / 2", wall.textMeshCounter.text);
        Assert.True(Globals.songsToExportValues[4]);
        Assert.True(tapes[0].GetComponent<Rigidbody>().isKinematic);
        // The plain holder snaps the tape to its own position. Reaching 2 / 2 fires
        // onCollectedEnoughTapes once, tweens the exporter lock and plays the dust.
        plain.SendMessage("OnTriggerEnter", tapes[1]);
        Near(new Vector3(3, 0, 0), tapes[1].transform.position);
        Assert.Equal("2 / 2", wall.textMeshCounter.text);
        Assert.Equal(1, enough);
        Assert.NotNull(wall.exporterLock.GetComponent<iTween>());
        Assert.True(wall.doorShakeParticles.isPlaying);

        // Making the held tape dynamic releases it on the next step, which lowers the count and
        // clears the export mark.
        tapes[0].GetComponent<Rigidbody>().isKinematic = false;
        Step();
        Assert.Equal("1 / 2", wall.textMeshCounter.text);
        Assert.False(Globals.songsToExportValues[4]);
        // A re-entry right away is ignored, but after 1.1 s it counts again; reaching the target a
        // second time does not fire the event again.
        export.SendMessage("OnTriggerEnter", tapes[0]);
        Assert.Equal("1 / 2", wall.textMeshCounter.text);
        Run(1.1f);
        export.SendMessage("OnTriggerEnter", tapes[0]);
        Assert.Equal("2 / 2", wall.textMeshCounter.text);
        Assert.Equal(1, enough);
    }

    [Fact]
    public void WallLocksConversationsAtTheTargetAndOneBelow()
    {
        // No scene is loaded; OnSetTape is called directly.
        TapeWall wall = Wall(3);
        bool[] open = new bool[4];
        // With a target of 3, conversations stay open at 1 tape, lock at 2 and 3 (one below the
        // target and at it) and reopen at 4.
        for (int i = 0; i < 4; i++)
        {
            wall.OnSetTape(true);
            open[i] = wall.tapeWallConvos.canExecute;
        }
        Assert.Equal(new[] { true, false, false, true }, open);
        // The meter is capped at 1 with 4 tapes. Back at 3 the conversations lock again, and at 2
        // tapes the meter reads 2 / 3 ≈ 0.667.
        Assert.Equal(1, wall.meter.localScale.y);
        wall.OnSetTape(false);
        Assert.False(wall.tapeWallConvos.canExecute);
        wall.OnSetTape(false);
        Near(0.667f, wall.meter.localScale.y, 0.001f);
    }
}
