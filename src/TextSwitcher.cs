/*
 * Steps through a list of texts, wrapping round at both ends, and shows the one at index in its
 * UI Text.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextSwitcher : MonoBehaviour {
    public Text text;
    public string[] texts;
    public int index;

    //MonoBehaviour methods
    private void Start() {
        updateText();
    }

    //PublicMethods
    public void next() {
        if (++index >= texts.Length) index = 0;
        updateText();
    }

    public void prev() {
        if (--index < 0) index = texts.Length - 1;
        updateText();
    }

    public void updateText() {
        text.text = texts[index];
    }
}
