/*
 * Singleton shared by the Makeup and Nails main buttons. It holds the current category index and
 * the data whose ModifiableImages the buttons load, and it switches off every button except the
 * chosen one.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainButtonsController : MonoBehaviour
{
    public static MainButtonsController instance;
    public List<MainButtonDelegate> MainButtons;
    public static int CurrentMainIndex;
    public _data_new_string CurrentData;
    
    void Awake()
    {
        CurrentMainIndex = -1;
        if(instance == null) instance = this;
    }

    public void SwitchMainButtonsOff(int OnIndex)
    {
        foreach(var item in MainButtons)
        {
            if(item.ButtonIndex == OnIndex) continue;
            item.SwitchOff();
        }
    }
}
