/*
 * Handles clicks on one dressup secondary button. The controller's Awake calls
 * DelegateSecondaryButton, which stores the index and attaches the listener. The listener sends
 * locked items to the unlock panel or shop. Otherwise it toggles the selection in DressupManager's
 * LocalSave, updates the category's layer image and the controller's Glow, and applies
 * scene-specific rules that clear conflicting categories. VerifyForReset runs after any selection
 * change. UpdateSprite, called while the controller loads a category, sets the art, lock icon and
 * LockType that the listener checks.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SecondaryButtonsDelegateDressup : MonoBehaviour
{
    //Public Variables
    public int ButtonIndex;
    public Image LockImage;
    public IAPDataManager.LockTypes LockType;

    //Private Variables
    private Image ButtonImage;

    private void Awake()
    {
        LockImage = transform.GetChild(0).GetComponent<Image>();
        ButtonImage = GetComponent<Image>();
    }

    /// <summary>
    /// The listener captures this component and reads ButtonIndex when clicked, so the index
    /// assigned here stays in effect.
    /// </summary>
    public void DelegateSecondaryButton(int index)
    {
        ButtonIndex = index;
        GetComponent<Button>().onClick.AddListener(() =>
        {
            GameManager.instance.Clicks++;
            if (IAPDataManager.instance.GetStatus(ButtonIndex + 1, MainButtonControllerDressup.CurrentMainIndex - 1, -1))
            {
                if (LockType == IAPDataManager.LockTypes.Rewarded)
                {
                    ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex + 1, LockImage, MainButtonControllerDressup.CurrentMainIndex - 1, -1);
                    CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.ItemWithImage, ButtonImage.sprite);
                    return;
                }
                else if (LockType == IAPDataManager.LockTypes.InApp)
                {
                    CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.Shop, null);
                    return;
                }
            }

            var categoryIndex = MainButtonControllerDressup.CurrentMainIndex - 1;

            // Start of the category's block in ModifiableImages is the sum of Decals[0] through
            // Decals[category]. With Decals {0, 10, 8} and category 1 it is 10, so selecting
            // button 4 loads entry 14.
            var photoIndex = 0;
            for (int i = 0; i <= categoryIndex; i++)
            {
                photoIndex += DressupManager.instance.DressupData.Decals[i];
            }

            // A second tap on the selected button clears the category.
            if (SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex == ButtonIndex)
            {
                SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex = -1;
                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(false);

                // A Defaults value of 0 hides the layer when it is cleared. Otherwise the default
                // image is shown, the last of the category's block.
                if (DressupManager.instance.DressupData.Defaults[categoryIndex] == 0)
                    DressupManager.instance.ModifImages[categoryIndex].gameObject.SetActive(false);
                else
                {
                    // A category's block holds Decals[category + 1] entries, so its last entry is
                    // the start plus that count minus 1: with the numbers above, 10 + 8 - 1 = 17.
                    photoIndex += DressupManager.instance.DressupData.Decals[categoryIndex + 1] - 1;
                    DressupManager.instance.ModifImages[categoryIndex].sprite = Resources.Load<Sprite>(DressupManager.instance.DressupData.ModifiableImages[photoIndex]);
                }

                DressupManager.instance.LocalSave[categoryIndex] = -1;
                // In the groom scene, categories 1 and 4 each own a StaticImages overlay, which is
                // hidden when the category is cleared.
                if (DressupManager.instance.DressupData.name == "GroomDressupNew")
                {
                    if (categoryIndex == 1)
                    {
                        DressupManager.instance.StaticImages[0].gameObject.SetActive(false);
                    }
                    else if (categoryIndex == 4)
                    {
                        DressupManager.instance.StaticImages[1].gameObject.SetActive(false);
                    }
                }
            }
            else
            {
                SecondaryButtonsControllerDressup.instance.Glow.gameObject.SetActive(true);
                SecondaryButtonsControllerDressup.instance.CurrentSecondaryIndex = ButtonIndex;

                // The particle set is chosen by category index.
                ParticleManager.SpawnParticles(MainButtonControllerDressup.CurrentMainIndex - 1);
                DressupManager.instance.LocalSave[categoryIndex] = ButtonIndex;
                photoIndex += ButtonIndex;
                AudioManager.instance.PlayClip("particule");

                // Turned on before the exclusion rules run, and those rules touch only other
                // categories' layers.
                DressupManager.instance.ModifImages[categoryIndex].gameObject.SetActive(true);

                // For bride and bridesmaid, category 1 cannot coexist with categories 2 and 3:
                // choosing 1 clears both, and choosing 2 or 3 clears 1.
                if (DressupManager.instance.DressupData.name == "BrideDressupNew" || DressupManager.instance.DressupData.name == "BridesMaidDressupNew")
                {
                    if (categoryIndex == 1)
                    {
                        DressupManager.instance.ModifImages[categoryIndex + 1].gameObject.SetActive(false);
                        DressupManager.instance.LocalSave[categoryIndex + 1] = -1;

                        DressupManager.instance.ModifImages[categoryIndex + 2].gameObject.SetActive(false);
                        DressupManager.instance.LocalSave[categoryIndex + 2] = -1;
                    }
                    else if (categoryIndex == 2)
                    {
                        DressupManager.instance.LocalSave[categoryIndex - 1] = -1;
                        DressupManager.instance.ModifImages[categoryIndex - 1].gameObject.SetActive(false);
                    }
                    else if (categoryIndex == 3)
                    {
                        DressupManager.instance.LocalSave[categoryIndex - 2] = -1;
                        DressupManager.instance.ModifImages[categoryIndex - 2].gameObject.SetActive(false);
                    }
                }
                else if (DressupManager.instance.DressupData.name == "GroomDressupNew")
                {
                    if (categoryIndex == 1)
                    {
                        // The overlay for category 1 reads AdditionalImages at ButtonIndex, and
                        // category 4 reads it at ButtonIndex + 12. An empty entry hides the
                        // overlay.
                        if (DressupManager.instance.DressupData.AdditionalImages[ButtonIndex] != string.Empty)
                        {
                            DressupManager.instance.StaticImages[0].gameObject.SetActive(true);
                            DressupManager.instance.StaticImages[0].sprite = Resources.Load<Sprite>(DressupManager.instance.DressupData.AdditionalImages[ButtonIndex]);
                        }
                        else
                        {
                            DressupManager.instance.StaticImages[0].gameObject.SetActive(false);
                        }
                    }
                    else if (categoryIndex == 4)
                    {
                        if (DressupManager.instance.DressupData.AdditionalImages[ButtonIndex + 12] != string.Empty)
                        {
                            DressupManager.instance.StaticImages[1].gameObject.SetActive(true);
                            DressupManager.instance.StaticImages[1].sprite = Resources.Load<Sprite>(DressupManager.instance.DressupData.AdditionalImages[ButtonIndex + 12]);
                        }
                        else
                        {
                            DressupManager.instance.StaticImages[1].gameObject.SetActive(false);
                        }
                    }
                    else if (categoryIndex == 2 || categoryIndex == 3)
                    {
                        // In the groom scene, categories 2 and 3 exclude category 7 and the
                        // reverse.
                        DressupManager.instance.LocalSave[7] = -1;
                        DressupManager.instance.ModifImages[7].gameObject.SetActive(false);
                    }
                    else if (categoryIndex == 7)
                    {
                        DressupManager.instance.LocalSave[2] = -1;
                        DressupManager.instance.ModifImages[2].gameObject.SetActive(false);

                        DressupManager.instance.LocalSave[3] = -1;
                        DressupManager.instance.ModifImages[3].gameObject.SetActive(false);
                    }
                }

                // The chosen sprite is loaded last, at the block start plus ButtonIndex.
                DressupManager.instance.ModifImages[categoryIndex].sprite = Resources.Load<Sprite>(DressupManager.instance.DressupData.ModifiableImages[photoIndex]);
            }
            // Runs after both select and clear, but not after the locked-item returns.
            DressupManager.instance.VerifyForReset();
        });
    }

    public void UpdateSprite(Sprite buttonSprite, IAPDataManager.LockTypes lockType)
    {
        ButtonImage.sprite = buttonSprite;
        LockImage.sprite = IAPDataManager.instance.GetLockSprite(lockType);
        if (LockImage.sprite != null)
        {
            LockImage.GetComponent<RectTransform>().sizeDelta = new Vector2(LockImage.sprite.texture.width, LockImage.sprite.texture.height);
        }
        LockImage.gameObject.SetActive(LockImage.sprite != null ? true : false);
        // Always overwritten, including with None, unlike SecondaryBtnDelegate.ChangeButtonSprite.
        LockType = lockType;
    }
}
