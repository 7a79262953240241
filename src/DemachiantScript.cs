/*
 * Lets the user drag a makeup-remover item across the screen. A drag starts on pointer down only
 * when ButtonsDetails has a category index of zero or more, drag mode is on, and MakeupManager has
 * a draw texture for that category; SwipeTrail is then given the item. While the mouse is held,
 * the item follows the pointer's world-space movement each frame, and on release it snaps back to
 * its starting local position. VerifyForDemachiant tints the child images white or DisabledColor
 * to show whether dragging is available.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
public class DemachiantScript : MonoBehaviour,IPointerDownHandler
{
    public static DemachiantScript instance;

    public Transform DragAndDropItem;
    bool canDrag;

    Vector3 InitialPosition;

    Vector3 MousePosition;
    Vector3 LastMousePosition;

    public Color DisabledColor;

    void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
    }
    void Update()
    {
        if (!canDrag) return;

        if (Input.GetMouseButton(0))
        {
            // Z is set to 0 so only the x and y movement of the pointer is added to the item.
            MousePosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            DragAndDropItem.position += (MousePosition - LastMousePosition);
            LastMousePosition = MousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            // The item moves in world space, but it is restored through localPosition, the value
            // saved in OnPointerDown.
            DragAndDropItem.localPosition = InitialPosition;
            canDrag = false;
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (ButtonsDetails.instance.CurrentCategoryIndex < 0) return;
        if (!ButtonsDetails.instance.isDrag) return;
        if (MakeupManager.instance.DrawTextures[ButtonsDetails.instance.CurrentCategoryIndex] == null) return;
        InitialPosition = DragAndDropItem.localPosition;
        LastMousePosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
        canDrag = true;
        SwipeTrail.instance.InitializeDemachiant(DragAndDropItem);
    }
    /// <summary>
    /// Passing false disables the look whatever the drag mode is; otherwise ButtonsDetails.isDrag
    /// chooses white or DisabledColor.
    /// </summary>
    public void VerifyForDemachiant(bool isOn = true)
    {
        if(!isOn)
        {
            foreach (Transform child in transform)
            {
                // Every direct child needs an Image component, or this call throws.
                child.GetComponent<Image>().color = DisabledColor;
            }
            return;
        }
        if(!ButtonsDetails.instance.isDrag)
        {
            foreach (Transform child in transform)
            {
                child.GetComponent<Image>().color = DisabledColor;
            }
        }
        else
        {
            foreach (Transform child in transform)
            {
                child.GetComponent<Image>().color = Color.white;
            }
        }
    }
}
