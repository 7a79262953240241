/*
 * Singleton that marks the active dressup main button by giving it OnMaterial and clearing the
 * material on every other button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainButtonControllerDressup : MonoBehaviour
{
    public static MainButtonControllerDressup instance;
    //controller instance
    public List<MainButtonDelegateDressup> MainButtons;
    public Material OnMaterial;
    public static int CurrentMainIndex;

    void Awake()
    {
        // -1 matches no non-negative ButtonIndex, so such a button counts as a new selection on
        // its first click.
        CurrentMainIndex = -1;
        if (instance == null) instance = this;
    }

    public void SwitchMainButtonsOff(int OnIndex)
    {
        foreach(var item in MainButtons)
        {
            if(item.ButtonIndex == OnIndex) 
            {
                item.GetComponent<Image>().material = OnMaterial;
                continue;
            }
            item.GetComponent<Image>().material = null;
        }
    }
}
