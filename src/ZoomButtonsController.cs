/*
 * Controls the camera zoom buttons. A toggle shows or hides them through the Animator bool "isOn",
 * and ZoomIn and ZoomOut pass requests to CameraController while it is not animating. Update sets
 * each frame which of the two buttons is usable.
 */
using UnityEngine;
using UnityEngine.UI;

public class ZoomButtonsController : MonoBehaviour {

    public static ZoomButtonsController instance;

    [Header("Ui")]
    public Button ZoomToggleAnimationButton;
    public Button ZoomInBtn;
    public Button ZoomOutBtn;

    [Header("Animation")]
    public Animator ZoomButtonsAnim;
    public float AnimationOffset = .2f;

    public CameraController.AnimationStates AnimationState;
    public int ButtonIndex;
    public bool canAnimate;

    public bool AreZoomButtonShowing {
        get { return ZoomButtonsAnim.GetBool("isOn"); }
        set { ZoomButtonsAnim.SetBool("isOn", value); }
    }

    /// <summary>
    /// Converts layer 0's normalized time to seconds and subtracts AnimationOffset. For a 0.5 s
    /// clip with offset 0.2, this stays true until normalizedTime reaches 1.4, which is 0.2 s past
    /// the clip's end.
    /// </summary>
    public bool AreZoomButtonsAnimating {
        get {
            if (ZoomButtonsAnim.GetCurrentAnimatorStateInfo(0).normalizedTime * ZoomButtonsAnim.GetCurrentAnimatorStateInfo(0).length - AnimationOffset < ZoomButtonsAnim.GetCurrentAnimatorStateInfo(0).length) {
                return true;
            } else {
                return false;
            }
        }
    }

    void Awake () {
        if(instance == null) {
            instance = this;
        }

        ZoomToggleAnimationButton.onClick.AddListener(() => ToggleAnimation());
        ZoomInBtn.onClick.AddListener(() => ZoomIn());
        ZoomOutBtn.onClick.AddListener(() => ZoomOut());

    }

    /// <summary>
    /// Ignored while the buttons are still animating or while canAnimate is false.
    /// </summary>
    public void ToggleAnimation() {
        if (AreZoomButtonsAnimating)
            return;
        if (!canAnimate)
            return;
        ZoomButtonsAnim.SetBool("isOn", !ZoomButtonsAnim.GetBool("isOn"));
    }

    public void ZoomIn() {
        if (CameraController.instance.isAnimating == true)
            return;

        if (CameraController.instance.AnimationState == CameraController.AnimationStates.ZoomedOut) {
            // Zooms in only from ZoomedOut, passing ButtonIndex on to the camera.
            CameraController.instance.AnimateCamera(true, ButtonIndex, true);
        }
    }

    public void ZoomOut() {
        if (CameraController.instance.isAnimating == true)
            return;

        if(CameraController.instance.AnimationState != CameraController.AnimationStates.ZoomedOut) {
            CameraController.instance.GoBack(true);
        }
    }

    /// <summary>
    /// In ZoomedOut only zoom-in is usable; in every other state only zoom-out is.
    /// </summary>
    void Update() {
        if (CameraController.instance.AnimationState == CameraController.AnimationStates.ZoomedOut) {
            ZoomInBtn.interactable = true;
            ZoomOutBtn.interactable = false;
        } else {
            ZoomInBtn.interactable = false;
            ZoomOutBtn.interactable = true;
        }
    }

}
