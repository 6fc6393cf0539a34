/*
 * Reads the pre-game choices. Each TextSwitcher index is cast directly to ControllerType, so the
 * switcher entries must follow the enum's order, and the colours come from selector slots 0 and 1.
 */
using UnityEngine;

public class ControllerGetter2 : MonoBehaviour {
    public TextSwitcher type1;
    public TextSwitcher type2;
    public ColorSelecter colors;

    public ControllerType getType1() {
        return (ControllerType)type1.index;
    }

    public ControllerType getType2() {
        return (ControllerType)type2.index;
    }

    public Color getColor1() {
        return colors.getColor(0);
    }

    public Color getColor2() {
        return colors.getColor(1);
    }
}
