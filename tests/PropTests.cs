/*
 * Checks props and triggers that hand work on to Fungus blocks: GucciPhysicsObject events,
 * BlockTrigger, JumpToRandomLabel with SetRobotExpression, GameEventTrigger, TrashTrigger and
 * CollisionSound. Most tests add a block with AddBlock, point a component at block index 1 and
 * count the block's executionCount. SetBlockRunning stands for a block that is already running,
 * which holds back new executions.
 */
using Fungus;
using UnityEngine;
using Xunit;

public class PropTests : GameTest
{
    /// <summary>
    /// Builds a prop whose five event block indices all point at the same block, so every event
    /// that fires adds to one execution count. The chance defaults to 1, so it filters nothing.
    /// </summary>
    static GucciPhysicsObject Prop(int blockIndex, float chance = 1)
    {
        GucciPhysicsObject prop = Make<GucciPhysicsObject>("Prop");
        prop.chanceToPlayBlock = chance;
        prop.onPickupBlockIndex = prop.onDropBlockIndex = prop.onHitRobotBlockIndex = prop.onDestroyBlockIndex = prop.onSaveBlockIndex = blockIndex;
        return prop;
    }

    [Fact]
    public void PickupFreesThePropAndRunsItsBlock()
    {
        Load("developer_sandbox");
        Block block = AddBlock("Pickup");
        GucciPhysicsObject prop = Prop(1);
        prop.canBeConvertedIntoMusic = true;
        Rigidbody body = prop.GetComponent<Rigidbody>();
        body.isKinematic = true;
        // After a step, a kinematic prop has a FixedJoint; pickup removes the joint, makes the
        // body dynamic again and fires onPickupAction once.
        Step();
        Assert.NotNull(prop.GetComponent<FixedJoint>());
        int actions = 0;
        prop.onPickupAction.AddListener(() => actions++);
        prop.OnPlayerPickup();
        Step();
        Assert.Null(prop.GetComponent<FixedJoint>());
        Assert.False(body.isKinematic);
        Assert.Equal(1, actions);
        Assert.Equal(1, block.executionCount);
        // A dropped tape counts as thrown until an OnCollisionStay message arrives.
        prop.thisIsATape = true;
        prop.OnPlayerDrop();
        Assert.True(prop.GetThrown());
        prop.SendMessage("OnCollisionStay", new Collision());
        Assert.False(prop.GetThrown());
        // Pickup, drop, robot hit, destroy and save each run the block once, giving five.
        prop.OnHitRobot();
        prop.OnPlayerDestroy();
        prop.OnPlayerSave();
        Step();
        Assert.Equal(5, block.executionCount);
    }

    [Fact]
    public void PropBlocksFollowChanceAndTheRunningBlock()
    {
        Load("developer_sandbox");
        Block block = AddBlock("Drop");
        // Neither a chance of 0 nor a block index of -1 lets drop run the block. The fixed prop
        // stays kinematic on pickup and, with a block already running, runs nothing, so the count
        // stays 0.
        Prop(1, 0).OnPlayerDrop();
        Prop(-1).OnPlayerDrop();
        GucciPhysicsObject fixedProp = Prop(1);
        fixedProp.cannotBePickedUp = true;
        fixedProp.GetComponent<Rigidbody>().isKinematic = true;
        SetBlockRunning(true);
        fixedProp.OnPlayerPickup();
        Step();
        Assert.True(fixedProp.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0, block.executionCount);
    }

    [Fact]
    public void BlockTriggerGuards()
    {
        Load("capsule_cutscene");
        Block block = AddBlock("Trigger");
        // Adding BlockTrigger to an object with a BoxCollider turns that collider into a trigger.
        BlockTrigger trigger = Make<BoxCollider>("Trigger").gameObject.AddComponent<BlockTrigger>();
        trigger._onTriggerEnterBlockIndex = 1;
        Assert.True(trigger.GetComponent<Collider>().isTrigger);
        Collider player = GameObject.FindGameObjectWithTag("Player").GetComponent<Collider>();
        // None of these runs the block: the first enter in this scene, an enter while a block runs
        // even with playWhenRobotFrozen on, and an enter or ForceConvo while canExecute is false.
        trigger.SendMessage("OnTriggerEnter", player);
        trigger.playWhenRobotFrozen = true;
        SetBlockRunning(true);
        trigger.SendMessage("OnTriggerEnter", player);
        SetBlockRunning(false);
        trigger.canExecute = false;
        trigger.SendMessage("OnTriggerEnter", player);
        trigger.ForceConvo();
        Step();
        Assert.Equal(0, block.executionCount);
        trigger.canExecute = true;
        // A collider that is not the player is ignored, and the two player enters plus ForceConvo
        // run the block just once.
        trigger.SendMessage("OnTriggerEnter", Make<BoxCollider>("Crate"));
        trigger.SendMessage("OnTriggerEnter", player);
        trigger.SendMessage("OnTriggerEnter", player);
        trigger.ForceConvo();
        Step();
        Assert.Equal(1, block.executionCount);
    }

