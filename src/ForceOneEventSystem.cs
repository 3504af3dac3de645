using UnityEngine;
using UnityEngine.EventSystems;

public class ForceOneEventSystem : MonoBehaviour {
    EventSystem _e;
    void Start()
    {
        _e = FindObjectOfType<EventSystem>();
        // Removes this whole object when the EventSystem found first is not its own, so only one
        // stays active.
        if(_e != GetComponent<EventSystem>())
        {
            Debug.LogWarning("I WAS FORcED TO DELETE SELF BC THERS ANOTHER EVENTSYSTEM");
            Destroy(gameObject);
        }
    }
}
