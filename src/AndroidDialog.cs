using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message to the player about what was saved on the device.
/// </summary>
public class AndroidDialog : MonoBehaviour
{
    public static AndroidDialog instance;

    public GameObject BG;
    public Text Message;
    public Button CloseBtn;
    public string PhotoMessage;

    public enum DialogTypes
    {
        Photo
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }

        // Closing gives back the banner that was hidden while the photo was saved.
        CloseBtn.onClick.AddListener(() =>
        {
            BG.SetActive(false);
            BannerControl.CanShowBannerAd = true;
            BannerControl.ShowBannerAd();
        });
    }

    public void showDialog(DialogTypes type)
    {
        if (type == DialogTypes.Photo)
        {
            Message.text = PhotoMessage;
        }

        BG.SetActive(true);
    }
}
