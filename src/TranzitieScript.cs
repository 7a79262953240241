/*
 * Runs the scene transitions: a classic loading screen with a sliding bar, a black fade, and a
 * black cover used around interstitials. The IsOn flags are static, so a classic transition
 * started before a scene load stays on in the next scene, where Awake and Start show it again and
 * resume the bar from GameManager.LoadingBarPos. While a transition runs, the canvas raycaster is
 * disabled and BannerControl.CanShowBannerAd is cleared; turning it off restores both and asks for
 * the banner. Scene 0 resets the classic flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

public class TranzitieScript : MonoBehaviour
{
    public static TranzitieScript instance = null;

    [Header("Transitions")]

    public Transform ClassicTransition;
    public Transform BlackFadeTransition;

    [Header("Classic")]
    public float LoadingBarEnd;
    public float LevelStartTranzirionPos;
    public Transform LoadingBar;
    [System.NonSerialized]
    public float LoadingBarPos;
    

    [Header("Black Fade")]
    public Animator Black;

    [Header("Black for interstitial ad")]
    public Transform BlackInterstitial;


    [Header("Canvas (Drop in here the current scene Canvas)")]
    public GraphicRaycaster GR;
    public static bool ClassicTranzitionIsOn;
    public static bool BlackFadeTranzitionIsOn;

    /// <summary>
    /// Static so that when scene 0 loads again VerifyIfSwapped can hide the cover straight away.
    /// </summary>
    public static bool SwappedToLs;

    [Header("From Cover to LS")]
    public GameObject Cover;
    public GameObject LS;

    private void Awake()
    {
       if(instance==null)
        {
            instance = this;
        }

        // A fresh scene records the bar's start x; a scene loaded mid-transition resumes 4 units
        // behind where the previous scene's bar stopped.
        if (ClassicTranzitionIsOn == false)
        {
            LoadingBarPos = LoadingBar.localPosition.x;
        }

        else
        {
            if(SceneManager.GetActiveScene().buildIndex !=0)
            {
                ToggleClassicTranzition(true, false);
                LoadingBarPos = GameManager.LoadingBarPos - 4f;
            }
        }
    }

    void Start()
    {
        if (ClassicTranzitionIsOn==true && SceneManager.GetActiveScene().buildIndex != 0)
        {
            ToggleClassicTranzition(true, false);

            // Scene 2 keeps the transition on here; other scenes turn it off half a second after
            // starting.
            if (SceneManager.GetActiveScene().buildIndex != 2)
            {
                Invoke("TurnOffClassicOnSceneLoad", 0.5f);
            }
        }
        else
        {
            if(SceneManager.GetActiveScene().buildIndex==0)
            {
                ClassicTranzitionIsOn = false;
            }
        }
    }

    void Update()
    {
        if(ClassicTranzitionIsOn==false)
        {
            return;
        }

        // The bar moves 200 units per second and is clamped to LoadingBarEnd; on the frame after
        // it sits exactly at the end it wraps to the negative end. With LoadingBarEnd 500, x 490
        // and a 0.1 s frame it reaches 510, is clamped to 500, and next frame jumps to -500.
        if (LoadingBarPos == LoadingBarEnd)
        {
            LoadingBarPos = -1 * LoadingBarEnd ;

        }
        else
        {
            LoadingBarPos += Time.deltaTime * 200;
        }

        if (LoadingBarPos > LoadingBarEnd)
        {
            LoadingBarPos = LoadingBarEnd;
        }

        // Saved so the next scene's Awake can continue the bar from here.
        GameManager.LoadingBarPos = LoadingBarPos;
        LoadingBar.localPosition = new Vector3(LoadingBarPos, LoadingBar.localPosition.y, LoadingBar.localPosition.z);
    }


    public static void VerifyIfSwapped()
    {
        if (SceneManager.GetActiveScene().buildIndex != 0)
            return;

        if(SwappedToLs)
        {
            instance.Cover.SetActive(false);
        }
    }

    public static void SwapToLs()
    {
        SwappedToLs = true;

        // The coroutine is started by name, so the method must keep the name SwapToLsCor.
        instance.StartCoroutine("SwapToLsCor");
    }

    IEnumerator SwapToLsCor()
    {
        ToggleBlackFadeTranzition(true);
        BannerControl.HideBannerAd();
        yield return new WaitForSeconds(1);
        Cover.SetActive(false);
        ToggleBlackFadeTranzition(false);
    }

    public static void ToggleClassicTranzition(bool on,bool onParticles)
    {
        ClassicTranzitionIsOn = on;
        
        // Disabling the raycaster stops clicks on the canvas while the transition covers it.
        instance.GR.enabled = !on;

        if (on)
        {
            BannerControl.CanShowBannerAd = false;
            instance.ClassicTransition.localPosition = new Vector3(-2000,0,0);
        }
        else
        {
            BannerControl.CanShowBannerAd = true;
            BannerControl.ShowBannerAd();
            instance.ClassicTransition.localPosition = new Vector3(0,0,0);
        }
    }

    public static void ToggleBlackFadeTranzition(bool on)
    {
        if(on)
        {
            BannerControl.CanShowBannerAd = false;
            BlackFadeTranzitionIsOn = true;
            instance.GR.enabled = false;
            instance.BlackFadeTransition.localPosition = new Vector3(-2000, 0, 0);
            instance.Black.Play("BlackFadeOnAnim", 0, 0f);
            
        }
        else
        {
            // BlackFadeTranzitionIsOn stays true until WaitForBlackFade finishes one second later,
            // so Escape stays blocked during the fade-out.
            instance.Black.Play("BlackFadeOffAnim", 0, 0f);
            instance.StartCoroutine(instance.WaitForBlackFade());
            
        }
    }

    public IEnumerator WaitForBlackFade()
    {
        yield return new WaitForSeconds(1);

        BannerControl.CanShowBannerAd = true;
        BannerControl.ShowBannerAd();
        BlackFadeTranzitionIsOn = false;
        instance.BlackFadeTransition.localPosition = new Vector3(0, 0, 0);
        GR.enabled = true;
    }

    public void TurnOffClassicOnSceneLoad()
    {
        if(ClassicTranzitionIsOn==false)
        {
            return;
        }
        ToggleClassicTranzition(false,true);

        // Only the three dressup scenes animate their buttons once the loading screen is gone.
        if (SceneManager.GetActiveScene().name == "DressupMireasa"|| SceneManager.GetActiveScene().name== "DressupMire" || SceneManager.GetActiveScene().name == "DressupBridesMaind")
        {
            DressupManager.instance.AnimateButtons();
        }
    }

    public static void MoveBlackInterstitial(bool isOn=true)
    {
        if(isOn)
        {
            // On moves the black panel to x -2000 and off returns it to 0, the same positions the
            // other transition panels use.
            instance.BlackInterstitial.localPosition = new Vector3(-2000, 0, 0);
        }
        else
        {
            instance.BlackInterstitial.localPosition = new Vector3(0, 0, 0);
        }
    }
}
