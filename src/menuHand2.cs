/*
 * Plays the menu hand animation, lets Space skip it after 0.1 seconds, and then fades out and
 * reloads the current level.
 */
using UnityEngine;

public class menuHand2 : MonoBehaviour {
    
    public GameObject EventManager;

    bool canSkip;
    
    public void startAnimation()
    {
        Invoke("canSkipTrue" , 0.1f);
        EventManager.SetActive(false);
        GetComponent<Animator>().Play("menuHandNimation2");
    }
    void canSkipTrue()
    {
        canSkip = true;
    }
    void Update()
    {
        if (canSkip && Input.GetKeyDown(KeyCode.Space))
        {
            GetComponent<Animator>().StopPlayback();
            transition();
            // Clearing canSkip stops later Space presses from starting another fade.
            canSkip = false;
        }
    }
    public void transition()
    {
        StartCoroutine(screenTransition.instance.fadeOut(Application.loadedLevel, 0.055f));
    }
}
