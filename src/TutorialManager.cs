/*
 * Runs a one-time tutorial in the "Nails" and "Ring" scenes. TurnOnTutorial runs when the scene's
 * PlayerPrefs flag is 0 or Testing is set. It disables secondary navigation, moves the listed
 * objects under InactiveParent, and starts the scene's animation after one second. Each call to
 * Counter advances a count: the first shows the close button and the third ends the tutorial.
 * TurnOffTutorial stores the flag as 1 and puts every object back in place.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TutorialManager : MonoBehaviour {

    public static TutorialManager instance;

    public List<MovingObject> NailScene;
    public List<MovingObject> RingScene;
    public List<Button> ButtonsToBeInactive;

    public SecondaryButtonsNavigation SBN;
    public GameObject InactiveParent;
    Animator TutorialAnimator;

    public Button CloseAnimationBtn;
    int AnimationCicles;

    [Header("Test Mode")]
    public bool Testing;
    public bool isTutorialOn;

    /// <summary>
    /// Records where an object came from, so that TurnOffTutorial can return it to the same parent
    /// and sibling position.
    /// </summary>
    [System.Serializable]
    public class MovingObject {
        public GameObject Object;
        public Transform OriginalParent;
        public int ChildIndex;
    }

    void Awake() {
        if (instance == null) {
            instance = this;
        }

        TutorialAnimator = GetComponent<Animator>();
        CloseAnimationBtn.onClick.AddListener(() => TurnOffTutorial());
    }

    public void TurnOnTutorial() {
        // The two scene checks are independent; a scene with any other name starts nothing.
        if (SceneManager.GetActiveScene().name == "Nails" && (PlayerPrefs.GetInt("TutorialNails") == 0 || Testing)) {
            isTutorialOn = true;
            SBN.enabled = false;
            MoveObjects(NailScene);
            Invoke("StartNailAnimationTutorial", 1f);
        }
        if (SceneManager.GetActiveScene().name == "Ring" && (PlayerPrefs.GetInt("TutorialRing") == 0 || Testing)) {
            isTutorialOn = true;
            SBN.enabled = false;
            MoveObjects(RingScene);
            Invoke("StartRingAnimationTutorial", 1f);
        }
    }

    public void TurnOffTutorial() {
        // The count is reset so that a later run again shows the close button after one cycle.
        AnimationCicles = 0;
        if (SceneManager.GetActiveScene().name == "Nails") {
            PlayerPrefs.SetInt("TutorialNails", 1);
            CloseAnimationBtn.gameObject.SetActive(false);
            isTutorialOn = false;
            MoveObjects(NailScene, false);
        } else if (SceneManager.GetActiveScene().name == "Ring") {
            PlayerPrefs.SetInt("TutorialRing", 1);
            CloseAnimationBtn.gameObject.SetActive(false);
            isTutorialOn = false;
            MoveObjects(RingScene, false);
        }
    }

    void StartNailAnimationTutorial() {
        TutorialAnimator.Play("NailTutorialAnim");
    }

    void StartRingAnimationTutorial() {
        TutorialAnimator.Play("RingTutorialAnim");
    }

    void MoveObjects(List<MovingObject> list, bool newParent = true) {
        // Buttons are locked while the tutorial runs and unlocked afterwards. Any button named
        // "Right" stays non-interactable either way.
        foreach (var button in ButtonsToBeInactive) {
            button.interactable = !newParent;
            if (button.name == "Right") {
                button.interactable = false;
            }
        }
        if (newParent) {
            TutorialAnimator.Play("TutorialBlackFade");
            foreach (var item in list) {
                item.Object.transform.SetParent(InactiveParent.transform);
            }
        } else {
            TutorialAnimator.Play("TutorialOff");
            foreach (var item in list) {
                item.Object.transform.SetParent(item.OriginalParent);
                // SetParent places the object last among its siblings, so the stored index is
                // applied afterwards to restore its order.
                item.Object.transform.SetSiblingIndex(item.ChildIndex);
            }
            // turn the secondary button navigation back on 
            if (SBN != null) {
                // Only this path checks SBN for null; TurnOnTutorial disables it without a check.
                SBN.enabled = true;
            }
        }
    }

    public void Counter() {
        AnimationCicles++;

        if (AnimationCicles == 1) {
            CloseAnimationBtn.gameObject.SetActive(true);
        } else if (AnimationCicles == 3) {
            TurnOffTutorial();
        }
    }
}
