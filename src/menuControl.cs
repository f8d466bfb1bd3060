/*
 * Controls the menu. On WebGL it shows HighScoreOff, and elsewhere HighScoreOn. Escape quits,
 * space plays the hand animation, and switchToMenuCor moves the camera to camMenuPos before
 * enabling EventManager.
 */
using UnityEngine;
using System.Collections;

public class menuControl : MonoBehaviour
{

    public Vector3 camMenuPos;
    public GameObject EventManager, HighScoreOn, HighScoreOff;

    void Start()
    {
        HighScoreOff.SetActive(Application.platform == RuntimePlatform.WebGLPlayer);
        HighScoreOn.SetActive(Application.platform != RuntimePlatform.WebGLPlayer);
        EventManager.SetActive(false);
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        if (Input.GetKeyDown("space"))
        {
            GetComponent<Animator>().Play("handMovementAnimation");
        }
    }

    public void Quit()
    {
        Application.Quit();
    }

    public IEnumerator switchToMenuCor()
    {
        Camera cam = Camera.main;
        while (Vector3.Distance(cam.gameObject.transform.position, camMenuPos) > .1f)
        {
            // Each frame covers deltaTime × 4 of the remaining distance, about 6.7% at 60 fps. The
            // loop ends within 0.1 units of the target.
            cam.gameObject.transform.position = Vector3.Lerp(cam.gameObject.transform.position, camMenuPos, Time.deltaTime * 4);
            yield return null;
        }
        EventManager.SetActive(true);
    }

    public void transition(string s)
    {
        Application.LoadLevel(s);
    }
}
