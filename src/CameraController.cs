/*
 * Moves the camera between a zoomed-out view and five zoomed-in views by playing clips on its
 * Animator. The zoom target is picked by checking whether a category index appears in one of five
 * Inspector lists. AnimateCamera zooms in or out for a given index and, when zooming in, remembers
 * the matching zoom-out clip so that GoBack can return without an index. Each transition sets
 * isAnimating, can fade the universal buttons, and schedules ToggleisAnimating after 0.5 seconds,
 * so calls made during that window are ignored. For shoe zooms, CanAnimateDressAndFustaAlpha
 * checks the saved dress and skirt in DressupManager to decide whether RochiiFusteAnimator also
 * plays.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CameraController : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake only while null, so the first instance to wake keeps it.
    /// </summary>
    public static CameraController instance;
    public enum AnimationStates
    {
        ZoomedInHead,ZoomedInPoseta,ZoomedInBuchet,ZoomedInPantofi,ZoomedInPosetaBrideMaid,ZoomedOut
    }

    /// <summary>
    /// Zooming in is accepted only from ZoomedOut, and zooming out only when the state is not
    /// ZoomedOut.
    /// </summary>
    public AnimationStates AnimationState;

    private Animator CameraAnimator;
    public Animator UniversalButtonsAnimator;

    public Animator RochiiFusteAnimator;

    /// <summary>
    /// An index in ZoomHeadIndexes zooms on the head; the other lists map in the same way to the
    /// bouquet, bag, shoe and bridesmaid-bag views.
    /// </summary>
    [Header("Category that can zoom")]
    public List<int> ZoomHeadIndexes;
    public List<int> ZoomBuchetIndexes;
    public List<int> ZoomPosetaIndexes;
    public List<int> ZoomPantofiIndexes;
    public List<int> ZoomPosetaBrideMaidIndexes;

    /// <summary>
    /// Set true when a clip starts and flipped back 0.5 seconds later; while it is true,
    /// AnimateCamera and GoBack return at once.
    /// </summary>
    [Header("The state of the animation")]
    public bool isAnimating;
    /// <summary>
    /// Written only when zooming in; GoBack replays it and returns early when the state is
    /// ZoomedOut.
    /// </summary>
    string GoBackAnimationName;

    /// <summary>
    /// When true, GoBack plays HOn-Off and clears the flag before it checks the zoom state, so this
    /// also happens when the camera is already zoomed out.
    /// </summary>
    public bool SwitchedFromPantofi;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        CameraAnimator = GetComponent<Animator>();
        AnimationState = AnimationStates.ZoomedOut;
        isAnimating = false;        
    }

    /// <summary>
    /// THE DEFAULT VALUE OF WITH UNIV BUTTON IS TRUE
    /// </summary>
    public void AnimateCamera(bool zoom, int index, bool withUnivBtns = true)
    {
        // Each matching list block runs in turn within one call, so an index that appears in
        // several lists plays each matching clip, and the last one sets the state and
        // GoBackAnimationName.
        if (isAnimating) return;
        if (zoom)
        {
            // Because every zoomed-in state returns here, zooming in always starts from ZoomedOut.
            if (AnimationState == AnimationStates.ZoomedInHead ||
                AnimationState == AnimationStates.ZoomedInPoseta ||
                AnimationState == AnimationStates.ZoomedInBuchet ||
                AnimationState == AnimationStates.ZoomedInPantofi ||
                AnimationState == AnimationStates.ZoomedInPosetaBrideMaid) return;
            #region Zoom on head
            string ZoomInAnimationName = null;
            string ZoomOutAnimationName = null;
            foreach(int i in ZoomHeadIndexes)
            {
                if(i == index)
                {
                    if (AnimationState == AnimationStates.ZoomedInHead) return;
                    isAnimating = true;
                    CameraAnimator.Play("ZoomInHead", 0, 0);
                    GoBackAnimationName = "ZoomOutHead";
                    AnimationState = AnimationStates.ZoomedInHead;
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeOut", 0, 0);
                    }
                    // ToggleisAnimating flips the flag rather than clearing it, so every Invoke
                    // must follow exactly one assignment of true.
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Zoom on left
            foreach (int i in ZoomBuchetIndexes)
            {
                if (i == index)
                {
                    if (AnimationState == AnimationStates.ZoomedInBuchet) return;
                    isAnimating = true;
                    CameraAnimator.Play("ZoomInBuchet", 0, 0);
                    GoBackAnimationName = "ZoomOutBuchet";
                    AnimationState = AnimationStates.ZoomedInBuchet;
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeOut", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Zoom on right
            foreach (int i in ZoomPosetaIndexes)
            {
                if (i == index)
                {
                    if (AnimationState == AnimationStates.ZoomedInPoseta) return;
                    isAnimating = true;
                    CameraAnimator.Play("ZoomInPoseta", 0, 0);
                    GoBackAnimationName = "ZoomOutPoseta";
                    AnimationState = AnimationStates.ZoomedInPoseta;
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeOut", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            foreach (int i in ZoomPosetaBrideMaidIndexes)
            {
                if (i == index)
                {
                    if (AnimationState == AnimationStates.ZoomedInPosetaBrideMaid) return;
                    isAnimating = true;
                    CameraAnimator.Play("ZoomInPosetaBrideMaid", 0, 0);
                    GoBackAnimationName = "ZoomOutPosetaBrideMaid";
                    AnimationState = AnimationStates.ZoomedInPosetaBrideMaid;
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeOut", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Pantofi zoom
            // The DressupData asset name picks the second character's shoe clips; the matching
            // zoom-out name is stored for GoBack.
            if (DressupManager.instance.DressupData.name == "BridesMaidDressupNew")
            {
                ZoomInAnimationName = "ZoomInPantofiPers2";
                ZoomOutAnimationName = "ZoomOutPantofiPers2";
            }
            else
            {
                ZoomInAnimationName = "ZoomInPantofi";
                ZoomOutAnimationName = "ZoomOutPantofi";
            }
            foreach (int i in ZoomPantofiIndexes)
            {
                if (i == index)
                {
                    if (AnimationState == AnimationStates.ZoomedInPantofi) return;
                    isAnimating = true;
                    CameraAnimator.Play(ZoomInAnimationName, 0, 0);
                    // Plays HOn-On on the dress and skirt animator only when the saved dress or
                    // skirt is in a hide-on-shoes list.
                    if (CanAnimateDressAndFustaAlpha())
                    {
                        RochiiFusteAnimator.Play("HOn-On", 0, 0);
                    }
                    GoBackAnimationName = ZoomOutAnimationName;
                    AnimationState = AnimationStates.ZoomedInPantofi;
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeOut", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion

        }
        else
        {
            if (AnimationState == AnimationStates.ZoomedOut) return;
            // The state becomes ZoomedOut before any list is checked, so an index that matches no
            // list still leaves the state zoomed out, with no clip played and isAnimating left
            // false.
            AnimationState = AnimationStates.ZoomedOut;
            #region Zoom out Head
            foreach (int i in ZoomHeadIndexes)
            {
                if (i == index)
                {
                    isAnimating = true;
                    CameraAnimator.Play("ZoomOutHead", 0, 0);
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeIn", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Zoom out Left
            foreach (int i in ZoomBuchetIndexes)
            {
                if (i == index)
                {
                    isAnimating = true;
                    CameraAnimator.Play("ZoomOutBuchet", 0, 0);
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeIn", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Zoom out Right
            foreach (int i in ZoomPosetaIndexes)
            {
                if (i == index)
                {
                    isAnimating = true;
                    CameraAnimator.Play("ZoomOutPoseta", 0, 0);
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeIn", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Zoom out Pantofi
            foreach (int i in ZoomPantofiIndexes)
            {
                if (i == index)
                {
                    isAnimating = true;
                    // Uses the same DressupData name test as zooming in, so the zoom-out clip
                    // matches the zoom-in clip.
                    CameraAnimator.Play(DressupManager.instance.DressupData.name == "BridesMaidDressupNew" ? "ZoomOutPantofiPers2" : "ZoomOutPantofi", 0, 0);
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeIn", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
            #region Zoom out Right for Brides maid
            foreach (int i in ZoomPosetaBrideMaidIndexes)
            {
                if (i == index)
                {
                    isAnimating = true;
                    CameraAnimator.Play("ZoomOutPosetaBrideMaid", 0, 0);
                    if (withUnivBtns)
                    {
                        UniversalButtonsAnimator.Play("UnivButtonFadeIn", 0, 0);
                    }
                    Invoke("ToggleisAnimating", 0.5f);
                    break;
                }
            }
            #endregion
        }
    }
    /// <summary>
    /// Called by name through Invoke, so renaming this method stops the flag from being reset.
    /// </summary>
    public void ToggleisAnimating()
    {
        isAnimating = !isAnimating;
    }
    /// <summary>
    /// Returns to the zoomed-out view by playing GoBackAnimationName, so it needs a prior zoom-in
    /// through AnimateCamera to have set that name.
    /// </summary>
    public void GoBack(bool withUnivBtns = true)
    {
        if (isAnimating) return;
        if(SwitchedFromPantofi)
        {
            RochiiFusteAnimator.Play("HOn-Off", 0, 0);
            SwitchedFromPantofi = false;
        }        
        if (AnimationState == AnimationStates.ZoomedOut) return;
            // Set only after the ZoomedOut check, so an early return leaves the flag false.
            isAnimating = true;
        // When leaving the shoe view, the dress and skirt clip depends on CurrentMainIndex: 7
        // plays On-HOn, and any other value plays On-Off.
        if(AnimationState == AnimationStates.ZoomedInPantofi)
        {
            if (CanAnimateDressAndFustaAlpha())
            {
                if (MainButtonControllerDressup.CurrentMainIndex == 7)
                {
                    RochiiFusteAnimator.Play("On-HOn", 0, 0);
                }
                else
                {
                    RochiiFusteAnimator.Play("On-Off", 0, 0);
                }
            }
        }
        AnimationState = AnimationStates.ZoomedOut;
        CameraAnimator.Play(GoBackAnimationName, 0, 0);
        if (withUnivBtns)
        {
            UniversalButtonsAnimator.Play("UnivButtonFadeIn", 0, 0);
        }
        Invoke("ToggleisAnimating", 0.5f);
    }
    /// <summary>
    /// Returns true when the saved dress index (LocalSave[1]) is in DressIndexToHideOnShoes, or the
    /// saved skirt index (LocalSave[2] in the scene with build index 2, otherwise LocalSave[3]) is
    /// in FustaIndexToHideOnShoes. A value of -1 skips that check. For example, LocalSave[1] = 5
    /// with 5 in the dress list returns true without checking the skirt.
    /// </summary>
    public bool CanAnimateDressAndFustaAlpha()
    {
        bool Condition = false;
        int i = 1;
        int j;
        if (SceneManager.GetActiveScene().buildIndex == 2)
        {
            j = 2;
        }
        else
        {
            j = 3;
        }

        // Verify the rochie
        if (DressupManager.instance.LocalSave[i] != -1)
        {
            foreach (int No in DressupManager.instance.DressIndexToHideOnShoes)
            {
                if (No == DressupManager.instance.LocalSave[i])
                {
                    Debug.Log(No);
                    Condition = true;
                    break;
                }
            }
        }

        // Verify the fusta
        if (!Condition) if (DressupManager.instance.LocalSave[j] != -1)
            {
                foreach (int No in DressupManager.instance.FustaIndexToHideOnShoes)
                {
                    if (No == DressupManager.instance.LocalSave[j])
                    {
                        Condition = true;
                        Debug.Log(No);
                        break;
                    }
                }
            }

        return Condition;
    }
}
