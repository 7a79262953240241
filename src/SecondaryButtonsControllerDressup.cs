/*
 * Runs the dressup scene's strip of secondary buttons. Awake takes the static instance if none is
 * set and gives each listed button its list position as its index. LoadSecondaryButtons fills the
 * buttons for the current main category with sprites and lock types and reads the saved selection,
 * which Update uses to keep Glow over the selected button. ToggleAnimation opens or closes the
 * strip and ignores further calls until WaitForAnimation finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SecondaryButtonsControllerDressup : MonoBehaviour
{
    //Public Variables
    public List<SecondaryButtonsDelegateDressup> SecondaryButtons;
    public Animator SecondaryButtonsAnimator;
    public ScrollRect SecondaryButtonsScrollRect;
    public bool IsOn, IsAnimating;
    public _data_new_string SceneData;
    public static SecondaryButtonsControllerDressup instance;
    public Transform Glow;
    /// <summary>
    /// Selected button of the shown category, or -1 when nothing is chosen; the delegates' click
    /// listeners also write it.
    /// </summary>
    public int CurrentSecondaryIndex;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        DelegateSecondaryButtons();
    }

    public void Update()
    {
        // -1 means no selection, so no button is indexed and Glow stays where it was.
        if (CurrentSecondaryIndex == -1)
            return;
        Glow.position = SecondaryButtons[CurrentSecondaryIndex].transform.position;
    }

    private void DelegateSecondaryButtons()
    {
        var indexOffset = 0;
        foreach (var secButton in SecondaryButtons)
        {
            secButton.DelegateSecondaryButton(indexOffset);
            indexOffset++;
        }
    }

    public void LoadSecondaryButtons()
    {
        // CurrentMainIndex is one-based, hence the - 1. Main index 3 with CategoryNo 12 starts the
        // sprite block at 24, one entry per button.
        var sceneDataOffset = (MainButtonControllerDressup.CurrentMainIndex - 1) * SceneData.CategoryNo;

        CurrentSecondaryIndex = DressupManager.instance.LocalSave[MainButtonControllerDressup.CurrentMainIndex - 1];

        if (CurrentSecondaryIndex == -1)
        {
            Glow.gameObject.SetActive(false);
        }
        else
            Glow.gameObject.SetActive(true);

        var buttonCounter = 0;
        foreach (var secButton in SecondaryButtons)
        {
            if (IAPDataManager.instance.GetStatus(buttonCounter + 1, MainButtonControllerDressup.CurrentMainIndex - 1, -1))
                secButton.UpdateSprite(Resources.Load<Sprite>(SceneData.SecondaryButtonImages[sceneDataOffset]), IAPDataManager.instance.GetLockType(IAPDataManager.instance.GetCurrentSceneIndex(), MainButtonControllerDressup.CurrentMainIndex - 1, buttonCounter + 1));
            else
                secButton.UpdateSprite(Resources.Load<Sprite>(SceneData.SecondaryButtonImages[sceneDataOffset]), IAPDataManager.LockTypes.None);
            sceneDataOffset++;
            buttonCounter++;
        }
    }

    public void ToggleAnimation()
    {
        var onState = !IsOn;
        // IsOn flips only after this check, so a call during a running animation changes nothing.
        if (IsAnimating)
            return;
        IsAnimating = true;
        IsOn = onState;
        if (onState)
        {
            SecondaryButtonsAnimator.Play("SecOn", 0, 0f);
        }
        else
        {
            SecondaryButtonsAnimator.Play("SecOff", 0, 0f);
        }
        StartCoroutine(WaitForAnimation(onState));
    }

    public IEnumerator WaitForAnimation(bool on)
    {
        // Waits 0.5 seconds before allowing the next toggle. On close, it stops scrolling and
        // resets the y of the first child's second child to 0, so the strip reopens at the start.
        yield return new WaitForSeconds(0.5f);
        if (!on)
        {
            SecondaryButtonsScrollRect.StopMovement();
            Vector3 pos = SecondaryButtonsScrollRect.transform.GetChild(0).GetChild(1).localPosition;
            SecondaryButtonsScrollRect.transform.GetChild(0).GetChild(1).localPosition = new Vector3(pos.x, 0, pos.z);
        }
        IsAnimating = false;
    }
}
