/*
 * Wires UI buttons to shared click handlers each time a scene loads. DontDestroyOnLoad keeps the
 * component across scene changes, and it subscribes to sceneLoaded while enabled. On each load it
 * finds buttons by GameObject name and adds static UnityAction listeners to them. The serialized
 * ButtonsAppearance list sets the build indexes where each named button is wired, and an empty
 * list means every scene. The Done handler saves state for the current editing scene and returns
 * to build index 0 through LoadSceneManager. In Photoroom, a zoom that is running or active takes
 * the click instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UniversalButtonManager : MonoBehaviour
{
    /// <summary>
    /// Each entry names a button GameObject and lists the build indexes where its listener is
    /// attached.
    /// </summary>
    [Header("Button Appearence in scenes")]
    public List<ButtonAppearances> ButtonsAppearance;

    #region Delegates
    /// <summary>
    /// The handlers are static, so one delegate instance is reused on every scene load. They read
    /// manager instances at click time, not when the delegate is created.
    /// </summary>
    private static UnityEngine.Events.UnityAction settingsAction = () =>
    {
        AudioManager.instance.PlayClip("categorii");
        SettingsScript.ToggleSettings(true);
    };

    private static UnityEngine.Events.UnityAction moreAppsAction = () =>
    {
        Application.OpenURL(LinksManager.instance.MoreAppsUrl);
    };

    private static UnityEngine.Events.UnityAction rateAction = () =>
    {
        AudioManager.instance.PlayClip("categorii");
        RateTheAppScript.ToggleRateTheApp(true);
    };

    /// <summary>
    /// The Clicks count increased here feeds LoadSceneManager's threshold of 5 for showing an
    /// interstitial. Each editing scene saves its state and hides particles before returning to
    /// scene 0.
    /// </summary>
    private static UnityEngine.Events.UnityAction doneAction = () =>
    {
        GameManager.instance.Clicks++;
        if (SceneManager.GetActiveScene().name == "Makeup")
        {
            MakeupManager.instance.SaveScene();
            ParticleManager.instance.gameObject.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "DressupMireasa" || SceneManager.GetActiveScene().name == "DressupMire" || SceneManager.GetActiveScene().name == "DressupBridesMaind")
        {
            DressupManager.instance.SaveScene();
            ParticleManager.instance.gameObject.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "Ring")
        {
            RingManager.instance.SaveScene();
            ParticleManager.instance.gameObject.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "Nails")
        {
            NailManager.instance.SaveLocalData();
            ParticleManager.instance.gameObject.SetActive(false);
        }
        else if (SceneManager.GetActiveScene().name == "Photoroom")
        {
            // While a zoom in or out is in progress, the click is ignored. While the camera is
            // zoomed, the click zooms out instead of leaving, so leaving takes a further click.
            if (PhotoroomRingController.instance.ZoomIn || PhotoroomRingController.instance.ZoomOut)
            {
                return;
            }

            if (PhotoroomRingController.instance.isCameraOnZoom)
            {
                PhotoroomRingController.instance.ZoomOutFnc();
                return;
            }
        }


        LoadSceneManager.instance.LoadScene(0, true);
        AudioManager.instance.PlayClip("selectlevel");
    };

    private static UnityEngine.Events.UnityAction snapShotAction = () =>
    {
        GameManager.instance.Clicks++;
        ScreenShotFrame.instance.ActivateFrame();
    };

    /// <summary>
    /// Reset only plays a sound here.
    /// </summary>
    private static UnityEngine.Events.UnityAction resetAction = () =>
    {
        AudioManager.instance.PlayClip("categorii");
    };

    private static UnityEngine.Events.UnityAction privacyAction = () =>
    {
        Application.OpenURL(LinksManager.instance.PrivacyUrl);
    };

    private static UnityEngine.Events.UnityAction playAction = () =>
    {
        AudioManager.instance.PlayClip("selectlevel");
        TranzitieScript.SwapToLs();
    };
    #endregion

    private void Awake()
    {
        // The object survives scene loads, so its sceneLoaded subscription keeps rewiring buttons
        // in each new scene.
        DontDestroyOnLoad(gameObject);

    }

    private void OnEnable()
    {
        // This is paired with the removal in OnDisable, so a disabled or destroyed object stops
        // getting load callbacks.
        SceneManager.sceneLoaded += OnLevelFinishedLoading;
    }

    private void OnDisable()
    {
        SceneManager.sceneLoaded -= OnLevelFinishedLoading;
    }

    private void OnLevelFinishedLoading(Scene scene, LoadSceneMode mode)
    {
        GetGameObjects();
        TranzitieScript.VerifyIfSwapped();
    }

    /// <summary>
    /// The GameObject must exist, be active and carry a Button under exactly this name, since
    /// GameObject.Find returns null when it finds nothing. Names outside these seven do nothing.
    /// </summary>
    void DelegateBtn(string btnName)
    {
        if (btnName == "Settings")
        {
            GameObject.Find("Settings").GetComponent<Button>().onClick.AddListener(settingsAction);
        }
        else if (btnName == "MoreApps")
        {
            GameObject.Find("MoreApps").GetComponent<Button>().onClick.AddListener(moreAppsAction);
        }
        else if (btnName == "Rate")
        {
            GameObject.Find("Rate").GetComponent<Button>().onClick.AddListener(rateAction);
        }
        else if (btnName == "Done")
        {
            GameObject.Find("Done").GetComponent<Button>().onClick.AddListener(doneAction);
        }
        else if (btnName == "SnapShot")
        {
            GameObject.Find("SnapShot").GetComponent<Button>().onClick.AddListener(snapShotAction);
        }
        else if (btnName == "Reset")
        {
            GameObject.Find("Reset").GetComponent<Button>().onClick.AddListener(resetAction);
        }
        else if (btnName == "Privacy")
        {
            GameObject.Find("Privacy").GetComponent<Button>().onClick.AddListener(privacyAction);
        }
    }

    void GetGameObjects()
    {
        // In scene 0 the classic transition is switched off when the scene loads.
        if (SceneManager.GetActiveScene().buildIndex == 0)
        {
            TranzitieScript.ToggleClassicTranzition(false, false);
        }

        int myScene = SceneManager.GetActiveScene().buildIndex;

       if (myScene == 0)
        {
            // Play is wired in scene 0 whatever the list holds.
            GameObject.Find("Play").GetComponent<Button>().onClick.AddListener(playAction);
        }

        foreach (var btn in ButtonsAppearance)
        {
            // Example: an entry {Name "Done", Appearance [3, 4]} is wired when scene 4 loads and
            // skipped in scene 0, while an empty Appearance list wires the button in every scene.
            if (btn.Appearance.Count == 0)
            {
                DelegateBtn(btn.Name);
            }
            else
            {
                foreach (var scene in btn.Appearance)
                {
                    if (scene == myScene)
                    {
                        DelegateBtn(btn.Name);
                        // The break stops a repeated index in Appearance from adding the same
                        // listener twice.
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Serializable so that entries can be edited in the Inspector.
    /// </summary>
    [Serializable]
    public struct ButtonAppearances
    {
        public string Name;
        public List<int> Appearance;
    }
}
