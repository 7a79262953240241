using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;



/// <summary>
/// Binds one colour swatch's click to the colour save, the glow and the sprite of the current
/// product, for the Makeup or Nails scene.
/// </summary>
public class SecondaryButtonDelegate : MonoBehaviour {

    public int ButtonIndex;





    /// <summary>
    /// The scene is checked once, when the listener is added, so a swatch bound in one scene keeps
    /// that scene's behaviour. Each call adds another listener, so it must run only once per
    /// button.
    /// </summary>
    public void DelegateSecondaryButton( int index)
    {


        // ButtonIndex is the swatch's position in the list, 0-based, while CurrentMainIndex is
        // 1-based, hence the repeated "- 1" below.
        ButtonIndex = index;

        if (SceneManager.GetActiveScene().name == "Makeup")
        {

            // Tapping the swatch that is already saved for the product clears it, but only while
            // the product has no drag-and-drop item. Tapping any other swatch selects it.
            GetComponent<Button>().onClick.AddListener(delegate
            {
                //aici, la scena de machiaj

                if(MakeupManager.instance.LocalSaveMakeup[MainButtonsController.CurrentMainIndex - 1] == ButtonIndex)
                {
                    //daca am apasat din nou pe categoria selectata

                    if(MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].DragAndDropItem == null)
                    {
                        //si daca butonul nu se afla inca in drag and drop

                        //deselectez secundarul ca sa nu mai apara glow line inafara
                        SecondaryButtonsController.instance.CurrentSecondaryIndex = -1;
                        SecondaryButtonsController.instance.Glow.gameObject.SetActive(false);

                        // -1 marks "no colour chosen". LoadSecondaryButtons and Update rely on
                        // this value to hide the glow.
                        MakeupManager.instance.LocalSaveMakeup[MainButtonsController.CurrentMainIndex - 1] = -1;

                        if(MakeupManager.instance.MakeupData.Defaults[MainButtonsController.CurrentMainIndex - 1] == 1)
                        {
                            //daca produsul are optiunea de culoare default (in return, folosesc sprite-ul corespunzator acelui produs).
                            //calculez numarul de sprite + le aflu numele generate in returnMakeup
                            int SpriteToFetch = 0;

                            // The loop runs to CurrentMainIndex inclusive, so it sums
                            // Decals[0..CurrentMainIndex]. The decrement then lands on the last
                            // sprite of this product's block. For example, with Decals 0,3,4 and
                            // product 2, the sum is 7 and the result is 6.
                            for (int i = 0; i <= MainButtonsController.CurrentMainIndex; i++)
                            {
                                SpriteToFetch += MakeupManager.instance.MakeupData.Decals[i];
                            }
                            SpriteToFetch--;

                            // This reverts the product image to the default sprite from its block
                            // instead of hiding it.
                            MakeupManager.instance.MakeupImages[MainButtonsController.CurrentMainIndex - 1].sprite = Resources.Load<Sprite>(MakeupManager.instance.MakeupData.ModifiableImages[SpriteToFetch]);

                        }
                        else
                        {
                            // A product with no default colour is hidden completely when it is
                            // cleared.
                            MakeupManager.instance.MakeupImages[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(false);
                        }

                        //nu inchidem secundarul fiindca daca am dat click pe aceeasi categorie, ramain pe ea (sa nu poata selecta .. o culoare care doar deselecteaza culoarea anterioara) 


                    }

                }
                else
                {
                    //sa nu fie la fel a fost o alta culoare sau default



                    //save-ul pentru la iesire (aici fiindca culoarea a fost aleasa si schimb de la null la ceva)
                    MakeupManager.instance.LocalSaveMakeup[MainButtonsController.CurrentMainIndex - 1] = ButtonIndex;

                    //punem si in secundarul controller index-ul culorii selectate ca sa stim in momentul in care inchidem panelul sa sa mentina (in sine un save global)
                    SecondaryButtonsController.instance.CurrentSecondaryIndex = ButtonIndex;

                    //activam glow line now (only visible once color selected)
                    SecondaryButtonsController.instance.Glow.gameObject.SetActive(true);



                    //calculez indexul real ( in categorie, 1 categorie are intre 30-50 culori functie de cat am adaugat)
                    //folosesc si pentru main imagini (CurrentData.MainButtonImages[realIndex])
                    int RealIndex = ((MainButtonsController.CurrentMainIndex - 1) * MainButtonsController.instance.CurrentData.CategoryNo) + ButtonIndex;
                    //asta e folosit in cazul Cateogiriilor default


                    //calculez in decals (ca deja stim in ce categorie suntem dupa CurrentMainController.CurrentIndex) culoare precisa
                    //insu in cazul categoriilor semi-default sau super-custom
                    int IndexInDecals = 0;
                    // Here the loop stops before CurrentMainIndex, so the sum gives the start of
                    // this product's block and the swatch index is an offset into it. For example,
                    // with Decals 0,3,4 and product 2, swatch 1 gives 3+1=4.
                    for (int i = 0; i < MainButtonsController.CurrentMainIndex; i++)
                    {
                        IndexInDecals += MakeupManager.instance.MakeupData.Decals[i];
                    }
                    IndexInDecals += ButtonIndex;




                    //susntem pe Default && daca butonul se afla in drag and drop (fiindca nu mai putem schimba main-ul dupa ce l am lasat odata)
                    if (MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].DragAndDropItem != null)
                    {
                        // Once the product is on the drag-and-drop item, a colour only recolours
                        // that item and its button. The face image is left alone.
                        AudioManager.instance.PlayClip("categorii");

                        // This state change lets the main button record that a colour was picked
                        // for the dragged item.
                        MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].ButtonState = MainButtonDelegate.State.SelectedColor;

                        // An empty path means no button image exists for this colour, so the
                        // current sprite is kept.
                        if (MainButtonsController.instance.CurrentData.MainButtonImages[RealIndex] != string.Empty)
                        {
                            MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].DragAndDropItem.GetComponent<Image>().sprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.MainButtonImages[RealIndex]); ;
                        }


                    }
                    else
                    {

                        // Without a drag-and-drop item, the colour is applied straight to the face
                        // image, with particles.
                        AudioManager.instance.PlayClip("particule");

                        //nu declansam iar cea cu culoarea spawn ca nu am putut da click
                        ParticleManager.SpawnParticles(MainButtonsController.CurrentMainIndex - 1); ;



                        //save-ul
                        MakeupManager.instance.LocalSaveMakeup[MainButtonsController.CurrentMainIndex - 1] = ButtonIndex;




                        // IndexInDecals must stay inside ModifiableImages, so Decals must add up
                        // to the number of sprite paths.
                        MakeupManager.instance.MakeupImages[MainButtonsController.CurrentMainIndex - 1].sprite = Resources.Load<Sprite>(MakeupManager.instance.MakeupData.ModifiableImages[IndexInDecals]);
                        MakeupManager.instance.MakeupImages[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(true);


                        //doar daca nu e si scena de nailsuri (like in every other version of "if" below)
                        if(SceneManager.GetActiveScene().name == "Makeup") MakeupManager.instance.VerifyForReset(); 

                    }

                }


            });
            
        }
        else if (SceneManager.GetActiveScene().name == "Nails")
        {
            GetComponent<Button>().onClick.AddListener(delegate
            {


                // Nail saves hold six slots. Product 3 uses slot 2 on the left hand and slot 5 on
                // the right. Products 1 and 2 share their slot across both hands.
                int ActualIndex = MainButtonsController.CurrentMainIndex - 1;
                if (NailManager.instance.RightHand.activeSelf && MainButtonsController.CurrentMainIndex == 3) ActualIndex += 3;



                // The same toggle rule applies as in Makeup: a repeated tap clears the colour only
                // while the product isn't on the drag-and-drop item.
                if (NailManager.instance.LocalSave[ActualIndex] == ButtonIndex)
                {
                    //daca am apasat din nou pe categoria selectata

                    if (MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].DragAndDropItem == null)
                    {
                        //si daca butonul nu se afla inca in drag and drop

                        NailManager.instance.LocalSave[ActualIndex] = -1;

                        //deselectez secundarul ca sa nu mai apara glow line inafara
                        SecondaryButtonsController.instance.CurrentSecondaryIndex = -1;
                        SecondaryButtonsController.instance.Glow.gameObject.SetActive(false);

                        if (NailManager.instance.NailData.Defaults[MainButtonsController.CurrentMainIndex - 1] == 1)
                        {
                            //daca produsul are optiunea de culoare default (in return, folosesc sprite-ul corespunzator acelui produs).
                            //calculez numarul de sprite + le aflu numele generate in returnMakeup
                            int SpriteToFetch = 0;

                            // This sums Decals[0..CurrentMainIndex] inclusive and subtracts 1,
                            // giving the last sprite of this product's block, the same as in
                            // Makeup.
                            for (int i = 0; i <= MainButtonsController.CurrentMainIndex; i++)
                            {
                                SpriteToFetch += NailManager.instance.NailData.Decals[i];
                            }
                            SpriteToFetch--;

                            // Only the hand that is currently visible is changed.
                            if (NailManager.instance.LeftHand.activeSelf)
                            {
                                NailManager.instance.NailsActiveLeft[MainButtonsController.CurrentMainIndex - 1].sprite = Resources.Load<Sprite>(NailManager.instance.NailData.ModifiableImages[SpriteToFetch]);
                            }
                            else
                            {
                                NailManager.instance.NailsActiveRight[MainButtonsController.CurrentMainIndex - 1].sprite = Resources.Load<Sprite>(NailManager.instance.NailData.ModifiableImages[SpriteToFetch]);
                            }

                        }
                        else
                        {
                            if (NailManager.instance.LeftHand.activeSelf)
                            {
                                NailManager.instance.NailsActiveLeft[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(false);
                                NailManager.instance.NailsActiveLeft[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(false);
                            }
                            else
                            {
                                NailManager.instance.NailsActiveRight[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(false);

                            }
                        }

                        //nu inchidem secundarul fiindca daca am dat click pe aceeasi categorie, ramain pe ea (sa nu poata selecta .. o culoare care doar deselecteaza culoarea anterioara) 



                    }

                }
                else
                {
                    //sa nu fie la fel a fost o alta culoare sau default



                    //save-ul pentru la iesire (aici fiindca culoarea a fost aleasa si schimb de la null la ceva)
                    NailManager.instance.LocalSave[ActualIndex] = ButtonIndex;

                    //punem si in secundarul controller index-ul culorii selectate ca sa stim in momentul in care inchidem panelul sa sa mentina (in sine un save global)
                    SecondaryButtonsController.instance.CurrentSecondaryIndex = ButtonIndex;

                    //activam glow line now (only visible once color selected)
                    SecondaryButtonsController.instance.Glow.gameObject.SetActive(true);



                    //calculez indexul real ( in categorie, 1 categorie are intre 30-50 culori functie de cat am adaugat)
                    //folosesc si pentru main imagini (CurrentData.MainButtonImages[realIndex])
                    int RealIndex = ((MainButtonsController.CurrentMainIndex - 1) * MainButtonsController.instance.CurrentData.CategoryNo) + ButtonIndex;
                    
                    //asta e folosit in cazul Cateogiriilor default
                    //nu mai folosesc la nail, fiindca pur si simplu nu exista categorii complet customizabile, ci doar semi default
                    SecondaryButtonsController.instance.CurrentSecondaryIndex = ButtonIndex;

					//susntem pe Default && daca butonul se afla in drag and drop (fiindca nu mai putem schimba main-ul dupa ce l am lasat odata)
					if (MainButtonsController.instance.MainButtons [MainButtonsController.CurrentMainIndex - 1].DragAndDropItem != null)
					{
						AudioManager.instance.PlayClip ("categorii");

						MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].ButtonState = MainButtonDelegate.State.SelectedColor;

						if (MainButtonsController.instance.CurrentData.MainButtonImages[RealIndex] != string.Empty)
						{
							MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].DragAndDropItem.GetComponent<Image>().sprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.MainButtonImages[RealIndex]);;
                            
                            if (MainButtonsController.CurrentMainIndex == 1)
                            {

                                // Products 1 and 2 also recolour the child "Sticla" image, using
                                // the entry 24 places after RealIndex in MainButtonImages. That
                                // list has to be long enough to hold it.
                                MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].transform.Find("Sticla").GetComponent<Image>().sprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.MainButtonImages[RealIndex + 24]);;
                            }
                            else if (MainButtonsController.CurrentMainIndex == 2)
                            {

                                    MainButtonsController.instance.MainButtons[MainButtonsController.CurrentMainIndex - 1].transform.Find("Sticla").GetComponent<Image>().sprite = Resources.Load<Sprite>(MainButtonsController.instance.CurrentData.MainButtonImages[RealIndex + 24]);;
                            
                            }

						}


					}
					else
					{

						AudioManager.instance.PlayClip("particule");


						//calculez in decals (ca deja stim in ce categorie suntem dupa CurrentMainController.CurrentIndex) culoare precisa
						//insu in cazul categoriilor semi-default sau super-custom
						int IndexInDecals = 0;
						// This gives the start of the product's block plus the swatch offset, the
						// same as in Makeup.
						for (int i = 0; i < MainButtonsController.CurrentMainIndex; i++)
						{
							IndexInDecals += NailManager.instance.NailData.Decals[i];
						}
						IndexInDecals += ButtonIndex;



                        if(NailManager.instance.LeftHand.activeSelf)
                        {
                            // The particle index here is the hand (0 left, 1 right), not the
                            // product.
                            ParticleManager.SpawnParticles(0);

                            NailManager.instance.NailsActiveLeft[MainButtonsController.CurrentMainIndex - 1].sprite = Resources.Load<Sprite>(NailManager.instance.NailData.ModifiableImages[IndexInDecals]);
                            // The nail object is re-enabled because clearing a product with no
                            // default may have hidden it.
                            NailManager.instance.NailsActiveLeft[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(true);


                        }
                        else
                        {
                            ParticleManager.SpawnParticles(1);

                            NailManager.instance.NailsActiveRight[MainButtonsController.CurrentMainIndex - 1].sprite = Resources.Load<Sprite>(NailManager.instance.NailData.ModifiableImages[IndexInDecals]);
                            NailManager.instance.NailsActiveRight[MainButtonsController.CurrentMainIndex - 1].gameObject.SetActive(true);

                        }

					}

                    
				}


                // This runs after every Nails tap, whether it selected or cleared a colour.
                if (SceneManager.GetActiveScene().name == "Nails") NailManager.instance.VerifyForReset(); 




            });
        }



    }

}
