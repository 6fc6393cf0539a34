using UnityEngine;
using UnityEngine.UI;

public class ValueWriter : MonoBehaviour {
    public Slider slider;
    public Text secondsText;

    public GameManager gameManager;

    public void updateThinkingTime() {
        secondsText.text = "" + slider.value + "sec";
        gameManager.thinkingTime = slider.value;
    }
}
