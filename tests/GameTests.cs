/*
 * Plays scenes end to end through the engine host: each test opens a scene by build index with
 * Open, drives keys and axes through Host, lets time pass with Run, Frame or Until, and then
 * asserts on objects found by name or type. The static helpers of Play (Open, Find, Press, Text,
 * Crash, Until, Won, RestartAndWin) do the setup and waiting. The tests treat input set with
 * SetKey or SetAxis as held until they set it again. Singletons such as ReplayManager.instance and
 * scoreManager.instance, along with Settings and PlayerPrefs, are read after the scene loads that
 * a test triggers.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;
using static Play;

public class GameTests
{
    [Fact]
    public void FlyingALevelToTheGoalWins()
    {
        Open(2);
        playerMovement player = Find<playerMovement>("hand");
        Press("space");
        Assert.True(player.active);
        Host.SetAxis("Vertical", 1);
        Host.Run(0.1f);
        // Assert.Equal with a precision rounds both values to that many decimals, so after 0.1 s
        // of full up input the z angle must round to 78.00.
        Assert.Equal(78, player.transform.eulerAngles.z, 2);
        Host.SetAxis("Vertical", -1);
        Host.Run(0.1f);
        Host.SetAxis("Vertical", 0);
        // Vertical is released before z is pressed, so the single frame checked below has boost as
        // its only input.
        Host.SetKey("z", true);
        Host.Frame();
        Assert.Equal(7.5f, player.getVelocity(), 3);
        Host.SetKey("z", false);
        Host.Run(0.5f);
        // The pattern needs "0." followed by exactly two digits, so the timer shows hundredths
        // and, at this point of the run, less than one second.
        Assert.Matches(@"^Time: 0\.\d\d$", Text("Timer"));

        Until(Won);
        GameManager game = Object.FindObjectOfType<GameManager>();
        Assert.True(Find<Transform>("confetti").gameObject.activeSelf);
        Assert.True(Find<Transform>("clappyHands").gameObject.activeSelf);
        Assert.True(Find<Transform>("goalRing").gameObject.activeSelf);
        // levelTimes is read at index 2, the index Open was given, and with one level played the
        // total equals that level's time.
        Assert.Equal(game.counter, scoreManager.instance.levelTimes[2]);
        Assert.Equal(game.counter, scoreManager.instance.totalTime);
    }

    [Fact]
    public void TheTimerShowsSecondsAndHundredths()
    {
        Open(2);
        Press("space");
        // Setting the counter skips the wait; the next frame's text reads 4.02 rather than 4.00,
        // so that frame's time is counted before the text is written.
        Object.FindObjectOfType<GameManager>().counter = 4.003f;
        Host.Frame();
        Assert.Equal("Time: 4.02", Text("Timer"));
    }

    [Fact]
    public void TheChargeBarTurnsRedBelowOneAndGreenOnlyAboveNinetyNine()
    {
        Open(2);
        playerMovement player = Find<playerMovement>("hand");
        player.regainCharge = 0;
        Press("space");
        player.dampenStrength = 0.5f;
        Host.Frame();
        // The slider shows the charge over 100: a charge of 0.5 gives 0.005, compared to four
        // decimals.
        Assert.Equal(0.005f, Find<UnityEngine.UI.Slider>("chargeBar").value, 4);
        Assert.Equal(Color.red, Find<UnityEngine.UI.Image>("chargeFill").color);
        // A charge of 99 still gives red and 99.5 gives green, so the switch to green lies between
        // those two values.
        player.dampenStrength = 99;
        Host.Frame();
        Assert.Equal(Color.red, Find<UnityEngine.UI.Image>("chargeFill").color);
        player.dampenStrength = 99.5f;
        Host.Frame();
        Assert.Equal(Color.green, Find<UnityEngine.UI.Image>("chargeFill").color);
    }

    [Fact]
    public void CrashingShowsTryAgainAndSpaceRestarts()
    {
        Open(2);
        playerMovement player = Find<playerMovement>("hand");
        Crash();
        Assert.Contains(Text("line"), Object.FindObjectOfType<GameManager>().tryAgain);
        Assert.False(Find<AudioSource>("backgroundMusic").isPlaying);
        Assert.Same(player.hurtHand, player.GetComponentInChildren<SpriteRenderer>().sprite);
        // The position right after the crash is kept to show that the hand still moves during the
        // next 1.1 s.
        Vector3 shaken = player.transform.position;
        Host.Run(1.1f);
        Assert.NotEqual(shaken, player.transform.position);

        Press("space");
        Assert.Equal(1, scoreManager.instance.deathCount);
        // A restart loads a fresh hand, so the component found now is a different object.
        Assert.NotSame(player, Find<playerMovement>("hand"));
        Assert.True(Find<AudioSource>("backgroundMusic").isPlaying);

        // With no replay manager present, space still restarts after a crash.
        Crash();
        // Destroy only queues the object and the next line clears the static field, so the frame
        // below runs with no replay manager.
        Object.Destroy(ReplayManager.instance.gameObject);
        ReplayManager.instance = null;
        Host.Frame();
        Press("space");
        Assert.Equal(2, scoreManager.instance.deathCount);
    }

    [Fact]
    public void AWinReplaysEachRunOfTheLevelThenGoesOn()
    {
        Open(3);
        // One crash and one winning run give two recorded runs, which the win plays back as two AI
        // hands in the same scene, with the camera following the second hand found.
        Crash();
        RestartAndWin();
        Press("space");
        Until(() => Object.FindObjectsOfType<aiHand>().Length > 0);
        aiHand[] hands = Object.FindObjectsOfType<aiHand>();
        Assert.Equal(3, Application.loadedLevel);
        Assert.Equal(2, hands.Length);
        Assert.Null(Object.FindObjectOfType<playerMovement>());
        Assert.Same(hands[1].transform, Object.FindObjectOfType<CinemachineVirtualCamera>().Follow);

        // At 0.7 s into the replay nothing has moved and the level pieces are still off; by 0.8 s
        // they are on, and by 1.0 s every hand is left of x = 0.
        Host.Run(0.7f);
        Assert.Equal(Vector3.zero, hands[0].transform.position);
        Assert.False(Find<physicsBalloon>("balloon").active || Find<rotationThingy>("rotator").active);
        Host.Run(0.1f);
        Assert.True(Find<physicsBalloon>("balloon").active && Find<rotationThingy>("rotator").active);
        Host.Run(0.2f);
        Assert.True(hands.All(h => h.transform.position.x < 0));

        // Space during the replay goes on to scene 4, where the replay list is empty and replay
        // mode is off.
        Press("space");
        Until(() => Application.loadedLevel == 4);
        Assert.Empty(ReplayManager.instance.replayList);
        Assert.False(ReplayManager.instance.replayMode);
    }

    [Fact]
    public void AReplayHandFliesThePathThatThePlayerFlew()
    {
        Open(2);
        playerMovement player = Find<playerMovement>("hand");
        // The axis is set before space, so the first recorded command already holds full up input.
        Host.SetAxis("Vertical", 1);
        Press("space");
        Host.Run(0.2f);
        Host.SetAxis("Vertical", -0.5f);
        Host.SetKey("z", true);
        Host.Run(0.3f);
        Host.SetKey("z", false);
        Crash();
        Host.Run(1.1f);
        Vector3 crashed = player.transform.position;

        // Loaded again as its replay, as a win does.
        ReplayManager.instance.replayMode = true;
        Host.Load(2);
        // The recorded inputs span 0.5 s, and 2 s covers that plus the 1.1 s after the crash, so
        // the AI hand has had time to fly the whole run; x and y are compared to three decimals.
        Host.Run(2f);
        aiHand hand = Object.FindObjectOfType<aiHand>();
        Assert.Equal(crashed.x, hand.transform.position.x, 3);
        Assert.Equal(crashed.y, hand.transform.position.y, 3);
    }

    [Fact]
    public void TheRecorderStoresOnlyChanges()
    {
        Open(2);
        Press("space");
        // The 0.005 nudge adds no entry of its own: only 0, then 0.5, then 0.5 with boost are
        // stored, one per change of input.
        Host.SetAxis("Vertical", 0.005f);
        Host.Run(0.1f);
        Host.SetAxis("Vertical", 0.5f);
        Host.Run(0.1f);
        Host.SetKey("z", true);
        Host.Run(0.1f);
        List<inputCommand> recorded = Find<inputRecorder>("hand").recordedInputs;
        Assert.Equal(new[] { 0, 0.5f, 0.5f }, recorded.Select(c => c.VerticalAxis));
        Assert.Equal(new[] { false, false, true }, recorded.Select(c => c.speedUp));
        // The second entry is stamped after the first 0.1 s run and the third after the second, so
        // each time belongs to the change that made it.
        Assert.True(recorded[1].time > 0.1f && recorded[2].time > recorded[1].time);
    }

    [Fact]
    public void TheReplayManagerKeepsAtMostFifteenRuns()
    {
        Open(2);
        List<inputCommand> oldest = new List<inputCommand>();
        // One list plus 14 more fill the manager to 15 before the crash adds the current run.
        ReplayManager.instance.replayList.Add(oldest);
        for (int i = 1; i < 15; i++)
            ReplayManager.instance.replayList.Add(new List<inputCommand>());
        Crash();
        // The count stays 15, so adding the sixteenth run drops the oldest, and the new run is the
        // recorder's own list, placed last.
        Assert.Equal(15, ReplayManager.instance.replayList.Count);
        Assert.DoesNotContain(ReplayManager.instance.replayList, run => run == oldest);
        Assert.Same(Find<inputRecorder>("hand").recordedInputs, ReplayManager.instance.replayList[14]);
    }

    [Fact]
    public void WithReplaysOffAWinGoesStraightOn()
    {
        Open(2);
        Settings.replayOn = false;
        Press("space");
        Until(Won);
        // With replays off, the space press after the win loads scene 3 directly, with no AI hands
        // and nothing stored.
        Press("space");
        Until(() => Application.loadedLevel == 3);
        Assert.Empty(ReplayManager.instance.replayList);
        Assert.Empty(Object.FindObjectsOfType<aiHand>());
    }

    [Fact]
    public void HoldingEscapeQuitsToTheMenuAndATapOnlyShowsTheHint()
    {
        Open(2);
        // A single press followed by 0.6 s shows the hint; 2 s later it is hidden again and the
        // level is still loaded.
        Press("escape");
        Host.Run(0.6f);
        GameObject hint = Object.FindObjectOfType<GameManager>().escapeToQuit;
        Assert.True(hint.activeSelf);
        Host.Run(2);
        Assert.False(hint.activeSelf);
        Assert.Equal(2, Application.loadedLevel);

        // Holding escape, unlike the tap above, returns to scene 0.
        Host.SetKey("escape", true);
        Until(() => Application.loadedLevel == 0);
        // These == comparisons use the engine Object operator, so a destroyed manager counts as
        // null even while the static field still refers to it.
        Assert.True(ReplayManager.instance == null && scoreManager.instance == null);
    }

    /// <summary>
    /// levelObject subclass that records whether activateObject was called, to check that a piece
    /// added after the scene loads still takes part in the start of the run.
    /// </summary>
    class Probe : levelObject
    {
        public bool activated;
        public override void activateObject() => activated = true;
    }

    [Fact]
    public void LevelPiecesStartWithTheRun()
    {
        Open(3, 0);
        Probe probe = new GameObject("probe").AddComponent<Probe>();
        Host.Run(0.5f);
        Rigidbody2D[] segments = Find<CuttableRope>("rope").segments;
        Assert.Equal(4, segments.Length);
        // Neighbouring rope segments are jointed both ways: the second segment's first joint
        // points back to the first segment, and the first segment's second joint points on to the
        // second.
        Assert.Same(segments[0], segments[1].GetComponents<DistanceJoint2D>()[0].connectedBody);
        Assert.Same(segments[1], segments[0].GetComponents<DistanceJoint2D>()[1].connectedBody);
        Assert.False(probe.activated || Find<rotationThingy>("rotator").active || Find<physicsBalloon>("balloon").active);

        Press("space");
        Host.Run(1);
        Assert.True(probe.activated);
        // Precision 0 rounds to whole degrees, so the rotator must be at about 90 degrees about z
        // one second after the start.
        Assert.Equal(90, Find<Transform>("rotator").eulerAngles.z, 0);
        Assert.True(Find<Transform>("balloon").position.y > -2);
        // The goal sits at x = -14 during the run and at -16 once the level is won.
        Assert.Equal(-14, Find<Transform>("goal").position.x);

        Until(Won);
        Assert.Equal(-16, Find<Transform>("goal").position.x);
    }

    /// <summary>
    /// The menu counts as ready for input once its EventManager object is active.
    /// </summary>
    static bool MenuInput() => Object.FindObjectOfType<menuControl>().EventManager.activeSelf;

    /// <summary>
    /// Opens the menu scene, presses space and waits until the menu takes input, so each menu check
    /// below starts from the same point.
    /// </summary>
    static void ToTheMenu()
    {
        Open(0);
        Press("space");
        Until(() => MenuInput());
    }

    [Fact]
    public void TheMenuComesAfterTheHandAnimationAndPlayStartsTheFirstLevel()
    {
        Open(0);
        // Before the intro ends, clicking Play does nothing (Click reports false), and the pointer
        // rests on the Play button.
        Assert.False(Host.Click("Play"));
        Assert.Equal(Find<Transform>("Play").position, Find<Transform>("goalPointer").position);
        Press("space");
        Host.Run(1);
        Assert.False(MenuInput());
        Until(() => MenuInput());
        // The camera ends within 0.1 of (0, -10, -10) once the menu takes input.
        Assert.True(Vector3.Distance(new Vector3(0, -10, -10), Camera.main.transform.position) <= 0.1f);

        Assert.True(Host.Click("Play"));
        // 1.4 s after the click the menu scene is still loaded; the first level, scene 2, loads
        // later.
        Host.Run(1.4f);
        Assert.Equal(0, Application.loadedLevel);
        Until(() => Application.loadedLevel == 2);
    }

    [Fact]
    public void MenuButtonsOpenTheirScreensAndQuit()
    {
        // Each button is checked from a fresh menu: Levels loads scene 1, Quit and escape set
        // Host.quit, Play and then space reach scene 2, and HighScores loads scene 4.
        ToTheMenu();
        Host.Click("Levels");
        Host.Frame();
        Assert.Equal(1, Application.loadedLevel);

        ToTheMenu();
        Host.Click("Quit");
        Assert.True(Host.quit);

        ToTheMenu();
        Press("escape");
        Assert.True(Host.quit);

        ToTheMenu();
        Host.Click("Play");
        Host.Run(0.2f);
        Press("space");
        Until(() => Application.loadedLevel == 2);

        ToTheMenu();
        Assert.Null(Find<Transform>("HighScoresOff"));
        Host.Click("HighScores");
        Host.Frame();
        Assert.Equal(4, Application.loadedLevel);

        Open(0);
        // The platform is set before scene 0 is reloaded, so the menu that loads sees WebGL and
        // shows HighScoresOff in place of HighScores.
        Application.platform = RuntimePlatform.WebGLPlayer;
        Host.Load(0);
        Host.Frame();
        Assert.Null(Find<Transform>("HighScores"));
        Assert.NotNull(Find<Transform>("HighScoresOff"));
    }

    [Fact]
    public void TheLevelSelectOpensEachLevelAndBackspaceGoesBack()
    {
        Open(1);
        // Button labels are listed in find order; a level's scene index is its number plus one, so
        // Level2 loads scene 3.
        Assert.Equal(new[] { "1.First Flight", "2.Rope Walk" }, Object.FindObjectsOfType<UnityEngine.UI.Button>().Select(b => b.GetComponentInChildren<UnityEngine.UI.Text>().text));
        Host.Click("Level2");
        Until(() => Application.loadedLevel == 3);

        Open(1);
        Press("backspace");
        Until(() => Application.loadedLevel == 0);
    }

    [Fact]
    public void WinningTheLastLevelStoresThePersonalBestThatTheMenuShows()
    {
        Open(0);
        Assert.Null(Find<PersonalBest>("PersonalBest"));
        Host.Load(3);
        Host.Run(0.5f);
        // One crash before the winning run gives the single retry the menu shows below.
        Crash();
        RestartAndWin();
        float best = scoreManager.instance.totalTime;
        Assert.Equal(best, PlayerPrefs.GetFloat("time"));

        Host.Load(0);
        Host.Run(0.1f);
        Assert.Equal("retries: 1", Text("bestRetries"));
        // The expected text pads the seconds with one fixed 0, so it only fits a best under ten
        // seconds; a best of 7.456 gives "time:   00:07:45", the hundredths being (int)(745.6 %
        // 100) = 45.
        Assert.Equal($"time:   00:0{(int)best}:{(int)(best * 100 % 100):00}", Text("bestTime"));
    }

    [Fact]
    public void ASlowerRunKeepsTheStoredBest()
    {
        Open(3);
        // This win leaves a stored best of 1 s unchanged, and no restarts key is written.
        PlayerPrefs.SetFloat("time", 1);
        Press("space");
        Until(Won);
        Assert.Equal(1, PlayerPrefs.GetFloat("time"));
        Assert.False(PlayerPrefs.HasKey("restarts"));
    }
}
