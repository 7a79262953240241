/*
 * Handles one secondary button. In categories 1 to 3 a click selects or clears the ring's shape,
 * color or big stone and reloads the ring sprites from RingData. In category 4 a press starts a
 * drag: Update moves DummyPiatra with the pointer, and on release asks RingManager.AddSmallStone
 * to place a small stone, which then opens the stone options panel. Both paths first check the
 * stored LockType and send locked items to the unlock or shop panel. UpdateSprite, called by the
 * strip controller, sets the button art, the lock icon and the LockType used by these checks.
 */
using CustomIAP;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RingSecondaryDelegate : MonoBehaviour, IPointerDownHandler
{
    public int ButtonIndex;
    private bool Dragged = false;
    private Image ButtonImage;
    public Image LockImage;
    IAPDataManager.LockTypes LockType;
    private void Awake()
    {
        // Expects the lock icon as an Image on the first child.
        LockImage = transform.GetChild(0).GetComponent<Image>();
        ButtonImage = GetComponent<Image>();
        GetComponent<Button>().onClick.AddListener(() => Delegate());
    }
    private void Delegate()
    {
        // Category 4 is handled by OnPointerDown's drag instead of clicks.
        if (RingManager.MainIndex == 4)
            return;
        if (IAPDataManager.instance.GetStatus(ButtonIndex, RingManager.MainIndex - 1))
        {
            // A rewarded lock records the item and opens the unlock panel with this button's
            // sprite. An in-app lock opens the shop. In both cases nothing is selected.
            if (LockType == IAPDataManager.LockTypes.Rewarded)
            {
                ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex, LockImage, RingManager.MainIndex - 1, -1);
                UnlockItemPanelManager.instance.TurnOnPanel(UnlockItemPanelManager.PanelTypes.ItemWithImage, ButtonImage.sprite);
                return;
            }
            else if (LockType == IAPDataManager.LockTypes.InApp)
            {
                UnlockItemPanelManager.instance.TurnOnPanel(UnlockItemPanelManager.PanelTypes.Shop, null);
                return;
            }
        }
        // Clicking the selected button clears it and sets the ring part back to index 0.
        if (RingManager.SecondaryIndex == ButtonIndex)
        {
            RingManager.SecondaryIndex = 0;
            RingSecondaryControler.instance.Glow.gameObject.SetActive(false);
            if (RingManager.MainIndex == 1)
            {
                RingManager.instance.RingShapeLS = 0;
                // With the shape cleared, the sprite index is just the color, because the shape
                // term is 0.
                RingManager.instance.RingTop.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.FrontSprites[RingManager.instance.RingColorLS]);
                RingManager.instance.RingBase.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.BackSprites[RingManager.instance.RingColorLS]);
                RingManager.instance.VerifyForReset();
            }
            else if (RingManager.MainIndex == 2)
            {
                RingManager.instance.RingColorLS = 0;
                // With the color cleared, the sprite index is shape * 9.
                RingManager.instance.RingTop.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.FrontSprites[RingManager.instance.RingShapeLS * 9]);
                RingManager.instance.RingBase.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.BackSprites[RingManager.instance.RingShapeLS * 9]);
                RingManager.instance.VerifyForReset();
            }
            else if (RingManager.MainIndex == 3)
            {
                RingManager.instance.RingStoneBigLS = 0;
                RingManager.instance.RingStoneBig.gameObject.SetActive(false);
                RingManager.instance.VerifyForReset();
            }
        }
        else
        {
            RingManager.SecondaryIndex = ButtonIndex;
            ParticleManager.SpawnAtPosition(new Vector3(0, 0, -2.8f), .5f);
            RingSecondaryControler.instance.Glow.gameObject.SetActive(true);
            if (RingManager.MainIndex == 1)
            {
                RingManager.instance.RingShapeLS = ButtonIndex;
                // Sprite index is color + shape * 9, so shape 2 with color 3 loads entry 21.
                RingManager.instance.RingTop.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.FrontSprites[RingManager.instance.RingColorLS + RingManager.instance.RingShapeLS * 9]);
                RingManager.instance.RingBase.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.BackSprites[RingManager.instance.RingColorLS + RingManager.instance.RingShapeLS * 9]);
                AudioManager.instance.PlayClip("particule");
                RingManager.instance.VerifyForReset();
            }
            else if (RingManager.MainIndex == 2)
            {
                RingManager.instance.RingColorLS = ButtonIndex;
                RingManager.instance.RingTop.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.FrontSprites[RingManager.instance.RingColorLS + RingManager.instance.RingShapeLS * 9]);
                RingManager.instance.RingBase.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.BackSprites[RingManager.instance.RingColorLS + RingManager.instance.RingShapeLS * 9]);
                AudioManager.instance.PlayClip("particule");
                RingManager.instance.VerifyForReset();
            }
            else if (RingManager.MainIndex == 3)
            {
                RingManager.instance.RingStoneBigLS = ButtonIndex;
                RingManager.instance.RingStoneBig.gameObject.SetActive(true);
                // Button indices start at 1 while BigStones starts at 0.
                RingManager.instance.RingStoneBig.sprite = Resources.Load<Sprite>(RingManager.instance.RingData.BigStones[ButtonIndex - 1]);
                AudioManager.instance.PlayClip("particule");
                RingManager.instance.VerifyForReset();
            }
        }
    }
    private void Update()
    {
        if (Dragged)
        {
            if (Input.GetMouseButton(0))
            {
                RingSecondaryControler.instance.DummyPiatra.gameObject.SetActive(true);
                // While the button is held, the dummy stone follows the pointer in world space,
                // flattened to z 0.
                RingSecondaryControler.instance.DummyPiatra.position = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            }
            if (Input.GetMouseButtonUp(0))
            {
                RingSecondaryControler.instance.DummyPiatra.gameObject.SetActive(false);
                // The dummy's local x and y give the placement, and ButtonIndex goes in z as the
                // stone type. A null result means no stone was added, so no effects or panel
                // follow.
                var newPiatra = RingManager.instance.AddSmallStone(new Vector3(RingSecondaryControler.instance.DummyPiatra.localPosition.x, RingSecondaryControler.instance.DummyPiatra.localPosition.y, ButtonIndex));
                if (newPiatra != null)
                {
                    AudioManager.instance.PlayClip("particule");
                    ParticleManager.SpawnAtPosition(new Vector3(RingSecondaryControler.instance.DummyPiatra.position.x, RingSecondaryControler.instance.DummyPiatra.position.y, -2.8f), .25f);
                    // Opens the options panel with the dragged sprite as target and the new stone
                    // as the one to edit.
                    OptiuniPietreController.instance.InitializePanel(RingSecondaryControler.instance.DummyPiatra.GetComponent<Image>().sprite, newPiatra.GetComponent<Image>());
                }
                RingManager.instance.VerifyForReset();
                Dragged = false;
            }
        }
    }
    public void OnPointerDown(PointerEventData eventData)
    {
        // Dragging only applies in the small-stone category, and not while the tutorial runs.
        if (RingManager.MainIndex != 4)
            return;
        if (TutorialManager.instance.isTutorialOn)
            return;
        if (IAPDataManager.instance.GetStatus(ButtonIndex, RingManager.MainIndex - 1))
        {
            if (LockType == IAPDataManager.LockTypes.Rewarded)
            {
                ItemToUnlock.instance.SaveItemToUnlock(ButtonIndex, LockImage, RingManager.MainIndex - 1, -1);
                UnlockItemPanelManager.instance.TurnOnPanel(UnlockItemPanelManager.PanelTypes.ItemWithImage, ButtonImage.sprite);
                return;
            }
            else if (LockType == IAPDataManager.LockTypes.InApp)
            {
                UnlockItemPanelManager.instance.TurnOnPanel(UnlockItemPanelManager.PanelTypes.Shop, null);
                return;
            }
        }
        // Loads the stone sprite into the dummy before dragging starts. SmallStones is 0-based.
        RingSecondaryControler.instance.DummyPiatra.GetComponent<Image>().sprite = Resources.Load<Sprite>(RingManager.instance.RingData.SmallStones[ButtonIndex - 1]);
        Dragged = true;
        // Closes any stone being edited so the panel is free for the new one.
        OptiuniPietreController.instance.StopPanel();
    }

    public void UpdateSprite(Sprite buttonSprite, IAPDataManager.LockTypes lockType)
    {
        ButtonImage.sprite = buttonSprite;
        LockImage.sprite = IAPDataManager.instance.GetLockSprite(lockType);
        // A lock type with no sprite hides the icon. Otherwise the icon is sized to the texture's
        // pixels.
        if (LockImage.sprite != null)
            LockImage.GetComponent<RectTransform>().sizeDelta = new Vector2(LockImage.sprite.texture.width, LockImage.sprite.texture.height);
        LockImage.gameObject.SetActive(LockImage.sprite != null);
        // Stored for the lock checks in Delegate and OnPointerDown.
        LockType = lockType;
    }
}
