/*
 * Holds pickup and read flags and a UnityEvent for pickup.
 */
using UnityEngine;
using UnityEngine.Events;

public class GucciObject : MonoBehaviour
{
    public bool hasPickupEvent;
    public bool hasReadEvent;
    public UnityEvent onPickup;




    #region Read Events

    public void OnRead()
    {

    }
    #endregion
}
