/*
 * Spins this object about its vertical axis as one finger drags; a drag across the full screen
 * width turns it 360 degrees.
 */
using UnityEngine;

public class RotaterByTouch : MonoBehaviour {
    private void Update() {

        if (Input.touchCount == 1) {
            Touch touch = Input.GetTouch(0);
            if (touch.phase == TouchPhase.Moved) {
                gameObject.transform.Rotate(new Vector3(0, -(touch.deltaPosition.x * 360 / Screen.width), 0));
            }
        }
    }
}
