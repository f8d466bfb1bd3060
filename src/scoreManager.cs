using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// Persistent singleton, as ReplayManager is, holding the run's times and restarts. Winning the last
/// level completes the run and stores it as the personal best when it is better.
/// </summary>
public class scoreManager : MonoBehaviour
{
    public static scoreManager instance;

    public float totalTime;                 //every attempt of the run, in seconds
    public int deathCount;                  //restarts of the run
    public Dictionary<int, float> levelTimes = new Dictionary<int, float>();

    void Awake()
    {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void incrementDeathCounter()
    {
        deathCount++;
    }

    public void updateTotalTime(float t)
    {
        totalTime += t;
    }

    public void updateTime(int level, float t)
    {
        levelTimes[level] = t;
        // The last level sits just before the high-score scene at the end of the build.
        if (level == SceneManager.sceneCountInBuildSettings - 2)
        {
            // GameManager adds the winning attempt to the total only after this call.
            float runTime = totalTime + t;
            if (!PlayerPrefs.HasKey("time") || runTime < PlayerPrefs.GetFloat("time"))
            {
                PlayerPrefs.SetFloat("time", runTime);
                PlayerPrefs.SetFloat("restarts", deathCount);
            }
        }
    }
}
