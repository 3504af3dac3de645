/*
 * Forwards a trigger call to its PlayerInterface, which opens it if it is closed.
 */
using UnityEngine;

public class PlayerInterfaceTrigger : MonoBehaviour
{
    public PlayerInterface interfaceToTrigger;

    public void OnTrigger()
    {
        interfaceToTrigger.OnPlayerInteract();
    }
}
