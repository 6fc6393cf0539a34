/*
 * Lets each player cycle through text options and keeps at least one switcher at index 0.
 */
using UnityEngine;

public class PlayerTypeSelecter : MonoBehaviour
{
    public TextSwitcher[] switchers;

    public void next(int switcherIndex)
    {
        switchers[switcherIndex].next();
        check(switcherIndex);
    }

    public void prev(int switcherIndex)
    {
        switchers[switcherIndex].prev();
        check(switcherIndex);
    }

    /// <summary>
    /// When the changed switcher leaves index 0 and no other switcher is at 0, one is reset:
    /// switcher 1 if the changed one is 0, otherwise switcher 0. With two switchers, moving
    /// switcher 0 off 0 while switcher 1 sits at 2 resets switcher 1 to 0.
    /// </summary>
    private void check(int switcherIndex)
    {
        if (switchers[switcherIndex].index != 0)
        {
            for (int i = 0; i < switchers.Length; i++)
            {
                if (i != switcherIndex && switchers[i].index == 0)
                {
                    return;
                }
            }
            if (switcherIndex == 0)
            {
                switchers[1].index = 0;
                switchers[1].updateText();
            }
            else
            {
                switchers[0].index = 0;
                switchers[0].updateText();
            }
        }
    }
}
