using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Singleton that owns the swatch list, the glow marker, and the open/close animation of the swatch
/// panel.
/// </summary>
public class SecondaryButtonsController : MonoBehaviour {

    /// <summary>
    /// Only the first instance is kept. The swatch listeners and WaitForAnimation reach the panel
    /// through this field.
    /// </summary>
    public static SecondaryButtonsController instance;

    public List<SecondaryButtonDelegate> SecondaryButtons;

    public Animator SecondaryButtonsAnimator;
    public ScrollRect SecondaryButtonsScrollRect;

    public bool IsOn, IsAnimating;

    public _data_new_string SceneData;

    public Transform Glow;
    public int CurrentSecondaryIndex;








    private void Awake()
    {

        // A later duplicate still binds its own buttons, but it is never made the instance.
        if (instance == null) instance = this;

        DelegateSecondaryButtons();


    }







    /// <summary>
    /// Buttons are numbered by their order in SecondaryButtons. That order must match the sprite
    /// and save indices.
    /// </summary>
    private void DelegateSecondaryButtons() // efectuat in awake (o singura data in platforma)
    {
        int index = 0;
        foreach(SecondaryButtonDelegate SecDel in SecondaryButtons)
        {
            SecDel.DelegateSecondaryButton(index);
            index++;
        }
    }




    /// <summary>
    /// Reloads the swatch sprites and the saved selection for the current product. It must run
    /// after CurrentMainIndex changes.
    /// </summary>
    public void LoadSecondaryButtons() // din controllerul principal // SPECIFIC SCENELOADER
    {
        //pentru numarul de butoane, extragem departe de secondary, ci de CurrentData (din MainButtonController)

        int buttonNo = (MainButtonsController.CurrentMainIndex - 1) * SceneData.CategoryNo;
        //pentru makeup - caci index-ul este (evidetn) in import, iar categoriile de produse sunt (evident) in numar unic

        if (SceneManager.GetActiveScene().name == "Nails")
        {

            int nailIndex = MainButtonsController.CurrentMainIndex - 1;

            //daca suntem pe mana dreapta, la index (de la 0 la 2) trebuie adaugat 3 (fiindca save-ul culorilor este ca in 6: 0, 1, 2, 3, 4, 5)

            if (nailIndex == 2 && NailManager.instance.RightHand.activeSelf) nailIndex += 3;


            // The right hand's product 3 reads slot 5, so each hand keeps its own saved colour.
            CurrentSecondaryIndex = NailManager.instance.LocalSave[nailIndex];

        }
        else if (SceneManager.GetActiveScene().name == "Makeup")
        {
            CurrentSecondaryIndex = MakeupManager.instance.LocalSaveMakeup[MainButtonsController.CurrentMainIndex - 1];
        }



        // The glow is shown only if this product has a saved colour.
        if (CurrentSecondaryIndex == -1) // pair schimbat in rowIndex fiindca acum coloana = numarul de categorii
        {
            Glow.gameObject.SetActive(false);
        }
        else
        {
            //aici pt salvare (il ducem de la ultim salv aici
            Glow.gameObject.SetActive(true);
        }



        foreach (SecondaryButtonDelegate SecDel in SecondaryButtons)
        {
            // SecondaryButtonImages must hold CategoryNo entries per product, or this index runs
            // past the end.
            SecDel.GetComponent<Image>().sprite = Resources.Load<Sprite>(SceneData.SecondaryButtonImages[buttonNo]);

            buttonNo++;
        }
    }




    #region SecondaryAnimation


    /// <summary>
    /// Opens or closes the panel. Taps made during the 0.5 s animation are ignored.
    /// </summary>
    public void ToggleAnimation()
    {
        bool ON = !IsOn;

        // The guard comes before IsOn is flipped, so an ignored tap leaves the state unchanged.
        if (IsAnimating) return; // sa nu apese iar

        //aici animam butonul cumva (de fapt animam panelul)

        IsAnimating = true; //sa nu mearga iar
        IsOn = ON;



        if (ON) //animatia on
        {
            SecondaryButtonsAnimator.Play("SecOn", 0, 0f);

           
        }
        else
        {
        
            // falsul inseamna blocat pe off (adica off fiecare data merge de la cat ii ramsane pana la final (de pe on

            SecondaryButtonsAnimator.Play("SecOff", 0, 0f);

        }


        StartCoroutine(WaitForAnimation(ON));

       
    }


    /// <summary>
    /// Releases the lock after 0.5 s, which should match the length of the SecOn and SecOff clips.
    /// </summary>
    public IEnumerator WaitForAnimation(bool on)
    {
        yield return new WaitForSeconds(0.5f);

        if (!on) // daca e off 

        {
            // On close, scrolling stops and the content's y is reset to 0, so the panel reopens at
            // the top. This relies on the content being child 1 of the ScrollRect's first child.
            SecondaryButtonsScrollRect.StopMovement();

            Vector3 pos = SecondaryButtonsScrollRect.transform.GetChild(0).GetChild(1).localPosition;
            SecondaryButtonsScrollRect.transform.GetChild(0).GetChild(1).localPosition = new Vector3(pos.x , 0, pos.z);

        }


        IsAnimating = false; //animatia s a facut si se poate apasa iar

    }
    #endregion



    /// <summary>
    /// The glow follows the selected swatch every frame. -1 means nothing is selected.
    /// </summary>
    public void Update()
    {
        if (CurrentSecondaryIndex == -1) return;

        // The index must be less than the button count, or this line throws.
        Glow.position = SecondaryButtons[CurrentSecondaryIndex].transform.position;

    }
}