    [Fact]
    public void JumpToRandomLabelSkipsToTheLabel()
    {
        Load("developer_sandbox");
        Block block = AddBlock("Faces");
        JumpToRandomLabel jump = block.gameObject.AddComponent<JumpToRandomLabel>();
        SetRobotExpression happy = block.gameObject.AddComponent<SetRobotExpression>();
        happy.expression = RobotFaceManager.Expression.Happy;
        Label label = block.gameObject.AddComponent<Label>();
        label.key = "end";
        SetRobotExpression sad = block.gameObject.AddComponent<SetRobotExpression>();
        sad.expression = RobotFaceManager.Expression.Sad;
        sad.holdExpression = true;
        // The commands run in this order: jump, happy face, label "end", held sad face. Jumping to
        // the label skips the happy face.
        block.commandList.AddRange(new Command[] { jump, happy, label, sad });
        GameObject[] faces = RM.faceManager.faces;

        jump.targetLabels = new[] { label };
        Object.FindObjectOfType<Flowchart>().ExecuteBlock("Faces");
        // faces[2] is the face the sad command shows, and holdExpression keeps it up after 3 s.
        Assert.True(faces[2].activeSelf);
        Run(3);
        Assert.True(faces[2].activeSelf);

        block.commandList.Remove(sad);
        // With the sad command removed, an empty label list and a list holding one null entry both
        // fall through to the happy face, faces[1], which reverts to faces[0] after about 2 s.
        foreach (Label[] labels in new[] { new Label[0], new Label[1] })
        {
            jump.targetLabels = labels;
            Object.FindObjectOfType<Flowchart>().ExecuteBlock("Faces");
            Assert.True(faces[1].activeSelf && !faces[2].activeSelf);
            Run(2.1f);
            Assert.True(faces[0].activeSelf && !faces[1].activeSelf);
        }
    }

    [Fact]
    public void GameEventTriggerMatchesTagOrLayerOnce()
    {
        // No scene is loaded here. The trigger ignores the untagged crate, counts the player's
        // enter once and adds nothing for the exit or ForceInvoke, as onlyPlayOnce holds.
        GameEventTrigger trigger = Make<GameEventTrigger>("Trigger");
        int enters = 0, exits = 0;
        trigger.onTriggerEnter.AddListener(() => enters++);
        trigger.onTriggerExit.AddListener(() => exits++);
        BoxCollider crate = Make<BoxCollider>("Crate");
        crate.gameObject.layer = LayerMask.NameToLayer("Draggable");
        BoxCollider player = Make<BoxCollider>("Player");
        player.tag = "Player";
        trigger.SendMessage("OnTriggerEnter", crate);
        trigger.SendMessage("OnTriggerEnter", player);
        trigger.SendMessage("OnTriggerExit", player);
        trigger.ForceInvoke();
        Assert.Equal(1, enters);
        Assert.Equal(0, exits);

        // Once the trigger is repeatable and checks the layer mask, the crate's exit counts and
        // the plain Other collider's enter does not, while ForceInvoke fires the enter event
        // again.
        trigger.onlyPlayOnce = false;
        trigger.checkLayer = true;
        trigger.checkLayerMask = 1 << 8;
        trigger.SendMessage("OnTriggerExit", crate);
        trigger.SendMessage("OnTriggerEnter", Make<BoxCollider>("Other"));
        trigger.ForceInvoke();
        Assert.Equal(2, enters);
        Assert.Equal(1, exits);
    }

    [Fact]
    public void TrashDestroysDraggablesButTheRobot()
    {
        Load("developer_sandbox");
        Block block = AddBlock("Destroyed");
        TrashTrigger trash = Make<TrashTrigger>("Trash");
        trash.destructionClip = Clip("crunch");
        GucciPhysicsObject prop = Prop(1);
        prop.gameObject.layer = LayerMask.NameToLayer("Draggable");
        GameObject wall = Make<BoxCollider>("Wall").gameObject;
        // Objects without a collider get a BoxCollider so the trigger message has one to pass.
        foreach (GameObject g in new[] { prop.gameObject, RM.robot.gameObject, wall })
            trash.SendMessage("OnTriggerEnter", g.GetComponent<Collider>() ?? g.AddComponent<BoxCollider>());
        // Only the Draggable prop is destroyed, which plays the destruction clip and runs its
        // block once; the robot and the plain wall survive.
        Assert.NotNull(Playing(trash.destructionClip));
        Step();
        Assert.True(prop == null);
        Assert.True(RM.robot != null && wall != null);
        Assert.Equal(1, block.executionCount);
    }

    [Fact]
    public void CollisionSoundScalesWithSpeedAndMovesParticles()
    {
        Load("developer_sandbox");
        CollisionSound sound = Make<Rigidbody>("Can").gameObject.AddComponent<CollisionSound>();
        // With no clip set, the clip comes from the GameManager default after a step. Impacts
        // slower than 3 make no sound.
        sound.MinCollisionSpeed = 3;
        Step();
        Assert.Same(RM.gameManager.defaultCollisionSound, sound.Clip);
        Collision soft = new Collision { relativeVelocity = new Vector3(2, 0, 0) };
        sound.SendMessage("OnCollisionEnter", soft);
        Assert.False(sound.Audio.isPlaying);

        // Unlike the silent hit at 2, this hit at speed 6 plays at volume 0.75. It moves the
        // impact particles to the contact point at start size 0.85 and emits one particle.
        Collision hit = new Collision { relativeVelocity = new Vector3(0, 6, 0), contacts = new[] { new ContactPoint { point = new Vector3(1, 2, 3) } } };
        sound.SendMessage("OnCollisionEnter", hit);
        Assert.True(sound.Audio.isPlaying);
        Near(0.75f, sound.Audio.volume);
        Near(new Vector3(1, 2, 3), RM.impactParticles.transform.position);
        Near(0.85f, RM.impactParticles.startSize);
        Assert.Equal(1, RM.impactParticles.particleCount);
    }
}
