/*
 * Drives a category button in the Makeup and Nails scenes. A click on a button in the Off state
 * plays a sound, records the button as MainButtonsController's current index and switches the
 * other buttons off. It then sets its state to PreSelectedColor or SelectedColor from the scene
 * manager's saved choice and reloads the secondary buttons. The DragAndDropItem can be pressed
 * only in SelectedColor. In Nails the press points SwipeTrail at the drawing target, and in both
 * scenes the item is reparented and dragged by Update until release, when it returns to its place
 * and particles spawn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;

public class MainButtonDelegate : MonoBehaviour, IPointerDownHandler
{
    public int ButtonIndex;
    [Header("Animation")]
    public Animator ButtonAnimator;
    public string AnimationName;
    public string AnimationOffName;

    public State ButtonState;
    [Header("The dragable object")]    
    public Transform DragAndDropItem;
    bool canDrag = false;
    Vector3 InitialPosition;
    Vector3 MousePosition;
    Vector3 LastMousePosition;
    Transform OriginalParent;
    int OriginalChildPosition;

    public Transform Varf;

    /// <summary>
    /// PreSelectedColor is set when the saved choice for this category is -1, SelectedColor when a
    /// choice exists; only SelectedColor allows dragging.
    /// </summary>
    public enum State
    {
        Off, PreSelectedColor, SelectedColor
    }

    void Awake()
    {
        canDrag = false;
        ButtonState = State.Off;
        GetComponent<Button>().onClick.AddListener(() => {
            Delegate();
        });
    }

    public void SwitchOff()
    {
        if(ButtonState == State.Off) return;  //if is already off

        if(ButtonAnimator != null) 
        {
            // When AnimationOffName is empty, the state named New State on layer 0 plays instead.
            if(AnimationOffName == string.Empty) ButtonAnimator.Play("New State", 0, 0f);
            else ButtonAnimator.Play(AnimationOffName, 0, 0f);
        }   
        ButtonState = State.Off;
    }

    public void Delegate()  //the function when this button active while another is off
    {  
        // Clicks are ignored while the secondary buttons animate. A button that is not Off does
        // nothing, so clicking the active category again changes nothing.
        if(SecondaryButtonsController.instance.IsAnimating) return;
        if(ButtonState == State.Off) //daca apuc pe un buton de categorie cand un buton de o alta categorie e activ
        {
            AudioManager.instance.PlayClip("categorii");
            MainButtonsController.CurrentMainIndex = ButtonIndex;  //index-ul curent main button-ului 
            MainButtonsController.instance.SwitchMainButtonsOff(ButtonIndex); //controls the on-off animation (except the current main button)

            if(SceneManager.GetActiveScene().name == "Makeup")
            {
                if(DragAndDropItem)
                {
                    // BuffIndex adds up the Decals counts of categories 0 through
                    // CurrentMainIndex-1, then adds the saved choice for category
                    // CurrentMainIndex-1. For example, Decals {4, 3, 5}, CurrentMainIndex 2 and
                    // LocalSaveMakeup[1] = 2 give 4 + 3 + 2 = 9, so ModifiableImages[9] is loaded.
                    int BuffIndex = 0;
                    // Passed to InitializeDraw as its strength argument; the Nails drag passes 20.
                    int SpoiStrength = 30;
                    for(int i=0; i<MainButtonsController.CurrentMainIndex; i++)
                    {
                        BuffIndex += MakeupManager.instance.MakeupData.Decals[i];
                    }
                    BuffIndex += MakeupManager.instance.LocalSaveMakeup[MainButtonsController.CurrentMainIndex-1];

                    Sprite tempSprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.ModifiableImages[BuffIndex]);

                    SwipeTrail.instance.InitializeDraw(tempSprite.texture, MakeupManager.instance.MakeupImages[MainButtonsController.CurrentMainIndex-1],
                                                        Varf, SpoiStrength, false);
                }
                
                // ButtonIndex is 1-based against LocalSaveMakeup, so button 1 reads entry 0.
                if(MakeupManager.instance.LocalSaveMakeup[ButtonIndex-1] == -1)
                {
                    ButtonState = State.PreSelectedColor;
                }
                else ButtonState = State.SelectedColor;
            }
            else if(SceneManager.GetActiveScene().name == "Nails")
            {
                int BuffIndex = ButtonIndex - 1;
                // With the right hand shown, button 3 moves to slot 5.
                if(NailManager.instance.RightHand.activeSelf && ButtonIndex == 3)
                {
                    BuffIndex += 3;
                }
                if(NailManager.instance.LocalSave[BuffIndex] == -1)
                {
                    ButtonState = State.PreSelectedColor;
                }
                else ButtonState = State.SelectedColor;
            }
            // When the panel is off, it is toggled and filled at once. When it is on, the toggle
            // starts hiding it, and the coroutine refills it and toggles it back on half a second
            // later.
            if(SecondaryButtonsController.instance.IsOn == false)
            {
                SecondaryButtonsController.instance.ToggleAnimation();  //sets the active state of the buttons
                SecondaryButtonsController.instance.LoadSecondaryButtons();
            }
            else
            {
                SecondaryButtonsController.instance.ToggleAnimation();  //sets the active state of the buttons
                StartCoroutine(LoadSecondaryButtons());
            }

            if(ButtonAnimator != null) ButtonAnimator.Play(AnimationName, 0, 0f);  //for the red mark
        }
        //else the red mark is already active
    }

    IEnumerator LoadSecondaryButtons()
    {
        yield return new WaitForSeconds(0.5f);
        SecondaryButtonsController.instance.LoadSecondaryButtons();  //se genereaza secondary buttons
        SecondaryButtonsController.instance.ToggleAnimation();  //se activeaza animatia
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if(ButtonState != State.SelectedColor) return;   //din butonul meu e preselected color si nu selected color
        if(DragAndDropItem == null) return;

        // Saves the item's local position to restore on release; the pointer's z is zeroed so the
        // drag stays in the plane.
        InitialPosition = DragAndDropItem.localPosition;
        LastMousePosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
        canDrag = true;

        int index = 0;
        if(SceneManager.GetActiveScene().name == "Makeup")
        { 

        }
        else if(SceneManager.GetActiveScene().name == "Nails")
        {
            // Uses the same index sum as the Makeup branch of Delegate, over NailData.Decals and
            // LocalSave, to choose the image to draw.
            for(int i=0; i<MainButtonsController.CurrentMainIndex; i++)
            {
                index += NailManager.instance.NailData.Decals[i];
            }
            index += NailManager.instance.LocalSave[MainButtonsController.CurrentMainIndex-1];
            // Which of the left or right nail targets is drawn on depends on which hand is active.
            if(NailManager.instance.LeftHand.activeSelf == true)
            {
                Sprite sprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.ModifiableImages[index]);
                SwipeTrail.instance.InitializeDraw(sprite.texture, NailManager.instance.NailsActiveLeft[MainButtonsController.CurrentMainIndex-1],
                                                            Varf, 20, false);
            }
            else
            {
                Sprite sprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.ModifiableImages[index]);
                SwipeTrail.instance.InitializeDraw(sprite.texture, NailManager.instance.NailsActiveRight[MainButtonsController.CurrentMainIndex-1], 
                                                            Varf, 20, false);
            }
            
        }

        // The item sits under the controller's transform while it is dragged; on release Update
        // restores OriginalParent and makes the item the first sibling.
        OriginalParent = DragAndDropItem.parent;
        if(ButtonIndex == 2)
        {
            ButtonAnimator.enabled = false;  //incrusta eem special
        }
        DragAndDropItem.SetParent(MainButtonsController.instance.transform);
    }

    void Update()
    {
        if(canDrag == false) return;

        if(Input.GetMouseButton(0))
        {
            MousePosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            // The item moves by the pointer's change since the last frame, so it keeps its offset
            // from the pointer.
            DragAndDropItem.position += (MousePosition-LastMousePosition);
            LastMousePosition = MousePosition;
        }
        if(Input.GetMouseButtonUp(0)) 
        {
            DragAndDropItem.SetParent(OriginalParent);
            DragAndDropItem.SetAsFirstSibling();
            canDrag = false;
            DragAndDropItem.localPosition = InitialPosition;
            if(ButtonIndex == 2) ButtonAnimator.enabled = true;  //turn on the animator for the other buttons

            AudioManager.instance.PlayClip("particule");
            // Particles spawn on every release, indexed by ButtonIndex-1, so button 1 uses set 0.
            ParticleManager.SpawnParticles(ButtonIndex-1);
        }
    }
}
