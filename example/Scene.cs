/*
 * The host's part: builds in code, once, the objects and references that the game's Unity scene
 * holds, in their plainest form.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Holds the handles that Player reads and presses; build fills each of them.
/// </summary>
public class Scene {
    public Camera camera;
    public GameManager gameManager;
    public TimeManager timeManager;
    public UIManager uiManager;
    public GameObject[] panels;
    public GameObject timer, undoButton, checkMessage, markerMessage;
    public PlayerTypeSelecter typeSelecter;
    public ColorSelecter colorSelecter;
    public TextSwitcher showTime, sounds;
    public Slider slider;
    public ValueWriter valueWriter;
    public TrackableBehaviour trackable;
    public AudioSource checkAudio, victoryMusic;

    public static Scene build() {
        // Empties the roots, the heard sounds and the touches, so a second build starts from
        // nothing.
        Engine.clear();
        // A square 800-pixel screen. With orthographicSize 6, the camera sees 12 world units both
        // ways, which covers the 8-unit board with room to spare.
        Screen.SetResolution(800, 800, false);
        Scene scene = new Scene();

        GameObject eye = new GameObject("Main Camera") { tag = "MainCamera" };
        // Ten units above the origin. The stub camera looks straight down, and
        // WorldToScreenPoint's z is 10 minus a point's height.
        eye.transform.localPosition = new Vector3(0, 10, 0);
        scene.camera = eye.AddComponent<Camera>();
        scene.camera.orthographicSize = 6;

        GameObject game = new GameObject("GameManager");
        GameManager gameManager = scene.gameManager = game.AddComponent<GameManager>();
        // Disabled, so Engine.frame calls neither its Start nor its Update until it is enabled.
        gameManager.enabled = false;
        scene.checkAudio = gameManager.checkAudioSource = game.AddComponent<AudioSource>();
        // Sets a non-public field by reflection, as a Unity scene's serialized values would. The
        // board, the six piece kinds and the cell are given in this order.
        serialize(gameManager, "prefabs", new GameObject[] {
            board(), piece("Pawn"), piece("Knight"), piece("Bishop"), piece("Rook"), piece("Queen"), piece("King"), cell()
        });
        // One unit per cell, the spacing that Player's tap and drawBoard assume.
        serialize(gameManager, "cellSize", 1f);
        serialize(gameManager, "surfaceHeight", 0f);

        scene.timer = new GameObject("Timer");
        scene.timeManager = gameManager.timeManager = new GameObject("TimeManager").AddComponent<TimeManager>();
        // Disabled like the game manager, so it neither starts nor updates until it is enabled.
        scene.timeManager.enabled = false;
        scene.timeManager.timeText = scene.timer.AddComponent<Text>();

        scene.checkMessage = new GameObject("CheckMessage");
        scene.checkMessage.SetActive(false);
        gameManager.checkMessage = scene.checkMessage.AddComponent<DisableTimer>();

        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        // Six panels, each named by the UIState of its index. shownState depends on that index,
        // and since all start inactive it finds none until one is switched on.
        scene.panels = new GameObject[6];
        for (int i = 0; i < scene.panels.Length; ++i) {
            scene.panels[i] = child(canvas, ((UIState)i).ToString());
            scene.panels[i].SetActive(false);
        }
        // A child of the Play panel, so it is active in the hierarchy only while both that panel
        // and the button itself are active; it starts hidden.
        scene.undoButton = gameManager.undoButton = child(scene.panels[(int)UIState.Play], "Undo");
        scene.undoButton.SetActive(false);

        UIManager uiManager = scene.uiManager = new GameObject("UIManager").AddComponent<UIManager>();
        gameManager.uiManager = uiManager;
        uiManager.gameManager = gameManager;
        uiManager.timeManager = scene.timeManager;
        uiManager.panels = scene.panels;
        uiManager.timer = scene.timer;
        // Player tells the victory music from other sounds by this reference, and the check sound
        // by checkAudio.
        scene.victoryMusic = uiManager.victoryMusic = uiManager.gameObject.AddComponent<AudioSource>();
        uiManager.victoryColor = child(scene.panels[(int)UIState.Victory], "VictoryColor").AddComponent<Text>();

        GameObject options = scene.panels[(int)UIState.Options];
        scene.showTime = uiManager.showTime = switcher(options, "ShowTime", "ON", "OFF");
        scene.sounds = uiManager.sounds = switcher(options, "Sounds", "ON", "OFF");
        GameObject thinking = child(options, "ThinkingTime");
        // The slider and its value writer share one object; Player sets the slider and then calls
        // updateThinkingTime.
        scene.slider = thinking.AddComponent<Slider>();
        scene.valueWriter = thinking.AddComponent<ValueWriter>();
        scene.valueWriter.slider = scene.slider;
        scene.valueWriter.secondsText = child(thinking, "Seconds").AddComponent<Text>();
        // Shown text until the writer first updates it.
        scene.valueWriter.secondsText.text = "0sec";
        scene.valueWriter.gameManager = gameManager;

        GameObject players2 = scene.panels[(int)UIState.Players2];
        scene.typeSelecter = child(players2, "Types").AddComponent<PlayerTypeSelecter>();
        // Both sides start at index 0, Human.
        scene.typeSelecter.switchers = new TextSwitcher[] {
            switcher(scene.typeSelecter.gameObject, "Type1", "Human", "Computer"),
            switcher(scene.typeSelecter.gameObject, "Type2", "Human", "Computer")
        };
        scene.colorSelecter = child(players2, "Colors").AddComponent<ColorSelecter>();
        scene.colorSelecter.images = new Image[2];
        scene.colorSelecter.blacks = new GameObject[2];
        // Each side gets an Image whose colour Player prints, with a BlackMarker child whose own
        // activity Player reads.
        for (int i = 0; i < 2; ++i) {
            GameObject image = child(scene.colorSelecter.gameObject, "Color" + (i + 1));
            scene.colorSelecter.images[i] = image.AddComponent<Image>();
            scene.colorSelecter.blacks[i] = child(image, "BlackMarker");
        }
        // The controller getter reads both type switchers and the colour selecter built above.
        ControllerGetter2 getter2 = uiManager.getter2 = child(players2, "Getter2").AddComponent<ControllerGetter2>();
        getter2.type1 = scene.typeSelecter.switchers[0];
        getter2.type2 = scene.typeSelecter.switchers[1];
        getter2.colors = scene.colorSelecter;

        GameObject target = new GameObject("ImageTarget");
        scene.trackable = target.AddComponent<TrackableBehaviour>();
        scene.trackable.TrackableName = "BoardMarker";
        uiManager.markerTracker = target.AddComponent<BoardTrackableEventHandler>();
        // Starts hidden; the marker handler gets this object to show and hide.
        scene.markerMessage = uiManager.markerTracker.markerMessage = new GameObject("MarkerMessage");
        scene.markerMessage.SetActive(false);
        return scene;
    }

    private static void serialize(object target, string field, object value) {
        // The field must be a non-public instance field found from the target's runtime type. For
        // a name that isn't found, GetField returns null, and SetValue then throws
        // NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }

    private static GameObject child(GameObject parent, string name) {
        GameObject gameObject = new GameObject(name);
        // Parenting through the transform makes the child's activity in the hierarchy follow its
        // parent's.
        gameObject.transform.parent = parent.transform;
        return gameObject;
    }

    private static TextSwitcher switcher(GameObject parent, string name, params string[] texts) {
        TextSwitcher switcher = child(parent, name).AddComponent<TextSwitcher>();
        // The Text sits on the switcher's own object, and index 0 picks the first of texts.
        switcher.text = switcher.gameObject.AddComponent<Text>();
        switcher.texts = texts;
        return switcher;
    }

    // The prefabs: templates kept out of the scene, as assets are.
    private static GameObject board() {
        GameObject board = new GameObject("Board") { tag = "Board" };
        BoxCollider box = board.AddComponent<BoxCollider>();
        // Eight by eight cells and 0.2 high, centred on the board's origin, so its top face is at
        // y = 0.1, where tap aims.
        box.size = new Vector3(8, 0.2f, 8);
        board.AddComponent<RotaterByTouch>();
        // Taken out of the scene's roots, so frames, Engine.all and Raycast don't see the template
        // itself.
        return Engine.asset(board);
    }

    private static GameObject piece(string name) {
        GameObject piece = new GameObject(name) { tag = "Piece" };
        piece.AddComponent<MeshRenderer>();
        BoxCollider box = piece.AddComponent<BoxCollider>();
        // With the default unit size, the box spans from the piece's base to one unit above it, so
        // a downward ray meets a piece before the board beneath it.
        box.center = new Vector3(0, 0.5f, 0);
        piece.AddComponent<Animator>();
        SlideMover mover = piece.AddComponent<SlideMover>();
        mover.audioSource = piece.AddComponent<AudioSource>();
        mover.TotalTime = 0.3f;
        // A slide lasts 0.3 s. The mover starts disabled, so Player's sliding check ignores it
        // until it is enabled.
        mover.enabled = false;
        return Engine.asset(piece);
    }

    private static GameObject cell() {
        GameObject cell = new GameObject("Cell");
        // Hidden by default; drawBoard marks a cell only while this renderer is enabled.
        cell.AddComponent<MeshRenderer>().enabled = false;
        // A source on no SlideMover object, which Player reports as smash.
        cell.AddComponent<AudioSource>();
        return Engine.asset(cell);
    }
}
