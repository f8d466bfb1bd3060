/*
 * Runs a level's clock, buzz bar, win and loss screens, and the space and escape keys. Start
 * subscribes win and lose to the player's events, unless the persistent ReplayManager is in replay
 * mode; then it destroys the player and spawns the recorded runs. Each levelObject's
 * activateObject is also hooked to player.start. Update calls uiTimer and then inputControl every
 * frame. The playerWin and transitioning flags, set by win and by the space handler, decide which
 * branch a space press takes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Found once in Start; its active, dampenStrength and chargeOut fields are read every frame.
    /// </summary>
    playerMovement player;
    /// <summary>
    /// Seconds counted only while player.active. It is sent to the score manager on win or loss,
    /// and the space handler treats a value above 0.01 as a started run.
    /// </summary>
    public float counter;
    /// <summary>
    /// Counts every frame, so a replay can be skipped only after one second in the scene.
    /// </summary>
    public float lazyReplayTimer;
    GameObject goalRing;

    public Text text;
    public Slider s;             //slider for the buzz bar
    public Image sliderFill;            //image fill for buzz bar
    public GameObject confetti;         //confetti particle system
    public GameObject clappyHands;      //hand thats clapping
    public GameObject spaceToContinue;
    public string[] victory;            //array of victory lines
    public string[] tryAgain;           //array of loss lines
    public GameObject victoryText;      //the object that shows the words at the end
    public GameObject replayOverlay;    //the replaying now, press enter to stop the replay
    public GameObject escapeToQuit;     //hit escape to quit back to main menu

    bool playerWin;
    cameraPositionManager cam;

    /// <summary>
    /// Holds the running EscapeGame coroutine; while it is non-null, Escape cannot start a second
    /// one.
    /// </summary>
    IEnumerator escaping;
    /// <summary>
    /// Set once a fade-out starts, so later space presses cannot start another.
    /// </summary>
    bool transitioning;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<playerMovement>();

        goalRing = GameObject.FindGameObjectWithTag("goalRing");
        // Hidden until setCelebrationUI or win shows it.
        goalRing.SetActive(false);

        spaceToContinue.SetActive(true);
        //if this is the replay level...
        if (ReplayManager.instance != null && ReplayManager.instance.replayMode)
        {
            Destroy(player.gameObject);
            ReplayManager.instance.spawnReplays();
            replayOverlay.SetActive(true);
        }
        else
        {
            player.win += win;
            player.lose += lose;

            Invoke("hideReplay", 0.01f);
        }

        // Time.timeScale is global and survives scene loads, so it is reset here.
        Time.timeScale = 1;
        foreach (levelObject levObject in FindObjectsOfType<levelObject>())
        {
            player.start += levObject.activateObject;
        }

        cam = FindObjectOfType<cameraPositionManager>();

        escapeToQuit.SetActive(false);
    }

    void hideReplay()
    {
        replayOverlay.SetActive(false);
    }

    void setCelebrationUI()
    {
        // The offsets scale with half the camera's view height: a size of 5 moves the confetti up
        // 5.25 and the hands down 6.05. They add to the current position, so each call shifts the
        // objects further.
        float conf_pos = Camera.main.orthographicSize;
        confetti.transform.localPosition += Vector3.up * (conf_pos + .25f);
        goalRing.SetActive(true);
        clappyHands.transform.localPosition -= Vector3.up * (1.05f + conf_pos);
        // Hidden here, but win shows the hands again right after this call.
        clappyHands.SetActive(false);
    }

    public void Update()
    {
        uiTimer();
        inputControl();
    }

    public void uiTimer()                   //timer stuff
    {
        lazyReplayTimer += Time.deltaTime;
        if (player.active)
        {
            counter += Time.deltaTime;
            float sec = Mathf.Floor(counter);
            // Example: counter 12.347 gives sec = 12 and hecs = floor(1234.7 % 100) = 34, shown as
            // "Time: 12.34".
            float hecs = Mathf.Floor((counter * 100) % 100);

            if (text != null)
            {
                text.text = "Time: " + sec + "." + hecs.ToString("00");
            }
            // The player clamps dampenStrength to 0–100, so dividing by 100 maps it to 0–1.
            s.value = player.dampenStrength / 100;
            sliderFill.color = player.chargeOut ? Color.red : Color.green;      //sets the color of the slider based on chargeout
        }

        // Once hidden, the space hint stays off, because only Start turns it on.
        if (player.active || (ReplayManager.instance != null && ReplayManager.instance.replayMode))
        {
            spaceToContinue.SetActive(false);
        }
    }

    public void inputControl()              //restart game and such
    {
        if (Input.GetKeyDown(KeyCode.Escape) && escaping == null)
        {
            escaping = EscapeGame();
            StartCoroutine(escaping);
        }
        // The branches are checked in order, and a single press runs at most one of them.
        if (Input.GetKeyDown("space"))
        {  //restarts game when spaceBar is pressed
            // After a win with replays on, fades to the build index two below the current one.
            if (playerWin && ReplayManager.instance != null && Settings.replayOn && !transitioning)
            {
                transitioning = true;
                StartCoroutine(screenTransition.instance.fadeOut(Application.loadedLevel - 2, 0.055f));
            }
            else if (ReplayManager.instance != null && ReplayManager.instance.replayMode && !transitioning && lazyReplayTimer > 1f)
            {
                // Clears the recorded runs and leaves replay mode, then fades to the index one
                // below the current one.
                ReplayManager.instance.replayList.Clear();
                transitioning = true;
                StartCoroutine(screenTransition.instance.fadeOut(Application.loadedLevel - 1, 0.055f));
                ReplayManager.instance.replayMode = false;
            }
            else if (!player.active && counter > 0.01f && !transitioning)
            {
                if (scoreManager.instance != null)
                {
                    scoreManager.instance.incrementDeathCounter();
                }
                SceneManager.LoadScene(Application.loadedLevelName);
            }
			else if(!player.active && !playerWin && ReplayManager.instance != null)
			{
				player.activate();
			}
        }
    }

    IEnumerator EscapeGame()
    {
        float t = 0;
        // The prompt appears after half a second; holding Escape at any time in the next two
        // seconds quits to scene 0.
        yield return new WaitForSeconds(.5f);
        escapeToQuit.SetActive(true);
        while (t < 2)
        {
            t += Time.deltaTime;
            if (Input.GetKey(KeyCode.Escape))
            {
                if (scoreManager.instance != null)
                {
                    // Destroying the persistent managers lets fresh ones take over instance, since
                    // ReplayManager.Awake keeps only the first one.
                    Destroy(scoreManager.instance.gameObject);
                }
                if (ReplayManager.instance != null)
                {
                    Destroy(ReplayManager.instance.gameObject);
                }
                SceneManager.LoadScene(0);
                escaping = null;
            }
            yield return null;
        }
        // Escape was not held during the window, so the prompt hides and Escape can start a new
        // try.
        escapeToQuit.SetActive(false);
        escaping = null;
    }

    void win()
    {
        if (scoreManager.instance != null)
        {
            // Saves the finished level's index with the clock value.
            scoreManager.instance.updateTime(Application.loadedLevel, counter);
            scoreManager.instance.updateTotalTime(counter);
        }
        setCelebrationUI();
        playerWin = true;
        goalRing.SetActive(true);
        confetti.SetActive(true);
        victoryText.SetActive(true);
        clappyHands.SetActive(true);
        // The upper bound is exclusive, so the index runs from 0 to Length − 1.
        int victoryIndex = Random.Range(0, victory.Length);
        if (ReplayManager.instance != null)
        {
            // The next GameManager.Start sees this flag and spawns replays instead of the player.
            ReplayManager.instance.replayMode = true;
        }
        victoryText.GetComponentsInChildren<Text>()[0].text = victory[victoryIndex];       //sets the text to be the random victory string
        // Unsubscribing both handlers means only the first outcome of the run is handled.
        player.win -= win;
        player.lose -= lose;
    }
    void lose()
    {
        if (scoreManager.instance != null)
        {
            scoreManager.instance.updateTotalTime(counter);
        }
        victoryText.SetActive(true);
        int loseIndex = Random.Range(0, tryAgain.Length);
        victoryText.GetComponentsInChildren<Text>()[0].text = tryAgain[loseIndex];
        victoryText.GetComponent<AudioSource>().Play();
        // A loss sets the second Text child to the restart prompt; win leaves it as it is.
        victoryText.GetComponentsInChildren<Text>()[1].text = "- hit space to restart -";
        player.win -= win;
        player.lose -= lose;

    }
}
