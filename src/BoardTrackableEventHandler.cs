/*
 * Hides the board until the marker is tracked, and shows markerMessage if the marker has not been
 * found before the countdown set by setMarkerTimer runs out. Finding the marker cancels the
 * countdown, reveals the board and hides the message. Losing the marker only clears the tracking
 * flag.
 */
using UnityEngine;
using Vuforia;

public class BoardTrackableEventHandler : DefaultTrackableEventHandler {
    public GameObject markerMessage;

    private GameObject board;
    private float      timeRemaining;
    private bool       tracking;

    public void setMarkerTimer(float time, GameObject board) {
        // While the marker is already tracked this call does nothing, so the board stays visible
        // and the previously stored board reference is kept.
        if (tracking)
            return;

        this.board = board;
        board.SetActive(false);

        timeRemaining = time;
    }

    protected override void OnTrackingFound() {
        tracking = true;
        timeRemaining = 0;

        if (board != null) {
            board.SetActive(true);
            markerMessage.SetActive(false);
        }
    }

    protected override void OnTrackingLost() {
        tracking = false;
    }

    private void Update() {
        if (timeRemaining > 0) {
            timeRemaining -= Time.deltaTime;
            if (timeRemaining <= 0)
                markerMessage.SetActive(true);
        }
    }
}
