/*
 * Runs the menu screens by showing one panel for each UIState, and starts, pauses and ends play.
 * Each screen change hides the current panel, shows the new one and remembers the previous state
 * so that back can return to it. Entering Play turns on the GameManager and the TimeManager.
 * Pause, main menu and victory turn both off, which stops play and the clock. newGame reads both
 * sides' controller types and colours from getter2, starts the game, may show an ad and then
 * enters Play. Two option switches turn the timer display and all sound on or off.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class UIManager : MonoBehaviour {
    public AudioSource victoryMusic;
    public TimeManager timeManager;
    public GameManager gameManager;

    public Text victoryColor;
    public GameObject timer;

    public GameObject[] panels; // from 0 to (last index num -1) of enum: Main, Play, Paused, Options, Players2, Victory
    public TextSwitcher showTime;
    public TextSwitcher sounds;

    public ControllerGetter2 getter2;
    public BoardTrackableEventHandler markerTracker;

    /// <summary>
    /// Starts as Main, the enum default, so the first change in Start hides the Main panel and then
    /// shows it again.
    /// </summary>
    private UIState currentState;
    private UIState prevState;

    //MonoBehavbiour methods
    private void Start() {
        Input.simulateMouseWithTouches = false;
        changeState(UIState.Main);
        updateShowTime();
    }

    //PrivateMethods
    private GameObject panel(int index) {
        return panels[index];
    }

    private GameObject panel(UIState state) {
        // Casts the state to its position in the enum, so the panels array must follow UIState's
        // order.
        return panel((int)state);
    }

    private void changeState(UIState state) {
        panel(currentState).SetActive(false);
        panel(state).SetActive(true);
        // Only one earlier state is kept, so calling back twice in a row returns to the screen it
        // started from.
        prevState = currentState;
        currentState = state;
    }

    //PublicMethods
    public void mainMenu() {
        gameManager.enabled = false;
        timeManager.enabled = false;
        changeState(UIState.Main);
    }

    public void victory(Color color) {
        gameManager.enabled = false;
        timeManager.enabled = false;
        changeState(UIState.Victory);

        victoryColor.color = color;
        // Only these named Unity colours set a label; any other colour keeps the earlier text.
        if (color == Color.black) {
            victoryColor.text = "BLACK";
        }
        else if (color == Color.white) {
            victoryColor.text = "WHITE";
        }
        else if (color == Color.blue) {
            victoryColor.text = "BLUE";
        }
        else if (color == Color.cyan) {
            victoryColor.text = "CYAN";
        }
        else if (color == Color.green) {
            victoryColor.text = "GREEN";
        }
        else if (color == Color.magenta) {
            victoryColor.text = "MAGENTA";
        }
        else if (color == Color.red) {
            victoryColor.text = "RED";
        }
        else if (color == Color.yellow) {
            victoryColor.text = "YELLOW";
        }
        victoryMusic.Play();
    }

    public void players2() {
        changeState(UIState.Players2);
    }

    public void newGame() {
        gameManager.newGame(getter2.getType1(), getter2.getColor1(), getter2.getType2(), getter2.getColor2());
        markerTracker.setMarkerTimer(10, gameManager.Board.GameObject);
        // If no ad is ready, the game starts without one.
        if (Advertisement.IsReady()) {
            Advertisement.Show();
        }
        continueGame();
    }

    public void pause() {
        gameManager.enabled = false;
        timeManager.enabled = false;
        changeState(UIState.Paused);
    }

    public void continueGame() {
        gameManager.enabled = true;
        timeManager.enabled = true;
        changeState(UIState.Play);
    }

    public void options() {
        changeState(UIState.Options);
    }

    public void back() {
        changeState(prevState);
    }

    public void quit() {
        Application.Quit();
    }

    public void updateShowTime() {
        if (showTime.index == 0) { timer.SetActive(true); }
        else { timer.SetActive(false); }
    }

    public void updateSounds() {
        // Any index other than 0 mutes all audio by setting the global listener volume to zero.
        if (sounds.index == 0) { AudioListener.volume = 1.0f; }
        else { AudioListener.volume = 0.0f; }
    }
}
