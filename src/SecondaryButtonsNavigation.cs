using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Arrow buttons that scroll the swatch content by AmountToMove, in steps, along one axis.
/// </summary>
public class SecondaryButtonsNavigation : MonoBehaviour {

    public static SecondaryButtonsNavigation instance;

    //si in functie de asta dau drumu mie sa pun left-right, sau up-dow

    public enum DirectionsOfTravel { Vertical, Horizontal}
    public DirectionsOfTravel DirectionOfTravel;

    public enum Directions { UpOrLeft, DownOrRight} //asta e variabila cu directia in care am apasat
    Directions Direction;

    public Button UpOrLeft, DownOrRight;
    public Transform content;
    public bool canMove;
    public float AmountToMove;
    float MaxValue, Step;
    public float FinalPos, TopMostValue, ViewportError;
    public ScrollRect Scroll;

    private void Awake()
    {
        if (instance == null) instance = this;

        Calculatedistances();
        Delegate();

    }


    void Delegate()
    {
        // In the Ring scene, arrows do nothing while that panel is closed or still animating.
        UpOrLeft.onClick.AddListener(delegate
        {
            if (SceneManager.GetActiveScene().name == "Ring" && (!RingSecondaryControler.instance.IsOn || RingSecondaryControler.instance.IsAnimating))
                return;

            // canMove is true while a scroll is in progress, so taps during a scroll are dropped.
            if (canMove) return;


            Scroll.StopMovement();
            Direction = Directions.UpOrLeft;

            // A failure in the sound call is swallowed so that scrolling still works.
            try
            {
                AudioManager.instance.PlayClip("slide");
            }
            catch
            {

            }

            /*ASA: daca vreau sa merg la vale cu o bucatica ( cu AmountToMove) si sunt deja in partea de vale (400 spre exemplu), eu nu ies pe afara 
            * tot daca maximul este de 100 si ar trb sa ajung la 500 sa ies pe afara, nu ma duc direct pe 100, ci doar 450 (500 - 50 = 450)*/


            if (DirectionOfTravel == DirectionsOfTravel.Vertical)
            {
                FinalPos = content.transform.localPosition.y - AmountToMove;


                //el efectueaza o verificare in fiecare frame ca sa nu depaseasca un maxim/minim de 0, validarea ramane la ea (aiurea, fac eu iar veriricarea mea si nu utilizeza iar doar a lor)
                if (FinalPos < 0) FinalPos = 0;
                // Landing within 150 of the start snaps to 0, so no tiny last step is left. For
                // example, 120 becomes 0.
                if (FinalPos - 150 < 0) FinalPos = 0; //nu python wtf

            }
            else // daca e pe Horizontal, traveling left-right si invers
            {
                FinalPos = content.transform.localPosition.x + AmountToMove;


                //el efectueaza o verificare in fiecare frame ca sa nu depaseasca un maxim/minim de 0, validarea ramane la ea (aiurea, fac eu iar veriricarea mea si nu utilizeza iar doar a lor)
                if (FinalPos > 0) FinalPos = 0;
                // This is the horizontal mirror: positions run negative, and 0 is the start.
                if (FinalPos + 150 > 0) FinalPos = 0; //nu python wtf
            }




            
            

            

            canMove = true; // aici pur si simplu il lasam sa ruleze, iar in update ne ocupam de miscare + orinetare
        });

        DownOrRight.onClick.AddListener(delegate
        {
            if (SceneManager.GetActiveScene().name == "Ring" && (!RingSecondaryControler.instance.IsOn || RingSecondaryControler.instance.IsAnimating))
                return;

            if (canMove) return;


            






            // The vertical limit is the content height minus the viewport height, plus
            // ViewportError. The horizontal limit is fixed at -380.
            if (DirectionOfTravel == DirectionsOfTravel.Vertical)
                TopMostValue = (content.GetComponent<RectTransform>().sizeDelta.y - Scroll.GetComponent<RectTransform>().sizeDelta.y) + ViewportError;
            else
                TopMostValue = -380; //fix for nails

            Scroll.StopMovement();
            Direction = Directions.DownOrRight;

            try
            {
                AudioManager.instance.PlayClip("slide");
            }
            catch
            {

            }

            /*ASA: daca vreau sa merg la vale cu o bucatica ( cu AmountToMove) si sunt deja in partea de vale (400 spre exemplu), eu nu ies pe afara 
            * tot daca maximul este de 100 si ar trb sa ajung la 500 sa ies pe afara, nu ma duc direct pe 100, ci doar 450 (500 - 50 = 450)*/


            if (DirectionOfTravel == DirectionsOfTravel.Vertical)
            {

                FinalPos = content.transform.localPosition.y + AmountToMove;


                // A negative y is added back as well, so a move from below 0 still travels
                // AmountToMove past 0.
                if (content.localPosition.y < 0) FinalPos += Mathf.Abs(content.localPosition.y);

                if (FinalPos > TopMostValue) FinalPos = TopMostValue;
                // Landing within 150 of the end snaps to the end.
                if (FinalPos + 150 > TopMostValue) FinalPos = TopMostValue; //nu python wtf


            }
            else // daca e pe Horizontal, traveling left-right si invers
            {

                FinalPos = content.transform.localPosition.x - AmountToMove;


                // The horizontal mirror: a positive x is taken off as well.
                if (content.localPosition.x > 0) FinalPos -= Mathf.Abs(content.localPosition.x);

                if (FinalPos < TopMostValue) FinalPos = TopMostValue;
                if (FinalPos - 150 < TopMostValue) FinalPos = TopMostValue; //nu python wtf
            }



            







            canMove = true; // aici pur si simplu il lasam sa ruleze, iar in update ne ocupam de miscare + orinetare
        });
    }


