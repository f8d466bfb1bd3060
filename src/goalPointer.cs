/*
 * Moves this object onto the currently selected UI element each frame, and reselects
 * StartingButton whenever nothing is selected.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class goalPointer : MonoBehaviour {

    EventSystem eventSystem;

    public GameObject StartingButton;

    void Awake()
    {
        eventSystem = EventSystem.current;
    }

    void Update()
    {
        if(eventSystem.currentSelectedGameObject != null)
            transform.position = eventSystem.currentSelectedGameObject.transform.position;
        else
            eventSystem.SetSelectedGameObject(StartingButton);
    }

}
