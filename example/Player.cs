/*
 * The host's part: runs the scene's frames, turns typed lines into touches, button presses and
 * marker reports, and prints the screen as text, read from the scene's objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using UnityEngine;
using Vuforia;

public class Player {
    /// <summary>
    /// Seconds of deltaTime per frame when not in real time; at 0.02 s a run of 1 second is 50
    /// frames.
    /// </summary>
    private const float STEP = 0.02f;
    /// <summary>
    /// Cap, in frame seconds, on how long settle keeps running frames: with STEP frames that is
    /// 1500 frames, so input that keeps a piece sliding or a computer side moving still returns.
    /// </summary>
    private const float SETTLE_LIMIT = 30;

    private readonly Scene scene;
    private readonly bool realTime;
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private readonly Dictionary<string, (UIState[] panels, Action<int> press)> buttons;

    // In real time each frame's deltaTime is the time since the last frame; otherwise frames are
    // STEP seconds apart and run at once.
    public Player(Scene scene, bool realTime) {
        this.scene = scene;
        this.realTime = realTime;
        UIManager ui = scene.uiManager;
        // Each name maps to the panels that offer it and the action it runs. The int is the side
        // typed after the name, and only the type and colour selectors use it. Undo's panel list
        // is never consulted, because offered checks the undo button's own activity instead.
        buttons = new Dictionary<string, (UIState[], Action<int>)> {
            ["players2"] = (new[] { UIState.Main }, i => ui.players2()),
            ["options"] = (new[] { UIState.Main, UIState.Paused }, i => ui.options()),
            ["quit"] = (new[] { UIState.Main }, i => ui.quit()),
            ["typeNext"] = (new[] { UIState.Players2 }, i => scene.typeSelecter.next(i)),
            ["typePrev"] = (new[] { UIState.Players2 }, i => scene.typeSelecter.prev(i)),
            ["colorNext"] = (new[] { UIState.Players2 }, i => scene.colorSelecter.next(i)),
            ["colorPrev"] = (new[] { UIState.Players2 }, i => scene.colorSelecter.prev(i)),
            ["newGame"] = (new[] { UIState.Players2 }, i => ui.newGame()),
            ["back"] = (new[] { UIState.Players2, UIState.Options }, i => ui.back()),
            ["pause"] = (new[] { UIState.Play }, i => ui.pause()),
            ["undo"] = (new[] { UIState.Play }, i => scene.gameManager.userUndo()),
            ["continueGame"] = (new[] { UIState.Paused }, i => ui.continueGame()),
            ["mainMenu"] = (new[] { UIState.Paused, UIState.Victory }, i => ui.mainMenu()),
            ["showTime"] = (new[] { UIState.Options }, i => { scene.showTime.next(); ui.updateShowTime(); }),
            ["sounds"] = (new[] { UIState.Options }, i => { scene.sounds.next(); ui.updateSounds(); }),
        };
    }

    // Carries out one input line, then runs frames until nothing slides and no computer move is
    // pending; returns what the host has to say about the line, if anything.
    public string line(string input) {
        // Repeated spaces give no empty words; a blank line returns at once and runs no frame.
        string[] words = input.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string said = "";
        if (words.Length == 0)
            return said;
        // A missing argument throws IndexOutOfRangeException and a number that doesn't parse
        // throws FormatException. Both are reported, and settle is then skipped.
        try {
            switch (words[0]) {
                // With no index given, -1 is passed; press rejects it only for the type and colour
                // buttons.
                case "press": said = press(words[1], words.Length > 2 ? int.Parse(words[2]) : -1); break;
                case "slide": said = slide(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "tap": tap(int.Parse(words[1]), int.Parse(words[2])); break;
                case "drag": drag(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "marker":
                    // Any word other than "found" reports the marker as lost.
                    scene.trackable.reportStatus(words[1] == "found" ? TrackableBehaviour.Status.TRACKED : TrackableBehaviour.Status.NO_POSE);
                    break;
                case "wait": run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                // Returns before settle, so an unknown line runs no frame.
                default: return "unknown line: " + input;
            }
        }
        catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException) {
            return "can't read: " + input;
        }
        // Runs at least one frame even after a wait.
        settle();
        return said;
    }

    private string press(string name, int index) {
        if (!buttons.TryGetValue(name, out var button))
            return "no button " + name;
        // A known name is refused unless the panel shown now offers it.
        if (!offered(name, shownState))
            return "the screen doesn't offer " + name;
        bool indexed = name.StartsWith("type") || name.StartsWith("color");
        if (indexed && (index < 0 || index > 1))
            return name + " takes 0 or 1";
        button.press(index);
        return "";
    }

    private string slide(float seconds) {
        // The slider can only be set while the Options panel is active.
        if (!scene.panels[(int)UIState.Options].activeInHierarchy)
            return "the screen doesn't offer the slider";
        scene.slider.value = seconds;
        scene.valueWriter.updateThinkingTime();
        return "";
    }

    private GameObject board {
        // Looked up anew on each use among the scene's roots, so it is null while no root is
        // tagged Board.
        get { return Engine.roots.FirstOrDefault(o => o.tag == "Board"); }
    }

    // A one-finger touch where cell (column, row) of the board appears, held still for a frame.
    private void tap(int column, int row) {
        // Cell centres lie on whole units around the board's origin: column 0, row 0 is local
        // (3.5, 0.1, -3.5) and column 7, row 7 is (-3.5, 0.1, 3.5). A y of 0.1 is the top of the
        // board's 0.2-high box.
        Vector3 local = new Vector3(3.5f - column, 0.1f, row - 3.5f);
        // With no board in the scene, the local point is used as the world point.
        Vector3 world = board == null ? local : board.transform.TransformPoint(local);
        // With the built scene's camera at height 10, orthographicSize 6 and an 800-pixel screen,
        // one pixel is 0.015 units, so world (3.5, 0.1, -3.5) lands at about (633, 167).
        Vector3 screen = scene.camera.WorldToScreenPoint(world);
        Vector2 at = new Vector2(screen.x, screen.y);
        // Began and Ended each get a frame of their own, so the game sees the touch start before
        // it ends.
        touch(new Touch { position = at, phase = TouchPhase.Began });
        touch(new Touch { position = at, phase = TouchPhase.Ended });
    }

    // One finger moved sideways over a few frames; the frame it ends in still tells its last step.
    private void drag(float dx) {
        const int STEPS = 5;
        // Starts at the screen centre. A dx of 100 pixels gives five Moved frames of 20 pixels
        // each, seven frames in all with Began and Ended.
        Vector2 at = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 step = new Vector2(dx / STEPS, 0);
        touch(new Touch { position = at, phase = TouchPhase.Began });
        for (int i = 0; i < STEPS; ++i) {
            at = new Vector2(at.x + step.x, at.y);
            touch(new Touch { position = at, deltaPosition = step, phase = TouchPhase.Moved });
        }
        touch(new Touch { position = at, deltaPosition = step, phase = TouchPhase.Ended });
    }

    private void touch(Touch touch) {
        // The touch is visible for exactly one frame and cleared afterwards, so later frames see
        // no finger.
        Input.setTouches(touch);
        frame();
        Input.setTouches();
    }

    /// <summary>
    /// Clock reading at the previous real-time frame. It starts at 0 and the clock starts when the
    /// Player is made, so the first real-time frame's deltaTime also covers the time before it.
    /// </summary>
    private float elapsed;

    private void frame() {
        float dt = STEP;
        if (realTime) {
            // Each real-time frame takes at least about 15 ms, so deltaTime follows wall time at
            // roughly 60 frames a second or fewer.
            Thread.Sleep(15);
            float now = (float)clock.Elapsed.TotalSeconds;
            dt = now - elapsed;
            elapsed = now;
        }
        else if (computerPending) {
            // Without real time, frames pause briefly only while a computer move is pending; other
            // frames run without pause.
            Thread.Sleep(1);
        }
        Engine.frame(dt);
    }

    public void run(float seconds) {
        // Counts the deltaTime that Engine.frame sets, not wall time unless in real time. With
        // STEP frames, run(0.1) is five or six frames, depending on how the float sums round.
        for (float passed = 0; passed < seconds; passed += Time.deltaTime)
            frame();
    }

    private bool computerPending {
        get {
            GameManager game = scene.gameManager;
            // Pending means the game manager runs, some side has the turn, and that side is a
            // computer.
            return game.isActiveAndEnabled && game.Turn != null && game.Turn.Type == ControllerType.Computer;
        }
    }

    private bool sliding {
        // Only enabled movers on active objects count, so disabled prefab movers never hold settle
        // up.
        get { return Engine.all<SlideMover>().Any(m => m.isActiveAndEnabled && m.IsMoving); }
    }

    private void settle() {
        float passed = 0;
        // do-while, so at least one frame runs. It then keeps going while a piece slides or a
        // computer side is to move, until SETTLE_LIMIT seconds of deltaTime have passed.
        do {
            frame();
            passed += Time.deltaTime;
        } while (passed < SETTLE_LIMIT && (sliding || computerPending));
    }

    public string screen() {
        StringBuilder text = new StringBuilder();
        UIState state = shownState;
        // The header lists, in the dictionary's order, only the buttons that offered allows for
        // the shown state.
        text.AppendLine("== " + state + " ==  buttons: " + string.Join(" ", buttons.Keys.Where(b => offered(b, state))));
        if (state == UIState.Players2) {
            for (int i = 0; i < 2; ++i) {
                // The colour is named through its place in COLORS, and blacks[i] tells whether
                // that side's black marker is showing.
                text.AppendLine("side " + i + ": " + scene.typeSelecter.switchers[i].text.text + ", " + colorName(scene.colorSelecter.images[i].color)
                    + (scene.colorSelecter.blacks[i].activeSelf ? " (black marker)" : ""));
            }
        }
        if (state == UIState.Options) {
            text.AppendLine("show time: " + scene.showTime.text.text + ", sounds: " + scene.sounds.text.text + ", thinking time: " + scene.valueWriter.secondsText.text);
        }
        if ((state == UIState.Play || state == UIState.Paused) && scene.timer.activeInHierarchy)
            text.AppendLine("clock: " + scene.timer.GetComponent<UnityEngine.UI.Text>().text);
        if (state == UIState.Victory)
            text.AppendLine("victory: " + scene.uiManager.victoryColor.text);
        if (scene.checkMessage.activeInHierarchy)
            text.AppendLine("CHECK");
        if (scene.markerMessage.activeInHierarchy)
            text.AppendLine("marker not found: point the camera at the marker");
        if (AudioSource.heard.Count > 0) {
            // Sounds are named by sound and counted, so two slides and a check print "slide x2
            // check". The list is then cleared, so each sound is reported on one screen only.
            text.AppendLine("heard: " + string.Join(" ", AudioSource.heard.GroupBy(sound)
                .Select(g => g.Count() > 1 ? g.Key + " x" + g.Count() : g.Key)));
            AudioSource.heard.Clear();
        }
        // Without an active board, for example on the menus, no grid is drawn.
        if (board != null && board.activeInHierarchy)
            drawBoard(text);
        return text.ToString();
    }

    private UIState shownState {
        // Relies on the panels being built in UIState order. With no panel active, FindIndex gives
        // -1 and the state prints as -1.
        get { return (UIState)Array.FindIndex(scene.panels, p => p.activeInHierarchy); }
    }

    private bool offered(string button, UIState state) {
        // Undo depends on whether its button object is active rather than on a panel list.
        return button == "undo" ? scene.undoButton.activeInHierarchy : buttons[button].panels.Contains(state);
    }

    private string sound(AudioSource source) {
        if (source == scene.checkAudio) return "check";
        if (source == scene.victoryMusic) return "victory-music";
        // Any other source counts as smash, for example the one on the cell prefab. A piece's own
        // source counts as slide.
        return source.GetComponent<SlideMover>() != null ? "slide" : "smash";
    }

    // Each cell: the piece's colour (w k b c g m r y: white, black, blue, cyan, green, magenta,
    // red, yellow) and kind, then a mark: + lit green, # lit yellow, * selected,
    // ! just warned.
    private void drawBoard(StringBuilder text) {
        string[,] cells = new string[8, 8];
        char[,] marks = new char[8, 8];
        // Takes every active transform under the board, nested ones included; the board's own
        // transform is skipped.
        foreach (Transform item in board.transform.GetComponentsInChildren<Transform>(false)) {
            if (item == board.transform)
                continue;
            Vector3 at = item.localPosition;
            // Inverts tap's mapping: local x = -1.5, z = 0.5 gives column 5, row 4. Objects that
            // round outside 0 to 7 are left out.
            int column = (int)Math.Round(3.5f - at.x), row = (int)Math.Round(at.z + 3.5f);
            if (column < 0 || column > 7 || row < 0 || row > 7)
                continue;
            if (item.CompareTag("Piece")) {
                string kind = item.gameObject.name.Replace("(Clone)", "");
                // Drops the "(Clone)" that Engine.clone appends. The code is the colour letter
                // followed by the kind's initial, except that a Knight becomes N so it can't clash
                // with King. For example, a blue Rook is "bR".
                cells[row, column] = "wkbcgmry"[Array.IndexOf(COLORS, item.GetComponent<Renderer>().material.color)] + (kind == "Knight" ? "N" : kind.Substring(0, 1));
                Animator animator = item.GetComponent<Animator>();
                if (animator.GetBool("Selected")) marks[row, column] = '*';
                // A warning overrides the selection mark. The fired triggers are cleared, so a
                // warning shows on one screen only.
                if (animator.firedTriggers.Contains("Warning")) marks[row, column] = '!';
                animator.firedTriggers.Clear();
            }
            else if (item.GetComponent<MeshRenderer>().enabled && marks[row, column] == '\0') {
                marks[row, column] = item.GetComponent<MeshRenderer>().material.color == Color.green ? '+' : '#';
            }
        }
        // The board's turn about the vertical axis, rounded to whole degrees.
        text.AppendLine("board turned " + Math.Round(board.transform.localEulerAngles.y) + " degrees");
        text.AppendLine("    0   1   2   3   4   5   6   7");
        for (int row = 0; row < 8; ++row) {
            text.Append(row + " ");
            for (int column = 0; column < 8; ++column)
                text.Append(" " + (cells[row, column] ?? " .") + (marks[row, column] == '\0' ? ' ' : marks[row, column]));
            text.AppendLine();
        }
    }

    /// <summary>
    /// Matched by exact colour equality. The order must follow the letters "wkbcgmry" in drawBoard,
    /// and colorName casts the same index to EColor.
    /// </summary>
    private static readonly Color[] COLORS = { Color.white, Color.black, Color.blue, Color.cyan, Color.green, Color.magenta, Color.red, Color.yellow };

    private static string colorName(Color color) {
        // A colour not in COLORS gives index -1 before the cast.
        return ((EColor)Array.IndexOf(COLORS, color)).ToString();
    }
}
