/*
 * Confirmation dialog for deleting a photo. InitializePanel stores the photo's path and index, and
 * TogglePanel shows or hides the dialog while hiding or showing the banner ad. Yes closes the
 * dialog and then passes the stored values to MyAlbumManager.DeleteFoto, while Close and No only
 * close it.
 */
using UnityEngine;
using UnityEngine.UI;

public class DeletePhotoPanelScript : MonoBehaviour
{
    public static DeletePhotoPanelScript instance;
    public GameObject BG;
    public GameObject Panel;
    public Button CloseBtn;
    public Button NoBtn;
    public Button YesBtn;
    public string Path;
    public int Index;
    private void Awake()
    {
        instance = this;
        CloseBtn.onClick.AddListener(() =>
        {
            TogglePanel(false);
        });
        NoBtn.onClick.AddListener(() =>
        {
            TogglePanel(false);
        });
        YesBtn.onClick.AddListener(() =>
        {
            TogglePanel(false);
            MyAlbumManager.instance.DeleteFoto(Path, Index);
        });
    }
    /// <summary>
    /// Call this before showing the panel, because Yes always deletes with whatever Path and Index
    /// were stored last.
    /// </summary>
    public void InitializePanel(int index, string path)
    {
        Index = index;
        Path = path;
    }
    public void TogglePanel(bool isOn)
    {
        if (isOn) BannerControl.HideBannerAd();
        else
        {
            BannerControl.ShowBannerAd();
        }
        BG.SetActive(isOn);
        Panel.SetActive(isOn);
    }
}
