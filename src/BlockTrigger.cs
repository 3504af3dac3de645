/*
 * Runs a configured block when the player enters this object's trigger collider, or when
 * ForceConvo is called. Both paths share the play-once flag and the canExecute gate.
 */
using UnityEngine;

public class BlockTrigger : MonoBehaviour 
{
    [Block]
    public int _onTriggerEnterBlockIndex;
    bool _hasPlayed;
    public bool playWhenRobotFrozen;
    public bool onlyPlayOnce = true;
    [HideInInspector]
    public bool canExecute = true;
	void OnEnable()
    {
        if(this.GetComponent<Collider>() != null)
            this.GetComponent<Collider>().isTrigger = true;
    }

	void OnTriggerEnter(Collider c)
    {
        // Rejects before the tag check when any of these hold: already played with onlyPlayOnce,
        // Utils reporting a block running, RM.robot starting frozen in place without
        // playWhenRobotFrozen, or canExecute cleared.
        if ((_hasPlayed && onlyPlayOnce) || Utils.IsBlockRunning() || (RM.robot != null && RM.robot.startFrozenInPlace && !playWhenRobotFrozen) || !canExecute)
            return;
        if (c.CompareTag("Player"))
        {
            Debug.Log("Player hit trigger " + gameObject.name);
            if (_onTriggerEnterBlockIndex >= 0)
                Utils.ExecuteBlock(_onTriggerEnterBlockIndex, true);
            // A negative index still marks the trigger as played.
            _hasPlayed = true;
        }
    }

    public void ForceConvo()
    {
        if ((_hasPlayed && onlyPlayOnce) || !canExecute)
            return;
        if (_onTriggerEnterBlockIndex >= 0)
            Utils.ExecuteBlock(_onTriggerEnterBlockIndex, true);
        _hasPlayed = true;
    }

}
