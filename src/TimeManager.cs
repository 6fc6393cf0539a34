/*
 * Counts elapsed seconds while the component is enabled and shows them as minutes and seconds;
 * reset sets the count back to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimeManager : MonoBehaviour {
    public float time;

    public Text timeText;

    //MonoBehaviour methods
    private void Update() {
        time += Time.deltaTime;
        updateText();
    }

    //PublicMethods
    public void reset() {
        time = 0;
        updateText();
    }

    //PrivateMethods
    private void updateText() {
        // While the text is hidden nothing is formatted, but the count still rises.
        if (!timeText.enabled) { return; }

        int secondsAll = Mathf.FloorToInt(time);
        int minutes = secondsAll/60;
        // For example, 125.7 seconds floors to 125, which shows as 02:05.
        int seconds = secondsAll%60;

        timeText.text = string.Format("{0:00}:{1:00}", minutes, seconds);
    }
}
