using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The photo room's snapshot frame: takes the photo, shows it in Holder, and keeps it in the album
/// or drops it.
/// </summary>
public class ScreenShotFrame : MonoBehaviour
{
    public static ScreenShotFrame instance;

    public GameObject Holder;
    public Image Photo;
    public Button KeepBtn;
    public Button CloseBtn;

    Texture2D Shot;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        KeepBtn.onClick.AddListener(() =>
        {
            DeActivateFrame(true);
        });

        CloseBtn.onClick.AddListener(() =>
        {
            DeActivateFrame(false);
        });
    }

    public void ActivateFrame()
    {
        StartCoroutine(TakePhoto());
    }

    IEnumerator TakePhoto()
    {
        // The banner is hidden first, and the screen can be read only once the frame has been drawn.
        BannerControl.HideBannerAd();
        yield return new WaitForEndOfFrame();

        Shot = ScreenCapture.CaptureScreenshotAsTexture();
        Photo.sprite = Sprite.Create(Shot, new Rect(0, 0, Shot.width, Shot.height), Vector2.zero);
        AudioManager.instance.PlayClip("snapshot");

        Holder.SetActive(true);
    }

    /// <summary>
    /// A kept photo is written as PhotoN.png, N being the first number not taken, and goes to the
    /// end of the album, whose last entry the album shows first.
    /// </summary>
    public void DeActivateFrame(bool keep)
    {
        if (keep)
        {
            int number = 0;
            string path = Application.persistentDataPath + "/Photo" + number + ".png";
            while (File.Exists(path))
            {
                number++;
                path = Application.persistentDataPath + "/Photo" + number + ".png";
            }

            File.WriteAllBytes(path, Shot.EncodeToPNG());
            DataManager.instance.AlbumPaths.Add(path);
        }

        Holder.SetActive(false);
        BannerControl.ShowBannerAd();
    }
}
