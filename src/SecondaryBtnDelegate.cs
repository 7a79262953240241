/*
 * Handles taps and drags on one secondary item button in three modes: the bride dressup makeup
 * scene, other makeup scenes, and the nails scene. Awake caches the button's image and the lock
 * icon on its first child, and wires the click to SecondaryButtonFunction. ChangeButtonSprite sets
 * the art and LockType, which both handlers read after IAPDataManager.GetStatus reports the item
 * locked. A click either routes a locked item to the unlock panel or shop, or writes ButtonIndex
 * into the active manager's per-category save array and refreshes the visuals. In nails category
 * 2, OnPointerDown starts dragging the shared Dummy image for SwipeTrail drawing, and Update moves
 * it until release.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
public class SecondaryBtnDelegate : MonoBehaviour, IPointerDownHandler
{
    //Public variables
    [NonSerialized]
    public Image LockImage;
    /// <summary>
    /// Zero-based position of this item in its category; every IAP status and unlock call receives
    /// ButtonIndex + 1.
    /// </summary>
    public int ButtonIndex;
    /// <summary>
    /// Written by ChangeButtonSprite only when a lock type other than None is passed; the handlers
    /// read it only after GetStatus reports the item locked.
    /// </summary>
    public IAPDataManager.LockTypes LockType;

    //Private Variables
    private Image Image;
    private Button SecondaryButton;
    /// <summary>
    /// InitialPos is the Dummy's position before a drag, restored on release; LastMousePos is the
    /// previous pointer position in world space, used to move the Dummy by per-frame deltas.
    /// </summary>
    private Vector3 InitialPos, MousePos, LastMousePos;
    /// <summary>
    /// Set by OnPointerDown and cleared by Update on mouse release; it gates all drag handling in
    /// Update.
    /// </summary>
    private bool isDragging;

    private void Awake()
    {
        Image = GetComponent<Image>();
        // Expects the first child to carry the lock icon Image; LockImage is reassigned here even
        // though the field is public.
        LockImage = transform.GetChild(0).GetComponent<Image>();
        SecondaryButton = GetComponent<Button>();
        SecondaryButton.onClick.AddListener(() => SecondaryButtonFunction());
    }

    /// <summary>
    /// With the default None the lock icon is only hidden; LockType keeps whatever value it had
    /// before.
    /// </summary>
    public void ChangeButtonSprite(Sprite newSprite, IAPDataManager.LockTypes lockType = IAPDataManager.LockTypes.None)
    {
        Image.sprite = newSprite;
        if (lockType != IAPDataManager.LockTypes.None)
        {
            LockType = lockType;
            LockImage.sprite = IAPDataManager.instance.GetLockSprite(lockType);
            if (LockImage.sprite != null)
            {
                // Sizes the lock icon to its texture's pixel dimensions, so icons of different
                // sizes keep their own proportions.
                LockImage.GetComponent<RectTransform>().sizeDelta = new Vector2(LockImage.sprite.texture.width, LockImage.sprite.texture.height);
            }
            // GetLockSprite returning null for a lock type hides the icon rather than showing an
            // empty image.
            LockImage.gameObject.SetActive(LockImage.sprite != null ? true : false);
        }
        else
            LockImage.gameObject.SetActive(false);
    }

    /// <summary>
    /// Locked items open the unlock panel (Rewarded) or the shop (InApp) and return before any
    /// selection changes. A locked item with any other lock type falls through and is applied.
    /// </summary>
    public void SecondaryButtonFunction()
    {
        // Counted before any early return, so taps on locked items are counted too.
        GameManager.instance.Clicks++;
        if (ButtonsDetails.instance.makeupManager != null)
        {
            // The bride dressup scene keeps its choices in LocalSaveDressup and passes 1 to
            // GetStatus and 2 to SaveItemToUnlock, while the other makeup scenes use
            // LocalSaveMakeup and -1 for both.
            if (ButtonsDetails.instance.SceneData.name == "BrideDressupNew")
            {
                if (IAPDataManager.instance.GetStatus(ButtonIndex + 1, ButtonsDetails.instance.CurrentCategoryIndex, 1))
                {
                    if (LockType == IAPDataManager.LockTypes.Rewarded)
                    {
                        ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex + 1, LockImage, ButtonsDetails.instance.CurrentCategoryIndex, 2);
                        CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.ItemWithImage, Image.sprite);
                        return;
                    }
                    else if (LockType == IAPDataManager.LockTypes.InApp)
                    {
                        CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.Shop, null);
                        return;
                    }
                }
                var localSaveDressUp = MakeupManager.instance.LocalSaveDressup;
                var currentCategoryIndex = ButtonsDetails.instance.CurrentCategoryIndex;

                // A tap toggles: if category 3 holds 5 and button 5 is tapped, the slot becomes
                // -1; if button 2 is tapped, it becomes 2 and the sound plays.
                if (localSaveDressUp[currentCategoryIndex] == ButtonIndex)
                {
                    localSaveDressUp[currentCategoryIndex] = -1;
                }
                else
                {
                    AudioManager.instance.PlayClip("extras2");
                    localSaveDressUp[currentCategoryIndex] = ButtonIndex;
                }

                MakeupManager.instance.ChangeSprite();
                // Mirrors the saved value, so CurrentItemIndex becomes -1 after a deselect.
                ButtonsDetails.instance.CurrentItemIndex = MakeupManager.instance.LocalSaveDressup[ButtonsDetails.instance.CurrentCategoryIndex];
            }
            else
            {
                if (IAPDataManager.instance.GetStatus(ButtonIndex + 1, ButtonsDetails.instance.CurrentCategoryIndex, -1))
                {
                    if (LockType == IAPDataManager.LockTypes.Rewarded)
                    {
                        ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex + 1, LockImage, ButtonsDetails.instance.CurrentCategoryIndex, -1);
                        CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.ItemWithImage, Image.sprite);
                        return;
                    }
                    else if (LockType == IAPDataManager.LockTypes.InApp)
                    {
                        CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.Shop, null);
                        return;
                    }
                }
                var localSaveMakeUp = MakeupManager.instance.LocalSaveMakeup;
                var currentCategoryIndex = ButtonsDetails.instance.CurrentCategoryIndex;

                if (localSaveMakeUp[currentCategoryIndex] == ButtonIndex)
                {
                    // In drag mode, tapping the already selected item keeps it selected; only
                    // outside drag mode does a second tap clear the slot.
                    if (!ButtonsDetails.instance.isDrag)
                    {
                        localSaveMakeUp[currentCategoryIndex] = -1;
                    }
                }
                else
                {
                    AudioManager.instance.PlayClip("extras2");
                    localSaveMakeUp[currentCategoryIndex] = ButtonIndex;

                    if (ButtonsDetails.instance.isDrag)
                    {
                        MainBtnController.instance.MainButtons[currentCategoryIndex].WobbleAnimation();

                        // Flat index into MainButtonImages: category 2 with CategoryNo 12 and
                        // button 3 gives 2 * 12 + 3 = 27. An empty entry leaves the drag object's
                        // sprite unchanged.
                        var imgIndex = currentCategoryIndex * ButtonsDetails.instance.SceneData.CategoryNo + ButtonIndex;

                        if (ButtonsDetails.instance.SceneData.MainButtonImages[imgIndex] != string.Empty)
                        {
                            MainBtnController.instance.MainButtons[currentCategoryIndex].ChangeDragObjectSprite(Resources.Load<Sprite>(ButtonsDetails.instance.SceneData.MainButtonImages[imgIndex]));
                        }

                        // This branch has just stored ButtonIndex, so canDrag is false only when
                        // ButtonIndex is -1.
                        ButtonsDetails.instance.canDrag = !(localSaveMakeUp[currentCategoryIndex] == -1);
                        // Runs after canDrag is updated, so the draw setup sees the new selection
                        // and drag permission.
                        MakeupManager.instance.PrepareMakeupForDraw();
                    }
                }
                // In drag mode the choice is applied through drawing, so the sprite is swapped
                // immediately only when dragging is off.
                if (!ButtonsDetails.instance.isDrag)
                {
                    MakeupManager.instance.ChangeSprite();
                }

                ButtonsDetails.instance.CurrentItemIndex = localSaveMakeUp[ButtonsDetails.instance.CurrentCategoryIndex];
            }
        }
        else if (ButtonsDetails.instance.nailsManager != null)
        {
            // Unlike makeup, the nails branch has no deselect: tapping the current item does
            // nothing. Category 2 is handled by OnPointerDown instead of clicks.
            if (ButtonsDetails.instance.CurrentItemIndex == ButtonIndex)
                return;
            if (ButtonsDetails.instance.CurrentCategoryIndex == 2)
                return;
            if (IAPDataManager.instance.GetStatus(ButtonIndex + 1, ButtonsDetails.instance.CurrentCategoryIndex, -1))
            {
                if (LockType == IAPDataManager.LockTypes.Rewarded)
                {
                    ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex + 1, LockImage, ButtonsDetails.instance.CurrentCategoryIndex, -1);
                    CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.ItemWithImage, Image.sprite);
                    return;
                }
                else if (LockType == IAPDataManager.LockTypes.InApp)
                {
                    CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.Shop, null);
                    return;
                }
            }

            var currentCategoryIndex = ButtonsDetails.instance.CurrentCategoryIndex;

            // Stored before the sprite lookup and canDrag check, both of which read this
            // category's slot.
            NailManager.instance.LocalSave[currentCategoryIndex] = ButtonIndex;
            var imgIndex = currentCategoryIndex * ButtonsDetails.instance.SceneData.CategoryNo + ButtonIndex;
            if (ButtonsDetails.instance.SceneData.MainButtonImages[imgIndex] != string.Empty)
            {
                // The second sprite comes from the entry 24 places further in the same
                // MainButtonImages array, using the same flat index as the makeup branch.
                MainBtnController.instance.MainButtons[currentCategoryIndex].ChangeDragObjectSprite(Resources.Load<Sprite>(ButtonsDetails.instance.SceneData.MainButtonImages[imgIndex]), Resources.Load<Sprite>(ButtonsDetails.instance.SceneData.MainButtonImages[imgIndex + 24]));
            }

            // Since ButtonIndex was just stored, this is false only when ButtonIndex is -1.
            ButtonsDetails.instance.canDrag = !(NailManager.instance.LocalSave[currentCategoryIndex] == -1);
            NailManager.instance.PrepareNailForDraw();
            ButtonsDetails.instance.CurrentItemIndex = ButtonIndex;

            // The main button wobbles only when the selection allows dragging.
            if (ButtonsDetails.instance.canDrag)
                MainBtnController.instance.MainButtons[ButtonsDetails.instance.CurrentCategoryIndex].WobbleAnimation();

            AudioManager.instance.PlayClip("extras2");
            return;
        }
    }

    /// <summary>
    /// Acts only in the nails scene, in category 2, and while no tutorial is running; every other
    /// case is left to the click handler.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (ButtonsDetails.instance.nailsManager == null)
            return;
        if (ButtonsDetails.instance.CurrentCategoryIndex != 2)
            return;
        if (TutorialManager.instance.isTutorialOn)
            return;
        if (IAPDataManager.instance.GetStatus(ButtonIndex + 1, ButtonsDetails.instance.CurrentCategoryIndex, -1))
        {
            if (LockType == IAPDataManager.LockTypes.Rewarded)
            {
                ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex + 1, LockImage, ButtonsDetails.instance.CurrentCategoryIndex, -1);
                CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.ItemWithImage, Image.sprite);
                return;
            }
            else if (LockType == IAPDataManager.LockTypes.InApp)
            {
                CustomIAP.UnlockItemPanelManager.instance.TurnOnPanel(CustomIAP.UnlockItemPanelManager.PanelTypes.Shop, null);
                return;
            }
        }
        isDragging = true;
        // Saves the Dummy's resting position so that Update can put it back on release.
        InitialPos = SecondaryBtnController.instance.Dummy.position;
        // Converts the pointer to world space and zeroes z, so Update's deltas move the Dummy only
        // in the screen plane.
        LastMousePos = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
        SecondaryBtnController.instance.Dummy.position = LastMousePos;
        // The dragged Dummy shows this button's current sprite.
        SecondaryBtnController.instance.Dummy.GetComponent<Image>().sprite = GetComponent<Image>().sprite;

        // Index into ModifiableImages is the sum of Decals[0] through Decals[current category]
        // plus ButtonIndex. With Decals {0, 5, 6}, category 2 and button 1, it is 0 + 5 + 6 + 1 =
        // 12.
        var ind = 0;
        for (int i = 0; i <= ButtonsDetails.instance.CurrentCategoryIndex; i++)
        {
            ind += NailManager.instance.NailData.Decals[i];
        }
        ind += ButtonIndex;

        var imgSpr = Resources.Load<Sprite>(NailManager.instance.NailData.ModifiableImages[ind]);
        // Each pointer-down gives SwipeTrail a fresh list of five zeros.
        SwipeTrail.instance.DrawnNails = new List<int>();
        for (int i = 0; i < 5; i++)
        {
            SwipeTrail.instance.DrawnNails.Add(0);
        }

        // The nail targets come from the left or right hand's list for this category, depending on
        // which hand object is active.
        if (NailManager.instance.LeftHand.activeSelf)
        {
            SwipeTrail.instance.canDraw = true;
            SwipeTrail.instance.InitializeDraw(imgSpr.texture, NailManager.instance.NailsActiveLeft[ButtonsDetails.instance.CurrentCategoryIndex], SecondaryBtnController.instance.Dummy, 20);
        }
        else
        {
            SwipeTrail.instance.canDraw = true;
            SwipeTrail.instance.InitializeDraw(imgSpr.texture, NailManager.instance.NailsActiveRight[ButtonsDetails.instance.CurrentCategoryIndex], SecondaryBtnController.instance.Dummy, 20);
        }
    }

    private void Update()
    {
        if (isDragging)
        {
            if (Input.GetMouseButton(0))
            {
                MousePos = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
                // Moves by the change since the last frame; because OnPointerDown placed the Dummy
                // at the pointer, it stays under the pointer.
                SecondaryBtnController.instance.Dummy.position += MousePos - LastMousePos;
                LastMousePos = MousePos;
            }
            if (Input.GetMouseButtonUp(0))
            {
                isDragging = false;
                // Release always returns the Dummy to its start, whether or not anything was
                // drawn.
                SecondaryBtnController.instance.Dummy.position = InitialPos;
                // Sound and particles play only if SwipeTrail reports drawing, with particle set 0
                // for the left hand and 1 for the right. Drawn is then reset so the next release
                // starts clean.
                if (SwipeTrail.instance.Drawn)
                {
                    AudioManager.instance.PlayClip("particule");
                    if (NailManager.instance.LeftHand.activeSelf)
                        ParticleManager.SpawnParticles(0);
                    else
                        ParticleManager.SpawnParticles(1);
                    SwipeTrail.instance.Drawn = false;
                }
            }
        }
    }
}
