/*
 * Lets the user edit one placed small stone from a panel. InitializePanel picks the stone, and the
 * buttons wired in Awake scale it, rotate it or move it one step, with each move checked by
 * RingManager.verifyPosition. Every edit is written back into RingManager's per-stone lists
 * through SaveCurrentPiatra. While a stone is selected, Update pulses its alpha to mark it, and
 * StopPanel or the next InitializePanel sets it back to opaque. The panel is shown and hidden
 * through an animator bool, so its Animator handles the transitions.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptiuniPietreController : MonoBehaviour
{
    /// <summary>
    /// Static handle used by other scripts. The first instance to wake keeps it, and later
    /// instances leave it unchanged.
    /// </summary>
    public static OptiuniPietreController instance;
    public enum Directions
    {
        Up,
        Down,
        Left,
        Right
    }
    #region Public UI References
    [Header("Animation")]
    public Animator PanelAnimator;
    [Header("UI")]
    public Image TargetImage;
    public Button ZoomInBtn;
    public Button ZoomOutBtn;
    public Button RotateLeftBtn;
    public Button RotateRightBtn;
    public Button MoveUpBtn;
    public Button MoveDownBtn;
    public Button MoveLeftBtn;
    public Button MoveRightBtn;
    public Image CurrentPiatra;
    #endregion
    #region Public Variables
    [Header("Parameters Values")]
    public float MaxScale = 1.5f;
    public float MinScale = 0.5f;
    public float ScaleIncrementValue = 0.25f;
    public float RotateIncrementValue = 3f;
    public float AnimationOffset = 0.2f;
    /// <summary>
    /// Lowest alpha the selected stone reaches before AnimateCurrentPiatra turns the fade back up
    /// toward 1.
    /// </summary>
    public float Alphathreshold = 0.5f;
    /// <summary>
    /// Fade direction for the pulse: -1 lowers alpha and 1 raises it. Starting at -1 makes a newly
    /// selected stone fade out first.
    /// </summary>
    public int Direction = -1;
    #region Moving Piatra Params
    /// <summary>
    /// Step, in local-position units, that each move button shifts the stone along one axis.
    /// </summary>
    public float MovingAmount = 1f;
    #endregion
    #endregion
    #region Private Variables
    /// <summary>
    /// Scratch value shared by the four move lambdas. It holds the candidate position while
    /// RingManager checks it.
    /// </summary>
    private Vector3 piatraMovingPosition;
    /// <summary>
    /// Reads and writes the Animator's "isOn" bool. The setter skips writes that would not change
    /// the value, so a repeated call does not touch the Animator.
    /// </summary>
    public bool IsPanelShowing
    {
        get
        {
            return PanelAnimator.GetBool("isOn");
        }
        set
        {
            if (value == IsPanelShowing)
                return;
            PanelAnimator.SetBool("isOn", value);
        }
    }
    public bool IsPanelAnimating
    {
        get
        {
            // Compares elapsed time in the current layer-0 state plus AnimationOffset against the
            // state's length. With length 1 and offset 0.2, normalizedTime 0.7 gives 0.9 < 1, so
            // it is animating; 0.85 gives 1.05, so it is not.
            if (PanelAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime * PanelAnimator.GetCurrentAnimatorStateInfo(0).length + AnimationOffset < PanelAnimator.GetCurrentAnimatorStateInfo(0).length)
                return true;
            return false;
        }
    }
    #endregion

    private void Awake()
    {
        if (instance == null)
            instance = this;
        // Zoom buttons pass a signed scale step and rotate buttons pass a signed angle.
        // ModifyPiatra treats the other argument as 0 and skips that change.
        ZoomInBtn.onClick.AddListener(() => ModifyPiatra(scaleAmount: +ScaleIncrementValue));

        ZoomOutBtn.onClick.AddListener(() => ModifyPiatra(scaleAmount: -ScaleIncrementValue));

        // Rotating right subtracts from the z angle, which turns the image clockwise as seen by
        // the default 2D camera.
        RotateRightBtn.onClick.AddListener(() => ModifyPiatra(rotateAmount: -RotateIncrementValue));

        RotateLeftBtn.onClick.AddListener(() => ModifyPiatra(rotateAmount: +RotateIncrementValue));


        MoveUpBtn.onClick.AddListener(() =>
    {
        // Builds the candidate position from the current local position and applies it only if
        // RingManager.verifyPosition accepts its x and y. The lambda assumes CurrentPiatra is set.
        piatraMovingPosition = new Vector3(CurrentPiatra.transform.localPosition.x, CurrentPiatra.transform.localPosition.y + MovingAmount, CurrentPiatra.transform.localPosition.z);
        if (RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y))
            CurrentPiatra.transform.localPosition = piatraMovingPosition;
        // Saves whether or not the move was accepted, so a rejected move rewrites the unchanged
        // values.
        SaveCurrentPiatra();
    });

        MoveDownBtn.onClick.AddListener(() =>
    {
        piatraMovingPosition = new Vector3(CurrentPiatra.transform.localPosition.x, CurrentPiatra.transform.localPosition.y - MovingAmount, CurrentPiatra.transform.localPosition.z);
        if (RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y))
            CurrentPiatra.transform.localPosition = piatraMovingPosition;
        SaveCurrentPiatra();
    });

        MoveLeftBtn.onClick.AddListener(() =>
    {
        piatraMovingPosition = new Vector3(CurrentPiatra.transform.localPosition.x - MovingAmount, CurrentPiatra.transform.localPosition.y, CurrentPiatra.transform.localPosition.z);
        if (RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y))
            CurrentPiatra.transform.localPosition = piatraMovingPosition;
        SaveCurrentPiatra();
    });

        MoveRightBtn.onClick.AddListener(() =>
    {
        piatraMovingPosition = new Vector3(CurrentPiatra.transform.localPosition.x + MovingAmount, CurrentPiatra.transform.localPosition.y, CurrentPiatra.transform.localPosition.z);
        if (RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y))
            CurrentPiatra.transform.localPosition = piatraMovingPosition;
        SaveCurrentPiatra();
    });
    }
    // Update is called once per frame
    void Update() {
        // Passing deltaTime makes alpha change by one unit per second. With Alphathreshold 0.5,
        // each half of the pulse takes about half a second.
        AnimateCurrentPiatra(Time.deltaTime);
    }
    public void InitializePanel(Sprite targetSprite, Image currentPiatra)
    {
        // Sets the previous stone back to opaque white, because the pulse may have left it
        // part-transparent.
        if (CurrentPiatra != null)
        {
            CurrentPiatra.color = new Color(1f, 1f, 1f, 1f);
        }
        CurrentPiatra = currentPiatra;
        TargetImage.sprite = targetSprite;
        // Sizes the target image to the sprite texture's pixel dimensions.
        TargetImage.GetComponent<RectTransform>().sizeDelta = new Vector2(targetSprite.texture.width, targetSprite.texture.height);
        IsPanelShowing = true;
    }
    public void StopPanel()
    {
        // Does nothing when the panel is already hidden, so the stone's color and the
        // CurrentPiatra reference are left as they are.
        if (!IsPanelShowing)
            return;
        if (CurrentPiatra != null)
        {
            CurrentPiatra.color = new Color(1f, 1f, 1f, 1f);
        }
        CurrentPiatra = null;
        IsPanelShowing = false;
    }
    private void AnimateCurrentPiatra(float value)
    {
        // With no stone selected there is nothing to pulse. This is the normal state after
        // StopPanel.
        if (CurrentPiatra == null)
            return;
        // Moves alpha by Direction * deltaTime and keeps RGB at white.
        CurrentPiatra.color = new Color(1, 1, 1, CurrentPiatra.color.a + Direction * value);
        if (CurrentPiatra.color.a <= Alphathreshold)
        {
            // Clamps to the threshold so alpha does not drift below it on a long frame, then
            // reverses toward opaque.
            CurrentPiatra.color = new Color(1, 1, 1, Alphathreshold);
            Direction = 1;
        }
        else if (CurrentPiatra.color.a >= 1)
        {
            Direction = -1;
        }
    }
    private void ModifyPiatra(float scaleAmount = 0, float rotateAmount = 0)
    {
        if (scaleAmount != 0)
        {
            // Rejects a step that would leave [MinScale, MaxScale]. From scale 1.25, +0.25 gives
            // 1.5, which is allowed at the default MaxScale, but a further +0.25 gives 1.75 and is
            // ignored. Uniform scale follows from x alone.
            if (scaleAmount + CurrentPiatra.transform.localScale.x > MaxScale || scaleAmount + CurrentPiatra.transform.localScale.x < MinScale)
                return;
            float newScale = scaleAmount + CurrentPiatra.transform.localScale.x;
            CurrentPiatra.transform.localScale = new Vector3(newScale, newScale, newScale);
        }
        if (rotateAmount != 0)
            CurrentPiatra.transform.rotation = Quaternion.Euler(new Vector3(0, 0, rotateAmount + CurrentPiatra.transform.rotation.eulerAngles.z));
        SaveCurrentPiatra();
    }
    public void SaveCurrentPiatra()
    {
        // Needs a selected stone that has a SmallStoneScript. Its index selects the matching slot
        // in RingManager's lists.
        var idx = CurrentPiatra.GetComponent<SmallStoneScript>().index;
        // Stores the new local x and y and keeps the z component already stored for that stone.
        RingManager.instance.RingStoneSmallLS[idx] = new Vector3(CurrentPiatra.transform.localPosition.x, CurrentPiatra.transform.localPosition.y, RingManager.instance.RingStoneSmallLS[idx].z);
        // Packs uniform scale and z rotation (0–360 from eulerAngles) into one Vector2 per stone.
        RingManager.instance.RingStoneSmallParametersLS[idx] = new Vector2(CurrentPiatra.transform.localScale.x, CurrentPiatra.transform.rotation.eulerAngles.z);
    }
}
