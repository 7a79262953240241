/*
 * Asks the player to pick EU or non-EU, stores the choice in the game settings as an area code
 * plus a personalized-ads flag, then requests the banner and the interstitial and hides the panel.
 * Picking either toggle turns the other off, locks the picked one on and enables Confirm.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class AskLocationScript : MonoBehaviour
{
    public static AskLocationScript instance;

    public GameObject BG;

    public Toggle EU, NonEU;

    public Button Confirm;

    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }

        EU.onValueChanged.AddListener(delegate
        {
            Confirm.interactable = true;
            // Assigning NonEU.isOn raises NonEU's listener when the value changes, and that
            // listener sets the interactable flags the other way round; the two lines below run
            // after it, so EU ends locked and NonEU clickable.
            NonEU.isOn = !EU.isOn;

            EU.interactable = false;
            NonEU.interactable = true;
        });

        NonEU.onValueChanged.AddListener(delegate
        {
            Confirm.interactable = true;
            EU.isOn = !NonEU.isOn;
            NonEU.interactable = false;
            EU.interactable = true;
        });

        Confirm.onClick.AddListener(delegate
        {

            if(EU.isOn)
            {
                // Area 1 with PersonalizedAds false makes both ad controls add the
                // non-personalized extra; the non-EU branch stores area 0, which gets a default
                // request.
                GameManager.instance.Settings.CurrentArea = 1;
                GameManager.instance.Settings.PersonalizedAds = false;

                BannerControl.instance.RequestBanner();
                InterstitialControl.instance.RequestInterstitial();
                ToggleAskLocation(false);
            }
            else if(NonEU.isOn)
            {
                GameManager.instance.Settings.CurrentArea = 0;
                GameManager.instance.Settings.PersonalizedAds = true;

                BannerControl.instance.RequestBanner();
                InterstitialControl.instance.RequestInterstitial();
                ToggleAskLocation(false);
            }

        });
    }

    public static void ToggleAskLocation(bool on)
    {
        // Looks the panel up by object name instead of through instance, so the panel must be
        // named AskLocationPanel and be active for Find to return it.
        GameObject.Find("AskLocationPanel").GetComponent<AskLocationScript>().BG.SetActive(on);
    }
}
