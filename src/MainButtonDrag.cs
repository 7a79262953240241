/*
 * Carries public Animator and drag-parent references; its Start and Update run nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MainButtonDrag : MonoBehaviour
{
    public Animator ButtonAnimator;
    public Transform DragParent;

    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
