/*
 * Switches the ring editor's main category when its button is clicked, and refreshes the secondary
 * button strip and the highlight to match.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RingMainButtonDelegate : MonoBehaviour
{
    public int ButtonIndex;

    private void Awake()
    {
        GetComponent<Button>().onClick.AddListener(() => Delegate());
    }
    private void Delegate()
    {
        // Ignored while the secondary strip is animating or when the category is already active.
        if (RingSecondaryControler.instance.IsAnimating)
            return;
        if (RingManager.MainIndex == ButtonIndex)
            return;
        RingManager.MainIndex = ButtonIndex;
        // Closes any open stone editing before the category changes.
        OptiuniPietreController.instance.StopPanel();
        if (ButtonIndex == 4)
        {
            TutorialManager.instance.TurnOnTutorial();
        }
        if (!RingSecondaryControler.instance.IsOn)
        {
            RingSecondaryControler.instance.ToggleAnimation();
            RingSecondaryControler.instance.LoadSecondaryButtons();
            // When the strip is closed, its buttons are loaded at once and it opens.
            AudioManager.instance.PlayClip("categorii");
        }
        else
        {
            AudioManager.instance.PlayClip("categorii");
            RingSecondaryControler.instance.ToggleAnimation();
            // When the strip is already open, it slides shut and its buttons reload at 0.5 s, just
            // as WaitForAnimation clears IsAnimating. ToggleAnimation at 0.55 s then reopens it.
            // Earlier, ToggleAnimation would be refused while IsAnimating is still set.
            RingSecondaryControler.instance.Invoke("LoadSecondaryButtons", .5f);
            RingSecondaryControler.instance.Invoke("ToggleAnimation", .55f);
        }
        RingMainButtonController.instance.ToggleMainButtons();
    }
}
