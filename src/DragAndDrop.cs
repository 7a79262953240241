/*
 * Drags this object with the pointer, moving it freely on x while clamping y between -4 and 1.4
 * world units. Presses are ignored while PhotoroomRingController is zooming in, zooming out or
 * holding a zoomed camera. Pointer down makes the object the last sibling of its parent, so it
 * draws above the other siblings, and the drag ends when the mouse button is released.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DragAndDrop : MonoBehaviour, IPointerDownHandler
{
    bool isDrag;
    Vector3 MousePosition;
    Vector3 LastMousePosition;
    public float FirstMousePositionX;
    public void OnPointerDown(PointerEventData eventData)
    {
        if (PhotoroomRingController.instance.ZoomIn || PhotoroomRingController.instance.ZoomOut || PhotoroomRingController.instance.isCameraOnZoom) return;
        Debug.Log(transform.name);
        isDrag = true;
        LastMousePosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
        // Stores the horizontal offset between the object and the pointer at the moment of the
        // press.
        FirstMousePositionX = transform.position.x - LastMousePosition.x;
        transform.SetSiblingIndex(transform.parent.childCount - 1);
    }
    
    public void Update()
    {
        if (!isDrag) return;
        if (Input.GetMouseButton(0))
        {
            MousePosition = new Vector3(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, Camera.main.ScreenToWorldPoint(Input.mousePosition).y, 0);
            Vector3 DeltaPosition = MousePosition - LastMousePosition;
            Vector3 Final;
            // For example, with y = 1.2 and a pointer delta of 0.5, the sum of 1.7 is clamped to
            // 1.4, while x still moves by the full delta.
            if ((transform.position.y + DeltaPosition.y) >= 1.4f)
            {
                Final = new Vector3(transform.position.x + DeltaPosition.x, 1.4f, transform.position.z);
            }
            else if ((transform.position.y + DeltaPosition.y) <= -4f)
            {
                Final = new Vector3(transform.position.x + DeltaPosition.x, -4, transform.position.z);
            }
            else
            {
                Final = new Vector3(transform.position.x + DeltaPosition.x, transform.position.y + DeltaPosition.y, transform.position.z);
            }
            transform.position = Final;
            LastMousePosition = MousePosition;
        }
        if(Input.GetMouseButtonUp(0))
        {
            isDrag = false;
        }
    }
}
