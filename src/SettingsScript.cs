/*
 * Drives the settings panel: it loads the stored sound and music volumes into the sliders, writes
 * slider changes back and applies them through AudioManager, and opens the privacy link. Opening
 * the panel hides the banner and closing it asks for the banner back.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SettingsScript : MonoBehaviour
{
    public GameObject BG;

    [Header("Buttons")]
    public Button Ads;
    public Button Privacy, Close;

    [Header("Slider")]
    public bool HasSlider;
    public Slider SoundSlider;
    public Slider MusicSlider;

    public static bool isSettingsOn;


    public static SettingsScript instance = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        DelegateBtns();
    }

    void Start()
    {
        SoundSlider.value = GameManager.instance.Settings.SoundVolume;
        MusicSlider.value = GameManager.instance.Settings.MusicVolume;
    }

    public void ChangeVolume()
    {
        // Changes take effect only while the panel is visible, so a call made while it is hidden,
        // such as one raised by the slider values set in Start, leaves the settings alone.
        if(BG.activeSelf==false)
        {
            return;
        }
        GameManager.instance.Settings.SoundVolume = SoundSlider.value;
        GameManager.instance.Settings.MusicVolume = MusicSlider.value;

        AudioManager.instance.ManageSoundVolume(true);
    }


    void DelegateBtns()
    {
        Privacy.onClick.AddListener(delegate
        {
            Application.OpenURL(LinksManager.instance.PrivacyUrl);

        });

        Close.onClick.AddListener(delegate
        {
            AudioManager.instance.PlayClip("categorii");
            ToggleSettings(false);

        });
    }

    public static void ToggleSettings(bool on)
    {
        isSettingsOn = on;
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