    // faza cu number of required scrolls a fost eliminiata intru totul (adica faza cu "din cate scrolluri am nevoie in functie de nr de rows")
    // faza e ca fixez un maxim de "25% din viewport", adica atunci cand apasez butonul sa se deplaseze doar cu maxim 25% din browserul (Acum se deplaseaza cu un fix de 230 alocat)
    void Calculatedistances()
    {
       
    }


    void Update()
    {

        if (!canMove) return;



        //aici e ruleaza pur si simplu deplasarea si fac verificari doar ca sa verific daca ajungem l minim/maxim
        if (Direction == Directions.DownOrRight)
        {
            // Moves at 1000 units per second until FinalPos is reached, then clamps to it and
            // unlocks.
            Step = Time.deltaTime * 1000;
           

            if (DirectionOfTravel == DirectionsOfTravel.Vertical)
            {

                if (content.transform.localPosition.y + Step > FinalPos )
                {
                    content.transform.localPosition = new Vector3(content.transform.localPosition.x, FinalPos, content.transform.localPosition.z);
                    canMove = false;
                }
                else
                    content.transform.localPosition = new Vector3(content.transform.localPosition.x, content.transform.localPosition.y + Step, content.transform.localPosition.z);

            }
            else // daca e pe Horizontal, traveling left-right si invers
            {
                if (content.transform.localPosition.x - Step < FinalPos)
                {
                    content.transform.localPosition = new Vector3(FinalPos, content.transform.localPosition.y, content.transform.localPosition.z);
                    canMove = false;
                }
                else
                    content.transform.localPosition = new Vector3(content.transform.localPosition.x - Step, content.transform.localPosition.y, content.transform.localPosition.z);

            }


            






        }
        else if (Direction == Directions.UpOrLeft)
        {
            // Step is negative here, so the horizontal checks subtract it and move right.
            Step = -Time.deltaTime * 1000;




            //pentru Orientation.Vertical
            if (DirectionOfTravel == DirectionsOfTravel.Vertical)
            {
                if (content.transform.localPosition.y + Step < FinalPos)
                {
                    content.transform.localPosition = new Vector3(content.transform.localPosition.x, FinalPos, content.transform.localPosition.z);
                    canMove = false;
                }
                else
                    content.transform.localPosition = new Vector3(content.transform.localPosition.x, content.transform.localPosition.y + Step, content.transform.localPosition.z);

            }
            else // daca e pe Horizontal, traveling left-right si invers
            {
                if (content.transform.localPosition.x - Step > FinalPos)
                {
                    content.transform.localPosition = new Vector3(FinalPos, content.transform.localPosition.y, content.transform.localPosition.z);
                    canMove = false;
                }
                else
                    content.transform.localPosition = new Vector3(content.transform.localPosition.x - Step, content.transform.localPosition.y, content.transform.localPosition.z);

            }
        }
    }


    /// <summary>
    /// The arrow states are refreshed after all movement in the frame, including drags.
    /// </summary>
    private void LateUpdate()
    {
        VerifyButtons(); //nu are sens cu true false, deci verificam ordini intre toate
    }




    public void VerifyButtons() // pare ca merge la nail (dupa ce am facut scrolu mai specific cu if alea poate merge si inainte), dar intrebarea e daca vreau sa si fie 2 + adevarat ?
    {
       
        if (DirectionOfTravel == DirectionsOfTravel.Vertical)
        {
            // If the content fits in the viewport, with a 10-unit slack, both arrows are disabled.
            if (Scroll.content.GetComponent<RectTransform>().sizeDelta.y - Scroll.GetComponent<RectTransform>().sizeDelta.y + 10 < 0) //metoda "ErrorCheck" aka disable editing daca nu le vede
            {

                UpOrLeft.interactable = false;
                DownOrRight.interactable = false;
            }
            else if (Scroll.content.localPosition.y <= 2)
            {
                UpOrLeft.interactable = false;
                DownOrRight.interactable = true;
            }
            else if (Scroll.content.localPosition.y >= Scroll.content.GetComponent<RectTransform>().sizeDelta.y - Scroll.GetComponent<RectTransform>().sizeDelta.y + 10)
            {
                UpOrLeft.interactable = true;
                DownOrRight.interactable = false;
            }
            else
            {
                UpOrLeft.interactable = true;
                DownOrRight.interactable = true;
            }
        }
        else //daca e pe orizontal, traveling horizontal
        {
            if (Scroll.content.GetComponent<RectTransform>().sizeDelta.x - Scroll.GetComponent<RectTransform>().sizeDelta.x + 10 < 0) //metoda "ErrorCheck" aka disable editing daca nu le vede
            {

                UpOrLeft.interactable = false;
                DownOrRight.interactable = false;
            }
            else if (Scroll.content.localPosition.x >= -2)
            {
                UpOrLeft.interactable = false;
                DownOrRight.interactable = true;
            }
            else if (Scroll.content.localPosition.x <= Scroll.GetComponent<RectTransform>().sizeDelta.x - Scroll.content.GetComponent<RectTransform>().sizeDelta.x + 10)
            {
                UpOrLeft.interactable = true;
                DownOrRight.interactable = false;
            }
            else
            {
                UpOrLeft.interactable = true;
                DownOrRight.interactable = true;
            }
        }

    }
}
