/*
 * Fires UnityEvents when a collider enters or leaves this trigger, provided the collider has the
 * checked tag or, with layer checking on, sits on a layer in the mask. With onlyPlayOnce, the
 * first event of any kind, including ForceInvoke, blocks every later one.
 */
using UnityEngine;
using UnityEngine.Events;

public class GameEventTrigger : MonoBehaviour {

    public bool onlyPlayOnce = true;
    bool _hasPlayed;

    public string checkTag = "Player";
    public UnityEvent onTriggerEnter;
    public UnityEvent onTriggerExit;

    public bool checkLayer;
    public LayerMask checkLayerMask;

    void OnTriggerEnter(Collider c)
    {
        if (onlyPlayOnce && _hasPlayed)
            return;

        // OR-ing the object's layer bit into the mask leaves the mask unchanged only when that bit
        // is already set; layer 8 passes exactly when bit 8 is in the mask.
        if(c.CompareTag(checkTag) || (checkLayer && (checkLayerMask == (checkLayerMask | (1 << c.gameObject.layer)))))
        {
            onTriggerEnter.Invoke();
            _hasPlayed = true;
        }
    }

    void OnTriggerExit(Collider c)
    {
        if (onlyPlayOnce && _hasPlayed)
            return;

        if (c.CompareTag(checkTag) || (checkLayer && (checkLayerMask == (checkLayerMask | (1 << c.gameObject.layer)))))
        {
            onTriggerExit.Invoke();
            _hasPlayed = true;
        }
    }
    public void ForceInvoke()
    {
        if (onlyPlayOnce && _hasPlayed)
            return;
        
        onTriggerEnter.Invoke();
        _hasPlayed = true;
    }
    
}
