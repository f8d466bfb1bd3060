/*
 * One leaderboard row: waitToLoad blanks time and deaths and shows "Loading", and loadingText
 * takes name, deaths, then time.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreContainer : MonoBehaviour
{

    public Text name;
    public Text deathcount;
    public Text time;
	
    public void waitToLoad()
    {
        time.text = string.Empty;
        deathcount.text = string.Empty;
        name.text = "Loading";
    }

    public void loadingText(string n, string d, string t)
    {
        time.text = t;
        deathcount.text = d;
        name.text = n;
    }
}
