/*
 * At start, destroys its own GameObject when the first EventSystem found in the scene is not the
 * one on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ForceOneEventSystem : MonoBehaviour {
    EventSystem _eventSystem;
    void Start()
    {
        _eventSystem = FindObjectOfType<EventSystem>();
        if(_eventSystem != GetComponent<EventSystem>())
        {
            Debug.LogWarning("I WAS FORcED TO DELETE SELF BC THERS ANOTHER EVENTSYSTEM");
            Destroy(gameObject);
        }
    }
}
