/*
 * Runs the quit-confirmation dialog and decides what the Escape key does. Escape first closes
 * whichever overlay is open: settings, rate, a screenshot frame in scene 7 or a delete-photo panel
 * in scene 8. It opens the quit dialog only when nothing else claims the key, and opening the
 * dialog hides the banner. No closes the dialog and asks for the banner again; Yes destroys both
 * ad objects before quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;


public class LeaveTheAppScript : MonoBehaviour
{
    public static LeaveTheAppScript instance=null;
    public GameObject BG;
    public Button Yes, No;
    public bool ToggleByEscape;
    /// <summary>
    /// Static so Escape handling can check it without the instance; set through ToggleLeaveTheApp.
    /// </summary>
    public static bool isLeaveTheAppOn;
    private void Awake()
    {
        if(instance==null)
        {
            instance = this;
        }
        DelegateBtns();
    }
    void DelegateBtns()
    {
        Yes.onClick.AddListener(delegate
        {
            if (BannerControl.bannerView!=null)
            {
                BannerControl.bannerView.Destroy();

            }

            if (InterstitialControl.interstitial!=null)
            {
                InterstitialControl.interstitial.Destroy();
            }
            Application.Quit();
        });

        No.onClick.AddListener(delegate
        {
            ToggleLeaveTheApp(false);
            BannerControl.ShowBannerAd();
            AudioManager.instance.PlayClip("categorii");

        });
    }
    

    public static void ToggleLeaveTheApp(bool on)
    {
        isLeaveTheAppOn = on;
        instance.BG.SetActive(on);
        
    }

   

    private void Update()
    {
        // Escape is ignored on objects without ToggleByEscape and while either transition is
        // running.
        if((Input.GetKeyDown(KeyCode.Escape))&&(ToggleByEscape)&&(TranzitieScript.ClassicTranzitionIsOn==false)&&(TranzitieScript.BlackFadeTranzitionIsOn==false))
        {
            if (isLeaveTheAppOn)
            {
                return;
            }

            int currentScene = SceneManager.GetActiveScene().buildIndex;

            if (SettingsScript.isSettingsOn)
            {
                SettingsScript.ToggleSettings(false);
                return;
            }
            if (RateTheAppScript.isRateTheAppOn)
            {
                RateTheAppScript.ToggleRateTheApp(false);
                return;
            }
            // Outside scenes 7 and 8 an open unlock-item panel swallows the key.
            if(currentScene!=8&& currentScene != 7)
            {
                if (CustomIAP.UnlockItemPanelManager.instance.isActive())
                {
                    return;
                }
            }

            // In scene 0 the location prompt must be answered first, so Escape does nothing while
            // it is shown.
            if((currentScene==0) && (AskLocationScript.instance.BG.activeSelf))
            {
                return;
            }


            if (currentScene==7)
            {
                if (ScreenShotFrame.instance.Holder.activeSelf)
                {
                    ScreenShotFrame.instance.DeActivateFrame(false);
                    return;
                }
            }
            else if(currentScene==8)
            {
                if(DeletePhotoPanelScript.instance.BG.activeSelf)
                {
                    DeletePhotoPanelScript.instance.TogglePanel(false);
                    return;
                }
            }

            // If either lookup throws, for example because the scene has no such instance, the
            // exception is dropped and the dialog still opens.
            try
            {
                if (SceneLockScript.instance.isOn)
                {
                    return;
                }

                if (TutorialManager.instance.isTutorialOn)
                {
                    return;
                }
            }
            catch
            {
                
            }

           

            ToggleLeaveTheApp(true);
            BannerControl.HideBannerAd();

        }
    }
}
