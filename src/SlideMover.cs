/*
 * Slides the object in a straight line to a new local position over TotalTime seconds and plays a
 * sound as it starts. Setting Target starts the slide and turns the component on, and Update then
 * runs only until the slide ends.
 */
using UnityEngine;

public class SlideMover : Mover {
    public AudioSource audioSource;

    private Vector3 distance;
    private float elapsedTime;

    public override Vector3 Target {
        get {
            return target;
        }
        set {
            if (value == transform.localPosition) { return; }
            audioSource.Play();
            enabled = true;
            target = value;
            isMoving = true;
            distance = Target - transform.localPosition;
            elapsedTime = 0;
        }
    }

    //MonoBehaviour methods
    private void Update() {
        elapsedTime += Time.deltaTime;
        if (elapsedTime >= TotalTime) {
            // Snaps exactly onto Target, so rounding in the summed steps never leaves it short or
            // past.
            transform.localPosition = Target;
            isMoving = false;
            enabled = false;
        }
        else {
            // The step is a fixed share of distance; with TotalTime 0.5 and frames of 0.1 seconds,
            // each frame covers a fifth of it.
            transform.localPosition += distance * (Time.deltaTime / TotalTime);
            
        }
    }
}
