/*
 * Runs the secondary button strip for the current main category. LoadSecondaryButtons sets
 * RingManager.SecondaryIndex from the ring's saved choice, resets the scroll position and gives
 * each button its sprite and lock type. ToggleAnimation opens or closes the strip, and
 * WaitForAnimation clears IsAnimating after a fixed half second. Update keeps the Glow on the
 * selected button every frame, so it follows scrolling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RingSecondaryControler : MonoBehaviour
{
    public static RingSecondaryControler instance;
    public List<Button> SecondaryButtons;
    public Transform content;
    public _data_ring_string RingData;
    public Transform Glow;
    public Transform DummyPiatra;
    public Animator SecondaryButtonsAnimator;
    public ScrollRect SecondaryButtonsScrollRect;
    public bool IsOn, IsAnimating;

    private void Awake()
    {
        if (instance == null)
            instance = this;
    }
    public void LoadSecondaryButtons()
    {
        // Categories 1 to 3 restore the saved shape, color or big stone as the selected button.
        // Any other category gets 0, which means nothing is selected.
        if (RingManager.MainIndex == 1)
        {
            RingManager.SecondaryIndex = RingManager.instance.RingShapeLS;
        }
        else if (RingManager.MainIndex == 2)
        {
            RingManager.SecondaryIndex = RingManager.instance.RingColorLS;
        }
        else if (RingManager.MainIndex == 3)
        {
            RingManager.SecondaryIndex = RingManager.instance.RingStoneBigLS;
        }
        else
        {
            RingManager.SecondaryIndex = 0;
        }

        if (RingManager.SecondaryIndex != 0)
        {
            Glow.gameObject.SetActive(true);
        }
        else
        {
            Glow.gameObject.SetActive(false);
        }
        SecondaryButtonsNavigation.instance.canMove = false;
        content.localPosition = Vector3.zero;
        // Each category owns 8 consecutive entries in RingData.SecondaryButtons. MainIndex 3 gives
        // offset 16, so button i uses entry 16 + i.
        int toAdd = (RingManager.MainIndex - 1) * 8;
        for (int i = 0; i < SecondaryButtons.Count; i++)
        {
            // Item numbers passed to IAPDataManager are 1-based and categories 0-based. When
            // GetStatus returns false, the button gets LockTypes.None and its lock icon is hidden.
            if (IAPDataManager.instance.GetStatus(i + 1, RingManager.MainIndex - 1))
            {
                SecondaryButtons[i].GetComponent<RingSecondaryDelegate>().UpdateSprite(
                    Resources.Load<Sprite>(RingData.SecondaryButtons[toAdd + i]),
                    IAPDataManager.instance.GetLockType(IAPDataManager.instance.GetCurrentSceneIndex(), RingManager.MainIndex - 1, i + 1));
            }
            else
            {
                SecondaryButtons[i].GetComponent<RingSecondaryDelegate>().UpdateSprite(
                    Resources.Load<Sprite>(RingData.SecondaryButtons[toAdd + i]), 
                    IAPDataManager.LockTypes.None);
            }
        }
    }
    public void ToggleAnimation()
    {
        bool animate = !IsOn;
        // Refused while a previous toggle is still running. animate is read first, but IsOn
        // changes only when the toggle goes ahead.
        if (IsAnimating)
            return;
        IsAnimating = true;
        IsOn = animate;
        if (animate)
        {
            // Plays the state from its start on layer 0, even if it was partway through.
            SecondaryButtonsAnimator.Play("RingSecondaryAnimationOn", 0, 0);
        }
        else
        {
            SecondaryButtonsAnimator.Play("RingSecondaryAnimationOff", 0, 0);
        }
        StartCoroutine(instance.WaitForAnimation(animate));
    }

    public IEnumerator WaitForAnimation(bool on)
    {
        // Fixed wait that does not depend on the clip's real length.
        yield return new WaitForSeconds(.5f);
        if (!on)
        {
            // Stops any leftover scroll momentum once the strip has closed.
            SecondaryButtonsScrollRect.StopMovement();
        }
        IsAnimating = false;
    }
    public void Update()
    {
        if (RingManager.SecondaryIndex == 0)
            return;
        // SecondaryIndex is 1-based, so the glow goes on button SecondaryIndex - 1.
        Glow.position = SecondaryButtons[RingManager.SecondaryIndex - 1].transform.position;
    }
}
