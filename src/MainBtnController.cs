/*
 * Switches a list of main buttons so at most one is on: all are turned off first, then only the
 * given index, if it is in range, is turned on.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainBtnController : MonoBehaviour
{
    public static MainBtnController instance;

    public List<MainBtnDelegate> MainButtons;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ToggleMainButtons(int onButtonIndex)
    {
        foreach (var item in MainButtons)
        {
            item.ToggleButton(false);
        }
        if (onButtonIndex >= 0 && onButtonIndex < MainButtons.Count)
            MainButtons[onButtonIndex].ToggleButton(true);
    }
}
