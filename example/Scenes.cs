// The build's scenes, made as a Unity scene would give them: each object with its components and wiring.
// Art is placeholder: no sprites, sounds or clips beyond empty ones.
using Cinemachine;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Registration order is the build order: Menu 0, LevelSelect 1, FirstFlight 2, RopeWalk 3,
    /// HighScores 4. screenTransition.fadeOut(level) loads level + 2, so level 0 is FirstFlight,
    /// and scoreManager treats index 5 - 2 = 3, RopeWalk, as the last level.
    /// </summary>
    public static void Register()
    {
        Host.AddScene("Menu", Menu);
        Host.AddScene("LevelSelect", LevelSelect);
        Host.AddScene("FirstFlight", () => Level(false));
        Host.AddScene("RopeWalk", () => Level(true));
        Host.AddScene("HighScores", HighScores);
    }

    /// <summary>
    /// The parent is set before the position, so x and y are offsets from the parent when one is
    /// given and world coordinates otherwise; z is always 0.
    /// </summary>
    static GameObject Make(string name, float x = 0, float y = 0, Transform parent = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    /// <summary>
    /// Each call makes a new object holding only its Transform and one component of type T.
    /// </summary>
    static T Add<T>(string name, float x = 0, float y = 0, Transform parent = null) where T : Component, new() => Make(name, x, y, parent).AddComponent<T>();

    /// <summary>
    /// With active false the label's object is switched off at once, so it starts hidden until the
    /// game shows it.
    /// </summary>
    static Text Label(string name, string text, Transform parent = null, bool active = true)
    {
        Text t = Add<Text>(name, 0, 0, parent);
        t.text = text;
        t.gameObject.SetActive(active);
        return t;
    }

    /// <summary>
    /// The button's name doubles as its caption through a child label, and Host.Click and the input
    /// script find the button by that name; x is always 0.
    /// </summary>
    static Button Button(string name, float y, Transform parent = null)
    {
        Button b = Add<Button>(name, 0, y, parent);
        Label(name + " label", name, b.transform);
        return b;
    }

    /// <summary>
    /// Camera.main looks for the MainCamera tag. Add places the camera at z 0, so the position is
    /// set again to put it at z -10.
    /// </summary>
    static void MainCamera(float y = 0)
    {
        Camera cam = Add<Camera>("Main Camera", 0, y);
        cam.gameObject.tag = "MainCamera";
        cam.transform.localPosition = new Vector3(0, y, -10);
    }

    /// <summary>
    /// Host.Click only presses buttons while an EventSystem's object is active, so every scene with
    /// buttons makes one.
    /// </summary>
    static GameObject Events() => Add<EventSystem>("EventSystem").gameObject;

    /// <summary>
    /// Image is added before screenTransition, whose Awake reads it and makes it opaque; its Update
    /// then fades it to clear.
    /// </summary>
    static void Overlay() => Make("Overlay").AddComponent<Image>().gameObject.AddComponent<screenTransition>();

    static void Menu()
    {
        MainCamera();
        GameObject events = Events();
        menuControl menu = Add<menuControl>("menuControl");
        Animator menuAnimator = menu.gameObject.AddComponent<Animator>();
        menu.camMenuPos = new Vector3(0, -10, -10);
        menu.EventManager = events;
        menuHand2 hand = Add<menuHand2>("menuHand");
        Animator handAnimator = hand.gameObject.AddComponent<Animator>();
        hand.EventManager = events;

        Button play = Button("Play", -8);
        // Play does not change scene itself: it starts the hand animation, and the event on
        // handAnimator calls transition 1.5 seconds into that state.
        play.onClick.AddListener(hand.startAnimation);
        Button("Levels", -9).onClick.AddListener(() => menu.transition("LevelSelect"));
        Button highScores = Button("HighScores", -10);
        highScores.onClick.AddListener(() => menu.transition("HighScores"));
        // menuControl gets both the real button and a plain label named HighScoresOff.
        menu.HighScoreOn = highScores.gameObject;
        menu.HighScoreOff = Label("HighScoresOff", "HighScores (off)").gameObject;
        Button("Quit", -11).onClick.AddListener(menu.Quit);
        Add<goalPointer>("goalPointer").StartingButton = play.gameObject;

        PersonalBest best = Add<PersonalBest>("PersonalBest");
        // Both best-score labels start empty and are children of PersonalBest.
        best.timeUI = Label("bestTime", "", best.transform);
        best.restartsUI = Label("bestRetries", "", best.transform);
        Overlay();

        // The animation events that the clips hold.
        Host.AnimationEvent(menuAnimator, "handMovementAnimation", 1, "switchToMenuCor");
        // Each event fires once, when its state has played for the given seconds, and calls that
        // method on every component of the animator's object.
        Host.AnimationEvent(handAnimator, "menuHandNimation2", 1.5f, "transition");
    }

    static void LevelSelect()
    {
        Events();
        levelManager levels = Add<levelManager>("levelManager");
        // The two entries match the two level buttons and the build's level scenes, FirstFlight
        // and RopeWalk.
        levels.levels = new[] { new levelVisuals { levelName = "First Flight" }, new levelVisuals { levelName = "Rope Walk" } };
        Button first = Button("Level1", 0, levels.transform);
        Button("Level2", -1, levels.transform);
        Add<goalPointer>("goalPointer").StartingButton = first.gameObject;
        Overlay();
    }

    static void Level(bool second)
    {
        MainCamera();
        // Finding by name works only because MainCamera above has just made the object called Main
        // Camera.
        GameObject.Find("Main Camera").AddComponent<CinemachineBrain>();
        CinemachineVirtualCamera vcam = Add<CinemachineVirtualCamera>("CM vcam");
        Add<cameraPositionManager>("cameraPositionManager");
        Overlay();

        // The hand flies left from the origin: its rotation matches playerMovement's angle of 90.
        GameObject hand = Make("hand");
        hand.transform.rotation = Quaternion.Euler(0, 0, 90);
        // handSprite's PolygonCollider2D has no body of its own and resolves to this one, so hits
        // on the sprite are also sent to the hand's components, where playerMovement sits.
        hand.AddComponent<Rigidbody2D>();
        playerMovement player = hand.AddComponent<playerMovement>();
        player.maxVelocity = 5;
        player.rotationSpeed = 3;
        player.dampenStrength = 100;
        player.regainCharge = 10;
        player.hurtHand = new Sprite();
        hand.AddComponent<inputRecorder>();
        GameObject body = Make("handSprite", 0, 0, hand.transform);
        body.AddComponent<PolygonCollider2D>();
        body.AddComponent<SpriteRenderer>();
        player.ring = Add<Rigidbody2D>("ring", 0, 0, hand.transform);
        player.arm = Add<ParticleSystem>("arm", 0, -0.5f, hand.transform);
        // The fireball starts switched off.
        player.fireball = Make("fireball", 0, 0, hand.transform);
        player.fireball.SetActive(false);
        vcam.Follow = hand.transform;

        // MakePrefab drops the replay hand from the host's object list, so it is never updated,
        // found or destroyed by a load, and Load never wakes its components. Its BoxCollider2D and
        // dynamic body let its copies hit walls, which stops aiHand.
        GameObject replayHand = Make("replayHand");
        replayHand.AddComponent<Rigidbody2D>();
        replayHand.AddComponent<BoxCollider2D>();
        aiHand ai = replayHand.AddComponent<aiHand>();
        // These values are copied so a replay follows the player's path. aiHand moves 5 units a
        // second, 0.1 per 0.02 s step, and turns 3 degrees a step at an axis of 1, which is 150
        // degrees a second.
        ai.maxVelocity = player.maxVelocity;
        ai.rotationSpeed = player.rotationSpeed;
        Add<ReplayManager>("ReplayManager").replayHand = Host.MakePrefab(replayHand);
        // scoreManager keeps itself across loads; the copy made by each later level load destroys
        // itself in Awake, so the run's totals live on the first one.
        Add<scoreManager>("scoreManager");
        // The AudioSource comes first because backgroundMusic's Awake reads it and starts it.
        Add<AudioSource>("backgroundMusic").gameObject.AddComponent<backgroundMusic>();

        // A corridor: walls above and below, the goal at its far end.
        Add<BoxCollider2D>("ceiling", -10, 3).size = new Vector2(30, 1);
        // Both walls are 30 wide and centred at x -10, so they span x -25 to 5, with inner faces
        // at y 2.5 and -2.5. They have no body, so they only collide with colliders that have a
        // dynamic one.
        Add<BoxCollider2D>("floor", -10, -3).size = new Vector2(30, 1);
        // In RopeWalk the goal is at -14 and its second position at -16; in FirstFlight they are
        // at -10 and -12.
        GameObject goal = Make("goal", second ? -14 : -10, 0);
        goal.tag = "thot";
        goal.AddComponent<BoxCollider2D>();
        goalMovement move = goal.AddComponent<goalMovement>();
        move.secondPosition = Make("goalSecond", second ? -16 : -12, 0).transform;
        move.radius = 3;
        // goalRing is a bare tagged object with no components.
        Make("goalRing", -12, 0).tag = "goalRing";

        if (second)
        {
            // A rope hangs across the way; a rotator and a balloon wait beside it.
            CuttableRope rope = Add<CuttableRope>("rope", -4, 0);
            // The four segments sit at local y 1.5, 0.5, -0.5 and -1.5 under the rope at x -4.
            // Each has its own body, so the hand can hit each segment separately.
            for (int i = 0; i < 4; i++)
            {
                GameObject segment = Make("segment" + i, 0, 1.5f - i, rope.transform);
                segment.AddComponent<Rigidbody2D>();
                segment.AddComponent<RopeSegment>();
                segment.AddComponent<BoxCollider2D>();
                segment.AddComponent<DistanceJoint2D>();
                segment.AddComponent<DistanceJoint2D>();
            }
            Add<rotationThingy>("rotator", -7, 1.8f).speed = 90;
            GameObject lift = Make("balloon", -9, -2);
            lift.AddComponent<Rigidbody2D>();
            lift.AddComponent<physicsBalloon>().speed = 0.5f;
        }

        GameManager game = Add<GameManager>("GameManager");
        // The timer starts at 0.00, and the level's name goes on a label called New Text.
        game.text = Label("Timer", "Time: 0.00");
        Label("New Text", second ? "Rope Walk" : "First Flight");
        // The charge bar is a Slider with its fill Image as a child.
        game.s = Add<Slider>("chargeBar");
        game.sliderFill = Add<Image>("chargeFill", 0, 0, game.s.transform);
        // confetti, clappyHands and victoryText start switched off; victoryText carries an
        // AudioSource and two empty child labels, line and restart.
        game.confetti = Add<ParticleSystem>("confetti").gameObject;
        game.confetti.SetActive(false);
        game.clappyHands = Make("clappyHands");
        game.clappyHands.SetActive(false);
        game.spaceToContinue = Label("spaceToContinue", "- hit space to start -").gameObject;
        game.victory = new[] { "Nice flying!", "Right on target!" };
        game.tryAgain = new[] { "Ouch!", "So close!" };
        game.victoryText = Make("victoryText");
        game.victoryText.AddComponent<AudioSource>();
        Label("line", "", game.victoryText.transform);
        Label("restart", "", game.victoryText.transform);
        game.victoryText.SetActive(false);
        // The replay and quit prompts start visible.
        game.replayOverlay = Label("replayOverlay", "- replay: hit space to go on -").gameObject;
        game.escapeToQuit = Label("escapeToQuit", "- hold escape to quit -").gameObject;
    }

    static void HighScores()
    {
        Events();
        HighScoreManager scores = Add<HighScoreManager>("HighScoreManager");
        // The list starts empty. Five rows are stacked at y 0 to -4, each with name, deaths and
        // time labels.
        scores.highScoreList = new HighScore[0];
        scores.rows = new ScoreContainer[5];
        for (int i = 0; i < scores.rows.Length; i++)
        {
            // The chained assignment stores the row both in the array and in row, for setting up
            // its labels.
            ScoreContainer row = scores.rows[i] = Add<ScoreContainer>("row" + (i + 1), 0, -i);
            row.name = Label("row" + (i + 1) + " name", "", row.transform);
            row.deathcount = Label("row" + (i + 1) + " deaths", "", row.transform);
            row.time = Label("row" + (i + 1) + " time", "", row.transform);
        }
        // The script's type action fills NameField by this name, and the Submit button then calls
        // submitName.
        scores.nameField = Add<InputField>("NameField");
        Button("Submit", -6).onClick.AddListener(scores.submitName);
        scores.errorText = Label("Error", "");
        Overlay();
    }
}
