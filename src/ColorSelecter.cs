/*
 * Lets each UI slot cycle through eight colours while no two slots hold the same one. colors
 * stores each slot's choice as an EColor value, availabilities marks which of the eight values are
 * free, and updateColor paints the slot's image. Start must run before getColor, because colors is
 * only allocated there.
 */
using UnityEngine;
using UnityEngine.UI;

public class ColorSelecter : MonoBehaviour {
    private const int COLORS = 8;

    public GameObject[] blacks;
    public Image[]      images;

    private EColor[] colors;

    /// <summary>
    /// Indexed by the integer value of an EColor, so images may hold at most COLORS entries.
    /// </summary>
    private bool[] availabilities = new bool[COLORS];

    public Color getColor(int index) {
        return color(colors[index]);
    }

    private void Start() {
        colors = new EColor[images.Length];
        // Slot i starts on EColor value i and marks it taken; values beyond the number of slots
        // start free.
        for (int i = 0; i < images.Length; ++i) {
            colors[i] = (EColor)i;
            availabilities[i] = false;
            updateColor(i);
        }
        for (int i = images.Length; i < COLORS; ++i) {
            availabilities[i] = true;
        }
    }

    public void next(int selecterIndex) {
        // The slot's own colour is freed first, so the search always ends, at worst back on the
        // same colour. Example: slots hold 0 and 1; next(0) frees 0, skips the taken 1 and takes
        // 2.
        availabilities[(int)colors[selecterIndex]] = true;

        int next = (int)colors[selecterIndex];
        do {
            if (++next >= COLORS) next = 0;
        } while (!availabilities[next]);

        colors[selecterIndex] = (EColor)next;
        availabilities[next] = false;
        updateColor(selecterIndex);
    }

    public void prev(int selecterIndex) {
        availabilities[(int)colors[selecterIndex]] = true;

        int prev = (int)colors[selecterIndex];
        do {
            // Runs the same search downwards, wrapping from 0 to COLORS - 1.
            if (--prev < 0) prev = COLORS - 1;
        } while (!availabilities[prev]);

        colors[selecterIndex] = (EColor)prev;
        availabilities[prev] = false;
        updateColor(selecterIndex);
    }

    private Color color(EColor color) {
        switch (color) {
            case EColor.White:   return Color.white;
            case EColor.Black:   return Color.black;
            case EColor.Blue:    return Color.blue;
            case EColor.Cyan:    return Color.cyan;
            case EColor.Green:   return Color.green;
            case EColor.Magenta: return Color.magenta;
            case EColor.Red:     return Color.red;
            case EColor.Yellow:  return Color.yellow;
        }
        // Reached only for a value outside the eight handled cases.
        return Color.clear;
    }

    private void updateColor(int index) {
        Image image = images[index];
        blacks[index].SetActive(colors[index] == EColor.Black);
        image.color = color(colors[index]);
    }
}
