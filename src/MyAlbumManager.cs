/*
 * Shows the saved album photos as pages of a horizontal scroll snap, with the last path in
 * AlbumPaths shown first, and lets the user save the current page to the Android gallery or delete
 * a photo. Each page's AlbumFotoScript holds its file path and an Index that must stay equal to
 * its position in Poze and in the scroll snap, because DeleteFoto removes by that position.
 * LateUpdate disables the save button while the scroll content is moving.
 */
using System.Collections;
using CaptureAndSaveLib;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

public class MyAlbumManager : MonoBehaviour
{
    public static MyAlbumManager instance;

    public HorizontalScrollSnap ScrollSnap;
    public GameObject PozaPrefab;
    public System.Collections.Generic.List<GameObject> Poze;
    public Transform auxContent;
    public Button SaveToGalleryBtn;

    private CaptureAndSave snapShot;
    public Sprite CurrentShownSprite;

    public ScrollRect Scroll;
    public bool isScrollMoving;
    Vector3 oldContentPosition;

    public float MovingThreshold = 10f;

    private void Awake()
    {
        if (instance == null)
            instance = this;

        snapShot = FindObjectOfType<CaptureAndSave>();

        Poze = new System.Collections.Generic.List<GameObject>();

        SaveToGalleryBtn.onClick.AddListener(() =>
        {
            // The sprite comes from the page that the scroll snap currently shows.
            CurrentShownSprite = Poze[Scroll.GetComponent<HorizontalScrollSnap>().CurrentPage].GetComponent<AlbumFotoScript>().AlbumFoto.sprite;
            SaveToGallery();
        });
    }

    private void Start()
    {
        LoadScene();

        oldContentPosition = Scroll.content.transform.localPosition;
    }

    private void LateUpdate()
    {
        // The content counts as moving when its x changed by more than MovingThreshold since the
        // previous frame; a single photo never counts as moving.
        if(Mathf.Abs(oldContentPosition.x - Scroll.content.transform.localPosition.x) > MovingThreshold)
        {
            isScrollMoving = true;
        }
        else
        {
            isScrollMoving = false;
        }

        if(DataManager.instance.AlbumPaths.Count == 1)
        {
            isScrollMoving = false;
        }

        oldContentPosition = Scroll.content.transform.localPosition;

        SaveToGalleryBtn.interactable = !isScrollMoving;
    }
    
    public void LoadScene()
    {
        // Walks AlbumPaths backwards, so with three paths, path 2 gets Index 0 and path 0 gets
        // Index 2, matching each page's place in Poze.
        for (int i = DataManager.instance.AlbumPaths.Count - 1; i >= 0; i--)
        {
            Poze.Add(Instantiate(PozaPrefab, auxContent));

            ScrollSnap.AddChild(Poze[Poze.Count - 1]);

            var bytes = System.IO.File.ReadAllBytes(DataManager.instance.AlbumPaths[i]);
            Texture2D tex = new Texture2D(2, 2, TextureFormat.BGRA32, false);
            tex.LoadImage(bytes);

            Poze[Poze.Count - 1].GetComponentInChildren<AlbumFotoScript>().InitializeAlbumFoto(Sprite.Create(tex, new Rect(0.0f, 0.0f, tex.width, tex.height), Vector2.zero), DataManager.instance.AlbumPaths[i], DataManager.instance.AlbumPaths.Count - 1 - i);
        }
    }

    public void SaveToGallery()
    {
        if(Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(CaptureScreen(CurrentShownSprite.texture));
        }
    }

    /// <summary>
    /// Waits two end-of-frames after hiding the banner. If write permission is missing, it requests
    /// it, waits 0.2 s and two more frames, and saves only if the permission has been granted by
    /// then.
    /// </summary>
    public IEnumerator CaptureScreen(Texture2D ss)
    {
        BannerControl.HideBannerAd();
        BannerControl.CanShowBannerAd = false;

        yield return new WaitForEndOfFrame();

        yield return new WaitForEndOfFrame();

        if (!UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            UniAndroidPermission.RequestPermission(AndroidPermission.WRITE_EXTERNAL_STORAGE);

            yield return new WaitForSeconds(0.2f);

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();
        }

        if (UniAndroidPermission.IsPermitted(AndroidPermission.WRITE_EXTERNAL_STORAGE))
        {
            snapShot.SaveTextureToGallery(ss);

            AudioManager.instance.PlayClip("ding");
            AndroidDialog.instance.showDialog(AndroidDialog.DialogTypes.Photo);
        }
    }
    
    public void DeleteFoto(string path, int index)
    {
        AudioManager.instance.PlayClip("categorii");

        // Later pages move down one place, so their Index is decremented first to match their new
        // position.
        for (int i = index + 1; i < Poze.Count; i++)
        {
            Poze[i].GetComponent<AlbumFotoScript>().Index--;
        }

        Poze.Remove(Poze[index]);
        ScrollSnap.RemoveChild(index, out GameObject deleteObject);

        Destroy(deleteObject);

        DataManager.instance.AlbumPaths.Remove(path);

        File.Delete(path);

        // Once no photos are left, loads scene 0.
        if (Poze.Count == 0)
        {
            LoadSceneManager.instance.LoadScene(0, true);
        }
    }
}
