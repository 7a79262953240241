/*
 * Shows the rate-the-app dialog: Yes opens LinksManager's GameUrl, No plays a click sound, and
 * both close it. Opening it hides the banner and closing it asks BannerControl to show the banner
 * again.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class RateTheAppScript : MonoBehaviour
{
    public GameObject BG;
    public Button Yes, No;

    /// <summary>
    /// Read by the Escape handling in LeaveTheAppScript.
    /// </summary>
    public static bool isRateTheAppOn;
    public static RateTheAppScript instance=null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        DelegateBtns();
    }
    void DelegateBtns()
    {
        Yes.onClick.AddListener(delegate
        {
            Application.OpenURL(LinksManager.instance.GameUrl);
            ToggleRateTheApp(false);

        });

        No.onClick.AddListener(delegate
        {
            AudioManager.instance.PlayClip("categorii");
            ToggleRateTheApp(false);
        });
    }

    public static void ToggleRateTheApp(bool on)
    {
        isRateTheAppOn = on;
        instance.BG.SetActive(on);

        if(on)
        {
            BannerControl.HideBannerAd();

        }
        else
        {
            BannerControl.ShowBannerAd();
        }

    }
}
