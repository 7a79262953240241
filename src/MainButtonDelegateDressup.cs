using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MainButtonDelegateDressup : MonoBehaviour
{
    public int ButtonIndex;  //indexul in array al butonului
    public bool hasPan;   //butonul are pan in spate
    public CameraController.AnimationStates AnimationState;  //randul zoomului

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(() => {
            Delegate();
        });
    }

    /// <summary>
    /// Only a click on a category other than the current one changes state; clicking the current
    /// one only counts the click.
    /// </summary>
    public void Delegate()  //functia care se executa la apasarea butonului
    {
        if(SecondaryButtonsControllerDressup.instance.IsAnimating)  //secundary buttons sunt in animatie
        {
            Debug.Log("Secondary buttons are animating");
            return;
        }
        GameManager.instance.Clicks++;
        if(ButtonIndex != MainButtonControllerDressup.CurrentMainIndex)  //daca e alt main button decat primul time
        {
            AudioManager.instance.PlayClip("categorii");
            // Leaving the shoes category (index 7) flags the camera so the skirt and dress
            // animation can reverse.
            if(MainButtonControllerDressup.CurrentMainIndex == 7 && CameraController.instance.CanAnimateDressAndFustaAlpha())  //era pe pantofi si acum nu mai e
            {
                CameraController.instance.SwitchedFromPantofi = true;
            }
            MainButtonControllerDressup.CurrentMainIndex = ButtonIndex;  //index-ul curent main button-ului 
            MainButtonControllerDressup.instance.SwitchMainButtonsOff(ButtonIndex);

            //genereza secondary buttons
            if(SecondaryButtonsControllerDressup.instance.IsOn == false)
            {
                SecondaryButtonsControllerDressup.instance.ToggleAnimation();  //sets the active state of the buttons
                SecondaryButtonsControllerDressup.instance.LoadSecondaryButtons();
            }
            else
            {
                SecondaryButtonsControllerDressup.instance.ToggleAnimation();  //sets the active state of the buttons
                StartCoroutine(LoadSecondary());
            }

            // Shoes skip the default zoom-out and may play the skirt and dress animation instead.
            if(ButtonIndex == 7)  //shoes (mereu e ultimul)
            {
                if(CameraController.instance.CanAnimateDressAndFustaAlpha())  //vrea sa initiaze animatia cu fustele si rochiile pamantofilor
                {
                    CameraController.instance.RochiiFusteAnimator.Play("Off-HOn", 0, 0f);
                }
            }
            else
            {
                Debug.Log("try zooming out");
                CameraController.instance.GoBack(true);   //default zoom mode
            } 

            // Without a pan the zoom button is turned off, but only made non-interactable after
            // 0.5 seconds so its hide animation can run first.
            if(hasPan == false)  //nu are niciun buton care sa apuce zoomul
            {
                ZoomButtonsController.instance.AreZoomButtonShowing = false;
                CameraController.instance.GoBack(true);  //for the next selection
                ZoomButtonsController.instance.canAnimate = false; //nu ii poate apasa 
                StartCoroutine(WaitForZoomAnimation());
            }
            else  //are efectul de zoom attached
            {
                // Zooms out only when the camera sits in another button's zoom state, so
                // reselecting the same area keeps its zoom.
                if(AnimationState != CameraController.instance.AnimationState)
                {
                    CameraController.instance.GoBack(true);  //for the next selection
                }
                ZoomButtonsController.instance.AreZoomButtonShowing = true;
                ZoomButtonsController.instance.AnimationState = AnimationState;
                ZoomButtonsController.instance.ButtonIndex = ButtonIndex;
                ZoomButtonsController.instance.ZoomToggleAnimationButton.interactable = true;
                ZoomButtonsController.instance.canAnimate = true;  //it can zoom
            }
        }
    }

    IEnumerator LoadSecondary()
    {
        // 0.5 seconds lets the hide animation finish before the new buttons are built and shown.
        yield return new WaitForSeconds(0.5f);
        SecondaryButtonsControllerDressup.instance.LoadSecondaryButtons();  //se genereaza secondary buttons
        SecondaryButtonsControllerDressup.instance.ToggleAnimation();  //se activeaza animatia
    }

    IEnumerator WaitForZoomAnimation()
    {
        yield return new WaitForSeconds(0.5f);
        ZoomButtonsController.instance.ZoomToggleAnimationButton.interactable = false;
    }

}
