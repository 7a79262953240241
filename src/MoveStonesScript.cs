/*
 * Moves the currently selected stone by fixed steps while one of the four direction buttons is
 * held, checking each new local position with RingManager.verifyPosition before applying it. A
 * press sets isPressed, and Update then steps the stone every frame while the mouse button stays
 * down. On release the flag is cleared and OptiuniPietreController is asked to save the stone.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class MoveStonesScript : MonoBehaviour, IPointerDownHandler
{
    public float Speed;
    public OptiuniPietreController.Directions Direction;

    Vector3 piatraMovingPosition;  //pentru manipularea pietrei in timpul miscarii

    bool isPressed;

    void Start()
    {
        // Speed is overwritten from the controller's MovingAmount here, so the value set in the
        // Inspector is replaced.
        Speed = OptiuniPietreController.instance.MovingAmount;
    }

    void Update()
    {
        // Only the button that received the press moves the stone, and only until the release
        // handled below.
        if(isPressed == false) return;

        int i=0;

        if(Input.GetMouseButton(0))
        {
            // Each frame moves the stone Speed local units, so with Speed 2 a hold of 30 frames
            // moves it up to 60 units. Up and Down apply a step only if it passes verifyPosition;
            // otherwise the stone stays put for that frame.
            if(Direction == OptiuniPietreController.Directions.Up)
            {
                piatraMovingPosition = new Vector3(OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.x,
                                            OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.y + Speed, OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.z);
                if(RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y))  //if the new position is in limits we allow the movement
                {
                    OptiuniPietreController.instance.CurrentPiatra.transform.localPosition = piatraMovingPosition;
                }
            }  
            else if(Direction == OptiuniPietreController.Directions.Down)
            {
                piatraMovingPosition = new Vector3(OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.x,
                                            OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.y - Speed, OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.z);
                if(RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y)) 
                {
                    OptiuniPietreController.instance.CurrentPiatra.transform.localPosition = piatraMovingPosition;
                }
            }
            else if(Direction == OptiuniPietreController.Directions.Left)
            {
                piatraMovingPosition = new Vector3(OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.x - Speed,
                                            OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.y, OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.z);
                if(RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y)) 
                {
                    OptiuniPietreController.instance.CurrentPiatra.transform.localPosition = piatraMovingPosition;
                }
                else  //find the closest position
                {
                    // A rejected Left step is nudged by RingManager.AddedDirection until
                    // verifyPosition accepts it, at most 20 times. For instance, with
                    // AddedDirection (1, 0), a candidate 3 units outside on x is accepted after 3
                    // nudges. After 20 failures Update returns and the stone does not move.
                    i=0;
                    while(!(RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y)))
                    {
                        if(i>=20)
                        {
                            Debug.Log("Too many attempts");
                            return;
                        }
                        i++;
                        piatraMovingPosition += new Vector3(RingManager.instance.AddedDirection.x, RingManager.instance.AddedDirection.y, 0);
                    }
                    OptiuniPietreController.instance.CurrentPiatra.transform.localPosition = piatraMovingPosition;
                }             
            }
            else if(Direction == OptiuniPietreController.Directions.Right)
            {
                piatraMovingPosition = new Vector3(OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.x + Speed,
                                            OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.y, OptiuniPietreController.instance.CurrentPiatra.transform.localPosition.z);
                if(RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y)) 
                {
                    OptiuniPietreController.instance.CurrentPiatra.transform.localPosition = piatraMovingPosition;
                }
                else  //find the closest position
                {
                    // Uses the same bounded nudge search as the Left case.
                    i=0;
                    while(!(RingManager.instance.verifyPosition(piatraMovingPosition.x, piatraMovingPosition.y)))
                    {
                        if(i>=20)
                        {
                            Debug.Log("Too many attempts");
                            return;
                        }
                        i++;
                        piatraMovingPosition += new Vector3(RingManager.instance.AddedDirection.x, RingManager.instance.AddedDirection.y, 0);
                    }
                    OptiuniPietreController.instance.CurrentPiatra.transform.localPosition = piatraMovingPosition;
                }             
            }
            
        }
        if(Input.GetMouseButtonUp(0)) 
        {
            isPressed = false;
            // SaveCurrentPiatra runs once per release, on the button that was pressed.
            OptiuniPietreController.instance.SaveCurrentPiatra();
        }
            
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Only the press is handled here; the release is found by polling Input in Update.
        isPressed = true;
    }
}
