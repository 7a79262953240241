using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A small stone placed on the ring. index is its entry in RingManager.RingStoneSmallLS and
/// RingStoneSmallParametersLS. Pressed, it follows the pointer: released over RingManager.TrashCan
/// it is removed, anywhere else it goes back to its place and is selected in the options panel.
/// The photo room shows the stones with this script disabled.
/// </summary>
public class SmallStoneScript : MonoBehaviour, IPointerDownHandler
{
    public int index;

    bool isDragged;

    public void OnPointerDown(PointerEventData eventData)
    {
        isDragged = true;
    }

    void Update()
    {
        if (!isDragged)
            return;
        if (Input.GetMouseButton(0))
        {
            Vector3 pointer = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            transform.position = new Vector3(pointer.x, pointer.y, transform.position.z);
        }
        if (Input.GetMouseButtonUp(0))
        {
            isDragged = false;
            if (IsOverTrashCan())
            {
                Remove();
                return;
            }
            Vector3 saved = RingManager.instance.RingStoneSmallLS[index];
            transform.localPosition = new Vector3(saved.x, saved.y, 0);
            OptiuniPietreController.instance.InitializePanel(GetComponent<Image>().sprite, GetComponent<Image>());
        }
    }

    /// <summary>
    /// The stone's centre lies inside the trash can's rect.
    /// </summary>
    bool IsOverTrashCan()
    {
        RectTransform trashCan = (RectTransform)RingManager.instance.TrashCan;
        Vector3 local = trashCan.InverseTransformPoint(transform.position);
        return Mathf.Abs(local.x) <= trashCan.sizeDelta.x / 2 && Mathf.Abs(local.y) <= trashCan.sizeDelta.y / 2;
    }

    /// <summary>
    /// Drops the stone's entries from both lists, so every stone after it moves one index down.
    /// </summary>
    void Remove()
    {
        if (OptiuniPietreController.instance.CurrentPiatra == GetComponent<Image>())
            OptiuniPietreController.instance.StopPanel();
        RingManager.instance.RingStoneSmallLS.RemoveAt(index);
        RingManager.instance.RingStoneSmallParametersLS.RemoveAt(index);
        foreach (Transform item in transform.parent)
        {
            SmallStoneScript stone = item.GetComponent<SmallStoneScript>();
            if (stone != null && stone.index > index)
                stone.index--;
        }
        AudioManager.instance.PlayClip("categorii");
        Destroy(gameObject);
        RingManager.instance.VerifyForReset();
    }
}
