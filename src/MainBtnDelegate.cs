/*
 * Drives one main category button. A click runs a coroutine that selects the category, hides any
 * secondary buttons already shown, and then loads the new set through SecondaryBtnController and
 * waits for its animation. A static flag blocks every other main button until that sequence ends.
 * Once the button is selected, pressing it drags its DragParent object: Update moves the object
 * with the pointer and snaps it back on release, spawning particles if SwipeTrail reports that
 * something was drawn. ToggleButton shows the selection through a material or an Animator bool,
 * and the wobble animation is limited to once per half second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

/// <summary>
/// Awake reads the Button with GetComponent and subscribes to its onClick, so a Button must sit on
/// the same object.
/// </summary>
[RequireComponent(typeof(Button))]
public class MainBtnDelegate : MonoBehaviour, IPointerDownHandler
{
    [Header("Button Animation (if any)")]
    public Animator ButtonAnimator;
    public string WobbleAnimName;
    [Header("Button Material (if any)")]
    public Material OnMaterial;
    [Header("Button Drag Object (if any)")]
    public Transform DragParent;
    public Transform Varf;
    [Header("Static object")]
    public Image StaticObject;
    Button MainButton;
    Image MainButtonImg;
    /// <summary>
    /// This flag is static, so every MainBtnDelegate shares it: while one button's sequence runs,
    /// clicks on all the others are ignored. MainButtonFunction sets it after its guards and clears
    /// it at the end.
    /// </summary>
    public static bool isMainFunctionCorRunning = false;
    public bool isSelected;
    
    [Header("Null if the button is loading current scene secondary buttons")]
    public _data_new_string AdditionalSceneData;
    [Header("The button index as seen in array")]
    public int ButtonArrayIndex;

    /// <summary>
    /// WobbleAnimation clears this, and EnableWobble sets it back half a second later.
    /// </summary>
    bool canWobble = true;

    [Header("Button zoom capability")]
    public ZoomInAreas ZoomInArea;

    public enum ZoomInAreas
    {
        CantZoom,
        Face,
        Shoes,
        Purse,
        Buchet
    }

    Vector3 InitialPos;  //pozitia initiala a butonului
    Vector3 MousePos;   //pozitia mousului sau a degetului
    Vector3 LastMousePos;

    /// <summary>
    /// Set by a qualifying pointer press and cleared when the mouse button is released; Update
    /// moves DragParent only while this is true.
    /// </summary>
    bool isDragging;

    void Awake()
    {
        MainButton = GetComponent<Button>();
        MainButtonImg = GetComponent<Image>();
        MainButton.onClick.AddListener(() => {
            // The coroutine is started by its name string, so renaming MainButtonFunction without
            // updating this string stops the click from starting it.
            StartCoroutine("MainButtonFunction");
        });
    }

    IEnumerator MainButtonFunction()
    {
        if (isMainFunctionCorRunning)
        {
            Debug.Log("Main Button Cor is running");
            yield break;
        }    
        // Both rejections happen before the static flag is set, so an ignored click leaves nothing
        // to reset.
        if(SecondaryBtnController.instance.areSecondaryButtonsAnimating)
        { 
            Debug.Log("Secondary Buttons are animating");
            yield break;       
        }

        isMainFunctionCorRunning = true;
        // Clicks is counted only for clicks that pass the guards, including clicks on an already
        // selected button.
        GameManager.instance.Clicks++;

        if (isSelected == false)     //daca nu ii butonul selectat
        { 
            AudioManager.instance.PlayClip("categorii");
            //Aici se selecteaza butonul activ
            if(AdditionalSceneData == null)
            {
                MainBtnController.instance.ToggleMainButtons(ButtonArrayIndex);
            }
            else if(ButtonArrayIndex == 0)
            {
                MainBtnController.instance.ToggleMainButtons(8);
            }
            else if(ButtonArrayIndex == 4)
            {
                MainBtnController.instance.ToggleMainButtons(10);
            }
            else if(ButtonArrayIndex == 5)
            {
                MainBtnController.instance.ToggleMainButtons(9);
            }
            else if(ButtonArrayIndex == 9)
            {
                MainBtnController.instance.ToggleMainButtons(11);
            }
            // The scene is chosen by build index. Scene 5 also turns on the tutorial when button 2
            // is clicked.
            if(SceneManager.GetActiveScene().buildIndex == 1)  //makeup
            {
                MakeupManager.instance.PrepareMakeupForDraw();
            }
            else if(SceneManager.GetActiveScene().buildIndex == 5)  //nails
            {
                NailManager.instance.PrepareNailForDraw();
                if(ButtonArrayIndex == 2)  //incrusta animated
                {
                    TutorialManager.instance.TurnOnTutorial();
                }
            }

            // Clearing areSecondaryButtonsShowing and yielding to the frame end gives the
            // controller a frame to start its hide animation. The loop then waits for that
            // animation to finish before the new set is loaded.
            if(SecondaryBtnController.instance.areSecondaryButtonsShowing)
            {
                SecondaryBtnController.instance.areSecondaryButtonsShowing = false;
                yield return new WaitForEndOfFrame();
                while(SecondaryBtnController.instance.areSecondaryButtonsAnimating) 
                {
                    yield return null;
                }
            }
            
            yield return new WaitForEndOfFrame();
            // The loading coroutine is started on the controller rather than on this button, so it
            // runs under the controller's MonoBehaviour.
            SecondaryBtnController.instance.StartCoroutine(SecondaryBtnController.instance.LoadSecondaryButtons(ButtonArrayIndex, AdditionalSceneData));  //se incarca butoanele secundare
            while(SecondaryBtnController.instance.areSecondaryButtonsLoaded == false) //asteapta pana sunt load butoanele
            {
                yield return null;
            }
            // Setting the flag starts the show animation, and waiting for it keeps the static flag
            // set until it finishes, so no other main button can interrupt.
            SecondaryBtnController.instance.areSecondaryButtonsShowing = true;
            yield return new WaitForEndOfFrame();
            while(SecondaryBtnController.instance.areSecondaryButtonsAnimating)
            {
                yield return null ;
            }
        }
        // This line is also reached when the button was already selected, so a click on the active
        // category only increments Clicks.
        isMainFunctionCorRunning = false;
    }

    /// <summary>
    /// Replaces the sprite on the first Image found on DragParent or its children. StaticObject
    /// receives newStaticSprite even when that argument is left at its null default, which clears
    /// its sprite.
    /// </summary>
    public void ChangeDragObjectSprite(Sprite newSprite, Sprite newStaticSprite = null)  //sets the new sprite
    {
        DragParent.GetComponentInChildren<Image>().sprite = newSprite;
        if(StaticObject != null) 
        {
            StaticObject.sprite = newStaticSprite;  //change the texture to the static object
        }
    }

    /// <summary>
    /// The material takes priority: when OnMaterial is set, the Animator is not touched, and only
    /// buttons without a material drive the Animator's isOn bool. Turning the button on also hands
    /// it and its data to ButtonsDetails.
    /// </summary>
    public void ToggleButton(bool isOn)  //if is part of a column activate the selector
    {
        isSelected = isOn;
        if(isOn)
        {
            ButtonsDetails.instance.InitializeNewCategory(this, AdditionalSceneData);
        }

        if(OnMaterial != null)
        {
            if(isOn == false) MainButtonImg.material = null;
            else MainButtonImg.material = OnMaterial;
        }
        else if(ButtonAnimator != null)
        {
            ButtonAnimator.SetBool("isOn", isOn);
        }
    }

    public void WobbleAnimation()
    {
        if(ButtonAnimator == null) return;
        if(canWobble == false) return;

        canWobble = false;
        // Invoke looks up EnableWobble by name, so calls within the next 0.5 seconds are dropped.
        // Playing at normalized time 0 restarts the clip from its start even if it is already
        // playing.
        Invoke("EnableWobble", 0.5f);
        ButtonAnimator.Play(WobbleAnimName, 0, 0f);
        Debug.Log("play " + WobbleAnimName);
    }

    void EnableWobble()
    {
        canWobble = true;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // A drag starts only when DragParent is set, ButtonsDetails allows dragging and this
        // button is the selected one.
        if(DragParent == null) return;
        if(ButtonsDetails.instance.canDrag == false) return;
        if(isSelected == false) return; 

        isDragging = true;
        // DragParent must carry a Canvas. Overriding its sorting lifts the dragged object above
        // the other UI while it moves, and Update turns the override off again on release.
        DragParent.GetComponent<Canvas>().overrideSorting = true;
        InitialPos = DragParent.localPosition;
        // z is zeroed so that the per-frame delta in Update moves the object only in x and y.
        LastMousePos = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);

        // Tilts the dragged item: index 4 leans -15 degrees about z, indices 0, 2, 3, 5, 6 and 7
        // lean +15 degrees, and any other index stays upright.
        if(ButtonArrayIndex == 4)
        {
            DragParent.transform.rotation = Quaternion.Euler(new Vector3(0, 0, -15));
        }
        else if(ButtonArrayIndex == 3 || ButtonArrayIndex == 7 || ButtonArrayIndex == 5 || ButtonArrayIndex == 0 || ButtonArrayIndex == 2 || ButtonArrayIndex == 6)
        {
            DragParent.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 15));
        }

        // Resets SwipeTrail for a new stroke; Drawn is checked on release to decide whether
        // particles spawn.
        SwipeTrail.instance.Drawn = false;
        SwipeTrail.instance.canDraw = true;
        // Makeup drawing is prepared again when SwipeTrail is set up for a different Varf than
        // this button's.
        if(SwipeTrail.instance.Varf != Varf)
        {
            MakeupManager.instance.PrepareMakeupForDraw();
        }
    }

    void Update()
    {
        if(isDragging)
        {
            if(Input.GetMouseButton(0))
            {
                MousePos = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
                // Moves the object by the pointer's change since the last frame instead of
                // snapping it to the pointer, which keeps the grab offset. For example, a pointer
                // move from (1, 2) to (1.5, 2.4) shifts DragParent by (0.5, 0.4).
                DragParent.position += (MousePos-LastMousePos);
                LastMousePos = MousePos;
            }
            if(Input.GetMouseButtonUp(0)) 
            {
                isDragging = false;
                // Restores the local position saved at the press, which undoes all of the drag
                // movement.
                DragParent.localPosition = InitialPos;
                DragParent.GetComponent<Canvas>().overrideSorting = false;
                if(DragParent != null)
                {
                    DragParent.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
                if(SwipeTrail.instance.Drawn)
                {
                    AudioManager.instance.PlayClip("particule");
                    // In the Nails scene the particle set depends on the hand shown: 0 for the
                    // left hand and 1 otherwise. In other scenes ButtonArrayIndex picks the set.
                    if(SceneManager.GetActiveScene().name == "Nails")
                    {
                        if(NailManager.instance.LeftHand.activeSelf == true)
                            ParticleManager.SpawnParticles(0);
                        else
                            ParticleManager.SpawnParticles(1);
                    }
                    else
                    {
                        ParticleManager.SpawnParticles(ButtonArrayIndex);
                    }
                }    
            }
        
        }    
    }

}
