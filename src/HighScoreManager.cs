/*
 * Keeps an online leaderboard on a web service. Start downloads the entries into highScoreList and
 * the row widgets, and submitName uploads the current run if the name is free. Time and deaths are
 * packed into one integer, which is subtracted from 2,000,000,000 so shorter runs give larger
 * stored numbers. On download, interpretResults reverses the packing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class HighScoreManager : MonoBehaviour
{
    /// <summary>
    /// Replaced on each download; nameAvailable checks names against the last list received.
    /// </summary>
    public HighScore[] highScoreList;
    public ScoreContainer[] rows;           //the rows of the high-score screen
    public InputField nameField;             //where the player types a name
    public Text errorText;

    void Start()
    {
        DownloadHighscores();
    }

    /// <summary>
    /// The submit button: a free name uploads the run's total seconds and restarts.
    /// </summary>
    public void submitName()
    {
        // A name counts as taken only on an exact, case-sensitive match.
        if (!nameAvailable(nameField.text))
        {
            errorText.text = "error: name taken";
        }
        else if (scoreManager.instance == null)
        {
            errorText.text = "error: no run to submit";
        }
        else
        {
            // Total time is cut down to whole seconds before it is packed.
            StartCoroutine(AddNewHighscore(nameField.text, (int)scoreManager.instance.totalTime, scoreManager.instance.deathCount, errorText));
        }
    }

    const int largestNumEncoding = 2000000000;
    /// <summary>
    /// Deaths take the lowest three decimal digits of the packed score.
    /// </summary>
    const int maxDeathCount = 1000;                    //no one should have greater than 1000 on any level...

    const string privateCode = "YOUR_DREAMLO_PRIVATE_CODE";  //super secret
    const string publicCode = "YOUR_DREAMLO_PUBLIC_CODE";    //can share
    const string webURL = "http://dreamlo.com/lb/";

    public bool nameAvailable(string name)
    {
        for (int i = 0; i < highScoreList.Length; i++)
        {
            if (highScoreList[i].name == name)
            {
                return false;
            }
        }
        return true;
    }

    public IEnumerator AddNewHighscore(string username, int time, int deathcount, Text errorText)
    {
        // 1000 or more deaths would spill into the time digits, so nothing is uploaded.
        if (maxDeathCount <= deathcount)
        {
            Debug.LogError("too many deaths");
            errorText.text = "error: too many deaths";
            yield return null;
        }
        else
        {
            //score is time * maxdeathcount + deathcount and is stored in a 10 digit number
            int score = deathcount;
            score += (time * maxDeathCount);
            // Example: 95 s and 7 deaths give 95 × 1000 + 7 = 95007, stored as 1,999,904,993.
            score = largestNumEncoding - score;
            // The username is URL-escaped because it forms one path segment.
            WWW www = new WWW(webURL + privateCode + "/add/" + WWW.EscapeURL(username) + "/" + score);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                print("Upload Successful");
                // Downloads again so the rows show the new entry.
                DownloadHighscores();
            }
            else
            {
                errorText.text = "error: " + www.error;
                throw new System.Exception("Error Uploading: " + www.error);
            }
        }
    }

    public void DownloadHighscores()
    {
        foreach (ScoreContainer row in rows)
        {
            // Each row shows "Loading" until the download finishes.
            row.waitToLoad();
        }
        // Started by name, so the string overload passes errorText as the coroutine's only
        // argument.
        StartCoroutine("DownloadHighscoresFromDataBase", errorText);
    }

    public IEnumerator DownloadHighscoresFromDataBase(Text errorText)
    {
        WWW www = new WWW(webURL + publicCode + "/pipe/");
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            interpretResults(www.text);
            for (int i = 0; i < rows.Length; i++)
            {
                // Rows beyond the number of entries are blanked.
                if (i < highScoreList.Length)
                    rows[i].loadingText(highScoreList[i].name, highScoreList[i].deaths.ToString(), highScoreList[i].time.ToString());
                else
                    rows[i].loadingText("", "", "");
            }
        }
        else
        {
            errorText.text = "error: " + www.error;
            throw new System.Exception("Error Uploading: " + www.error);
        }
    }

    void interpretResults(string response)
    {
        // Each non-empty line is one entry with pipe-separated fields; only the first two are
        // read.
        string[] entryList = response.Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
        highScoreList = new HighScore[entryList.Length];
        for (int i = 0; i < entryList.Length; i++)
        {
            string[] individualEntry = entryList[i].Split(new char[] { '|' });
            string username = individualEntry[0];
            int score = -1;
            int.TryParse(individualEntry[1], out score);
            int leaderboardScore = (largestNumEncoding - score);
            // Decoding 1,999,904,993 gives back 95007, which is 95 seconds and 7 deaths.
            highScoreList[i] = new HighScore(username, leaderboardScore / maxDeathCount, leaderboardScore % maxDeathCount);
        }
    }
}

[System.Serializable]
public class HighScore
{
    public string name;
    public int deaths;
    public float time;

    public HighScore(string n, int t, int d)
    {
        name = n;
        time = t;
        deaths = d;
    }
}
