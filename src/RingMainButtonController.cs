/*
 * Shows which main category is active by giving that button OnMaterial and clearing the material
 * on the others. MainIndex is 1-based, so button i matches MainIndex - 1.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RingMainButtonController : MonoBehaviour
{
    public static RingMainButtonController instance;
    public List<Image> MainButtons;
    public Material OnMaterial;
    private void Awake()
    {
        if (instance == null)
            instance = this;
    }
    public void ToggleMainButtons()
    {
        for (int i = 0; i < MainButtons.Count; i++)
        {
            // When MainIndex is 0, no i matches, so every button is cleared.
            if (i == RingManager.MainIndex - 1)
            {
                MainButtons[i].material = OnMaterial;
            }
            else
            {
                MainButtons[i].material = null;
            }
        }
    }
}
