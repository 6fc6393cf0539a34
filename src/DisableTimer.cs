/*
 * Shows its object for the given number of seconds, then hides it; Update runs only while the
 * object is active.
 */
using UnityEngine;

public class DisableTimer : MonoBehaviour {
    private float remainingTime;

    public void setTimer(float time) {
        remainingTime = time;
        this.gameObject.SetActive(true);
    }

    void Update() {
        remainingTime -= Time.deltaTime;
        if (remainingTime <= 0)
            this.gameObject.SetActive(false);
    }
}
