using UnityEngine;
using UnityEngine.EventSystems;

public class goalPointer : MonoBehaviour {

    EventSystem e;

    public GameObject StartingButton;

    void Awake()
    {
        e = EventSystem.current;
    }

    void Update()
    {
        // The pointer follows the selected UI element. If the selection is lost, StartingButton is
        // reselected, so the pointer has a target again on the next frame.
        if(e.currentSelectedGameObject != null)
            transform.position = e.currentSelectedGameObject.transform.position;
        else
            e.SetSelectedGameObject(StartingButton);
    }

}
