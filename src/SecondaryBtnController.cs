using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The item panel of the makeup and nails scenes: it slides in and out, holds the item buttons of
/// the chosen category and puts the glow on the saved item.
/// </summary>
public class SecondaryBtnController : MonoBehaviour
{
    public static SecondaryBtnController instance;

    public List<SecondaryBtnDelegate> SecondaryButtons;
    public Animator SecondaryButtonsAnimator;
    public Transform Glow;
    public Transform Dummy;
    public List<Transform> DummyNailPlacers;
    public bool areSecondaryButtonsAnimating;
    public bool areSecondaryButtonsLoaded;

    bool isShowing;

    /// <summary>
    /// Setting a new value plays "SecOn" or "SecOff"; areSecondaryButtonsAnimating stays up until
    /// the clip has played.
    /// </summary>
    public bool areSecondaryButtonsShowing
    {
        get { return isShowing; }
        set
        {
            if (isShowing == value) return;
            isShowing = value;
            SecondaryButtonsAnimator.Play(value ? "SecOn" : "SecOff", 0, 0f);
            StartCoroutine(WaitForAnimation());
        }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    IEnumerator WaitForAnimation()
    {
        areSecondaryButtonsAnimating = true;
        // The state info shows the new clip from the next frame on.
        yield return null;
        while (SecondaryButtonsAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1)
            yield return null;
        areSecondaryButtonsAnimating = false;
    }

    void Update()
    {
        // The glow is on the selected button, so it moves along when the list scrolls, and it is
        // hidden while nothing is selected.
        int item = ButtonsDetails.instance.CurrentItemIndex;
        bool selected = item >= 0 && item < SecondaryButtons.Count;
        Glow.gameObject.SetActive(selected);
        if (selected)
            Glow.position = SecondaryButtons[item].transform.position;
    }

    /// <summary>
    /// Fills the buttons from SceneData.SecondaryButtonImages, CategoryNo entries a category, with
    /// their lock icons, then sets areSecondaryButtonsLoaded. Bride dress-up items shown in the
    /// makeup scene take their locks from the bride's IAP row (IAPData 1, build index 2).
    /// </summary>
    public IEnumerator LoadSecondaryButtons(int buttonArrayIndex, _data_new_string additionalData)
    {
        areSecondaryButtonsLoaded = false;

        var data = additionalData != null ? additionalData : ButtonsDetails.instance.SceneData;
        int iapRow = -1;
        if (ButtonsDetails.instance.makeupManager != null && data.name == "BrideDressupNew")
            iapRow = 1;
        int sceneIndex = iapRow == -1 ? IAPDataManager.instance.GetCurrentSceneIndex() : iapRow;

        int imageIndex = buttonArrayIndex * data.CategoryNo;
        for (int i = 0; i < SecondaryButtons.Count; i++)
        {
            var button = SecondaryButtons[i];
            button.ButtonIndex = i;
            var sprite = Resources.Load<Sprite>(data.SecondaryButtonImages[imageIndex + i]);
            if (IAPDataManager.instance.GetStatus(i + 1, buttonArrayIndex, iapRow))
                button.ChangeButtonSprite(sprite, IAPDataManager.instance.GetLockType(sceneIndex, buttonArrayIndex, i + 1));
            else
                button.ChangeButtonSprite(sprite);
        }

        yield return null;
        areSecondaryButtonsLoaded = true;
    }
}
