/*
 * Zooms the camera onto the ring and back, and plays a periodic sparkle over it. OnPointerDown and
 * ZoomOutFnc only record start and end values and raise the ZoomIn or ZoomOut flag. Update then
 * advances TempTime from 0 to 1 and interpolates camera position, orthographic size and
 * FadeObjects alpha. At the end it clears the flag and sets isCameraOnZoom. Both entry points
 * refuse to start while either flag is set, and a separate coroutine loops the sparkle frames for
 * the whole life of the object.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Tapping the ring zooms the camera onto it over TransitionTime seconds and fades the
/// FadeObjects; ZoomOutFnc reverses this.
/// </summary>
public class PhotoroomRingController : MonoBehaviour, IPointerDownHandler
{
    public static PhotoroomRingController instance;
    /// <summary>
    /// Sparkle frames. StralucireCor reads indices 0 to 2, so at least three sprites are needed.
    /// </summary>
    public List<Sprite> Straluciri;
    public Image Stralucire;
    Camera mainCamera;
    public float NormalCameraSize = 5f;
    public float SmallCameraSize = 0.6f;
    public float TransitionTime = 1f;
    /// <summary>
    /// True while the camera rests at the zoomed-in view. It decides whether a tap zooms in or
    /// ZoomOutFnc may zoom out.
    /// </summary>
    public bool isCameraOnZoom;
    public bool ZoomIn, ZoomOut;
    Vector3 EndPosition, StartPos;
    float EndSize;
    /// <summary>
    /// Transition progress from 0 to 1, advanced in Update by deltaTime / TransitionTime.
    /// </summary>
    float TempTime;
    public List<Image> FadeObjects;

    void Awake()
    {
        if (instance == null)
            instance = this;
        mainCamera = Camera.main;
    }
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(StralucireCor());
    }
    IEnumerator StralucireCor()
    {
        // The int overload of Random.Range excludes its maximum, so the pause is 3 or 4 whole
        // seconds.
        yield return new WaitForSeconds(Random.Range(3, 5));
        Stralucire.gameObject.SetActive(true);
        Stralucire.sprite = Straluciri[0];
        yield return new WaitForSeconds(0.05f);
        Stralucire.sprite = Straluciri[1];
        yield return new WaitForSeconds(0.05f);
        Stralucire.sprite = Straluciri[2];
        yield return new WaitForSeconds(0.05f);
        Stralucire.gameObject.SetActive(false);
        // Starts a fresh copy of itself to repeat the cycle indefinitely.
        StartCoroutine(StralucireCor());
    }
    public void OnPointerDown(PointerEventData e)
    {
        Debug.Log(this.transform.name);
        // Ignores taps while a transition runs or while already zoomed in.
        if (ZoomIn || ZoomOut)
            return;
        if (isCameraOnZoom)
            return;
        TempTime = 0;
        StartPos = mainCamera.transform.position;
        EndSize = SmallCameraSize;
        // Target is the ring's position shifted 0.12 units right.
        EndPosition = new Vector3(transform.position.x + 0.12f, transform.position.y, transform.position.z);
        ZoomIn = true;
        // Toggles PhotoShootManager's character buttons only when their anchored x is exactly 183.
        if (PhotoShootManager.instance.CharBtnsAnim.GetComponent<RectTransform>().anchoredPosition.x == 183)
            PhotoShootManager.instance.ToggleCharBtns();
        foreach (Image img in FadeObjects)
        {
            // Stops the faded images from catching pointer events. Zoom-out sets this back when it
            // finishes.
            img.raycastTarget = false;
        }
    }
    public void ZoomOutFnc()
    {
        if (ZoomIn || ZoomOut)
            return;
        if (!isCameraOnZoom)
            return;
        TempTime = 0;
        StartPos = mainCamera.transform.position;
        EndSize = NormalCameraSize;
        // Zoom-out always ends at the origin.
        EndPosition = Vector3.zero;
        ZoomOut = true;
    }
    void Update()
    {
        if (ZoomIn == true)
        {
            // With TransitionTime 1 at 60 fps, TempTime grows by about 0.0167 a frame, so the move
            // takes about 60 frames.
            TempTime += Time.deltaTime / TransitionTime;
            if (TempTime < 1)
            {
                // Position scales EndPosition by TempTime, so the path runs from the origin to the
                // target and z stays at -10.
                mainCamera.transform.position = new Vector3(EndPosition.x * TempTime, EndPosition.y * TempTime, -10);
                // Blends the two sizes. At TempTime 0.5 with the defaults this gives 0.5*5 +
                // 0.5*0.6 = 2.8.
                mainCamera.orthographicSize = (1 - TempTime) * NormalCameraSize + SmallCameraSize * TempTime;
                foreach (Image img in FadeObjects)
                {
                    img.color = new Color(1, 1, 1, (1 - TempTime));
                }
            }
            else
            {
                mainCamera.transform.position = new Vector3(EndPosition.x, EndPosition.y, -10);
                mainCamera.orthographicSize = SmallCameraSize;
                foreach (Image img in FadeObjects)
                {
                    img.color = new Color(1, 1, 1, 0);
                }
                // Sets TempTime to exactly 1 so the equality check below ends the transition.
                TempTime = 1;
            }
            if (TempTime == 1)
            {
                ZoomIn = false;
                isCameraOnZoom = true;
            }
        }
        else if (ZoomOut == true)
        {
            TempTime += Time.deltaTime / TransitionTime;
            if (TempTime < 1)
            {
                // Scales StartPos by (1 - TempTime), moving the camera from where zoom-out began
                // toward the origin.
                mainCamera.transform.position = new Vector3(StartPos.x * (1 - TempTime), StartPos.y * (1 - TempTime), -10);
                mainCamera.orthographicSize = (1 - TempTime) * SmallCameraSize + NormalCameraSize * TempTime;
                foreach (Image img in FadeObjects)
                {
                    img.color = new Color(1, 1, 1, TempTime);
                }
            }
            else
            {
                mainCamera.transform.position = new Vector3(EndPosition.x, EndPosition.y, -10);
                mainCamera.orthographicSize = NormalCameraSize;
                foreach (Image img in FadeObjects)
                {
                    img.color = new Color(1, 1, 1, 1);
                    // Makes the faded images clickable again.
                    img.raycastTarget = true;
                }
                TempTime = 1;
            }
            if (TempTime == 1)
            {
                ZoomOut = false;
                isCameraOnZoom = false;
            }
        }
    }
}
