/*
 * Shows the saved best time and retry count from PlayerPrefs, removing its own object when no time
 * is saved.
 */
using UnityEngine;
using UnityEngine.UI;

public class PersonalBest : MonoBehaviour
{
    public Text timeUI;
    public Text restartsUI;
    // Use this for initialization
    void Start()
    {
        if (PlayerPrefs.HasKey("time"))
        {
            restartsUI.text = "retries: " + PlayerPrefs.GetFloat("restarts", 100000);
            // Example: 83.456 seconds gives min 1, sec 23, hecs 45, shown as "01:23:45".
            float time = PlayerPrefs.GetFloat("time", 100000);
            float min = Mathf.Floor(time / 60);
            float sec = Mathf.Floor(time % 60);
            float hecs = Mathf.Floor((time*100) % 100);
            timeUI.text = "time:   " + min.ToString("00") + ":"+ sec.ToString("00") +":"+hecs.ToString("00");

        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Clears both saved values, so the next Start destroys this object.
    /// </summary>
    [ContextMenu("reset score")]
    public void ResetScore()
    {
        PlayerPrefs.DeleteKey("time");
        PlayerPrefs.DeleteKey("restarts");
    }
}
