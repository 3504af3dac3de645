/*
 * A physics prop that reacts to player actions: picking up, dropping, destroying, saving, reading
 * and hitting the robot. Most actions run a Fungus block chosen by index, but only after a random
 * roll against chanceToPlayBlock succeeds and only when no block is already running. Reading
 * builds a Note from the override strings or from a NoteData row and passes it to the reading UI.
 * Props that can become music are held by a FixedJoint until first picked up, and tapes report
 * being thrown from a drop until their next contact.
 */
using UnityEngine;
using Google2u;
using UnityEngine.Events;

[RequireComponent(typeof(CollisionSound))]
[RequireComponent(typeof(Rigidbody))]
public class GucciPhysicsObject : MonoBehaviour {

    public enum Template
    {
        Generic,
        Unique,
        Trash,
        Music,
        None
    }

    [HideInInspector]
    public bool isReadable;
    [HideInInspector]
    public NoteData.rowIds noteData;
    [HideInInspector]
    public bool editorNoteOverride;

    [HideInInspector]
    public int onPickupBlockIndex = -1;
    [HideInInspector]
    public int onDestroyBlockIndex = -1;

    [HideInInspector]
    public int onSaveBlockIndex = -1;

    [HideInInspector]
    public int onDropBlockIndex = -1;

    [HideInInspector]
    public int onHitRobotBlockIndex = -1;

    [Range(0,1)]
    public float chanceToPlayBlock = 0.25f;

    /// <summary>
    /// The field is private and set only here, so GetTemplate always returns Unique.
    /// </summary>
    Template template = Template.Unique;

    public bool canBeConvertedIntoMusic;
    public AudioClip convertedClip;

    public UnityEvent onPickupAction;


    public Vector3 fileSpawnPosition;

    public bool cannotBePickedUp;

    FixedJoint _fixedJoint;
    Rigidbody _r;
    [HideInInspector]
    public string _noteOverrideName = "Note Override Name";
    [HideInInspector]
    public string _noteOverrideText = "Note Override Text";

    public bool thisIsATape;

    bool thrown;
	void Start () {
        _r = GetComponent<Rigidbody>();
        // The joint has no connected body, so it fixes the prop in world space until
        // OnPlayerPickup removes it.
        if(canBeConvertedIntoMusic)
         _fixedJoint = gameObject.AddComponent<FixedJoint>();
	}
	
	void Update () {
	    
	}

    public Template GetTemplate()
    {
        return template;
    }
    #region PUBLIC_GUCCI
    public bool GetReadable()
    {
        return isReadable;
    }
    public void OnRead()
    {
        Note note = new Note();

        if (editorNoteOverride)
        {
            note.noteName = _noteOverrideName;
            note.noteText = _noteOverrideText;
        }
        else
        {
            NoteDataRow nData = NoteData.Instance.GetRow(noteData);
            note.noteName = nData._Name;
            note.noteText = nData._Text;
        }
        note.gPhys = this;
        RM.readingUI.SetCurrentNote(note);
    }

    bool CheckRandomness()
    {
        // With the default chance of 0.25, a draw of 0.1 runs the block and a draw of 0.6 does
        // not, so about one action in four runs its block.
        float ans = Random.Range(0f,1f);
        if(chanceToPlayBlock > ans)
            return true;

        return false;
    }

    public void OnExtractFile()
    {

    }

    public void OnPlayerPickup()
    {

        FixedJoint j = GetComponent<FixedJoint>();
        if(j != null)
        {
            Destroy(j);
        }
        
        // Kinematic props are handed to physics on pickup unless cannotBePickedUp is set; in that
        // case they stay kinematic.
        if (GetComponent<Rigidbody>().isKinematic && !cannotBePickedUp)
        {
            GetComponent<Rigidbody>().isKinematic = false;
        }

        if(onPickupAction != null)
            onPickupAction.Invoke();

        if(CheckRandomness())
            ExecuteBlock(onPickupBlockIndex);
    }

    public void OnHitRobot()
    {
        if (CheckRandomness())
            ExecuteBlock(onHitRobotBlockIndex);
    }
    public void OnPlayerDrop()
    {
        if (CheckRandomness())
            ExecuteBlock(onDropBlockIndex);

        if(thisIsATape)
            thrown = true;
    }


    void OnCollisionStay(Collision c)
    {
        // Any contact after a drop clears the flag, so GetThrown returns true only from a tape's
        // drop until its next contact.
        if (thrown && thisIsATape)
        {
            thrown = false;
        }
    }

    public bool GetThrown()
    {
        return thrown;
    }
    
    public void OnPlayerDestroy()
    {
        if (CheckRandomness())
            ExecuteBlock(onDestroyBlockIndex);
    }

    public void OnPlayerSave()
    {
        if (CheckRandomness())
            ExecuteBlock(onSaveBlockIndex);
    }
    #endregion
   
    void ExecuteBlock(int index)
    {
        // Skipping while a block runs stops prop reactions from starting on top of a running
        // block.
        if(!Utils.IsBlockRunning())
            Utils.ExecuteBlock(index, false);
    }

    void OnValidate()
    {
        // Runs in the editor whenever the component changes and puts the object on the Draggable
        // layer.
        gameObject.layer = LayerMask.NameToLayer("Draggable");
    }

    void OnDrawGizmos()
    {
        if (isReadable)
        {
            Gizmos.DrawIcon(transform.position, "Readable.psd");
        }

        if (canBeConvertedIntoMusic)
            Gizmos.DrawWireSphere(transform.position + fileSpawnPosition , 0.05f);
    }
}
