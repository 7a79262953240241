/*
 * Switches scenes either at once or through a coroutine that plays a transition, may show an
 * interstitial, then loads the scene in the background. Awake stores the component in a static
 * instance so other scripts can call LoadScene, and every switch first hides the banner ad. The
 * async path waits 1.5 seconds for the transition. An interstitial is considered only when going
 * from active build index 0 to a nonzero target, with "noads" at 0, an interstitial object
 * present, the network reachable and GameManager's Clicks at 5 or more.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSceneManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it stays null until a LoadSceneManager has awoken, and it points at
    /// whichever one awoke last.
    /// </summary>
    public static LoadSceneManager instance;
    /// <summary>
    /// Cleared on the synchronous path; this class never sets it back to true.
    /// </summary>
    public static bool finishedLoading;
    private void Awake()
    {
        instance = this;
    }

        public void LoadScene(int buildIndex, bool async)
        {
            // Unused assets are released unless the scene being left is build index 0, 7 or 8.
            if (SceneManager.GetActiveScene().buildIndex != 0 && SceneManager.GetActiveScene().buildIndex != 7 && SceneManager.GetActiveScene().buildIndex != 8)
            {
                Resources.UnloadUnusedAssets();
            }

            // The banner is disabled and hidden before either load path starts, so it does not
            // stay visible over the transition or the next scene.
            BannerControl.CanShowBannerAd = false;
            BannerControl.HideBannerAd();

            if (async)
            {
                StartCoroutine(LoadSceneAsync(buildIndex));
            }
            else
            {
                finishedLoading = false;
                SceneManager.LoadScene(buildIndex);
            }
        }


        private IEnumerator LoadSceneAsync(int buildIndex)
        {
            // The transition starts before anything else, and the 1.5 second wait below gives it
            // time to cover the screen.
            TranzitieScript.ToggleClassicTranzition(true, true);

            yield return new WaitForSeconds(1.5f);

            if (buildIndex != 0)
            {
                if (SceneManager.GetActiveScene().buildIndex == 0 && PlayerPrefs.GetInt("noads") == 0)
                {
                    if (InterstitialControl.interstitial != null)
                    {
                        if (Application.internetReachability != NetworkReachability.NotReachable)
                        {
                            if (GameManager.instance.Clicks >= 5)
                            {
                                bool showInterstitial = true;

                                // For targets 4, 5 and 6, a PlayerPrefs flag of 1 under that
                                // scene's key cancels the interstitial and requests a rewarded
                                // video if none is loaded. For example, buildIndex 5 with "Nails"
                                // set to 1 shows no interstitial.
                                if (buildIndex == 5)
                                {
                                    Debug.Log("Nails");
                                    if (PlayerPrefs.GetInt("Nails") == 1)
                                    {
                                        Debug.Log("Dont Show Interstitial");
                                        if (!RewardedControl.rewardBasedVideo.IsLoaded())
                                        {
                                            RewardedControl.instance.RequestRewardBasedVideo();
                                        }
                                        showInterstitial = false;
                                    }

                                }

                                if (buildIndex == 6)
                                {
                                    Debug.Log("Ring");
                                    if (PlayerPrefs.GetInt("Ring") == 1)
                                    {
                                        Debug.Log("Dont Show Interstitial");
                                        if (!RewardedControl.rewardBasedVideo.IsLoaded())
                                        {
                                            RewardedControl.instance.RequestRewardBasedVideo();
                                        }
                                        showInterstitial = false;
                                    }
                                }

                                if (buildIndex == 4)
                                {
                                    Debug.Log("DressupBridesMaind");
                                    if (PlayerPrefs.GetInt("DressupBridesMaind") == 1)
                                    {
                                        Debug.Log("Dont Show Interstitial");
                                        if (!RewardedControl.rewardBasedVideo.IsLoaded())
                                        {

                                            RewardedControl.instance.RequestRewardBasedVideo();

                                        }

                                        showInterstitial = false;
                                    }

                                }

                                if (showInterstitial)
                                {
                                    // The black overlay is moved in and a frame is awaited before
                                    // the ad is shown, and another frame is awaited after it.
                                    TranzitieScript.MoveBlackInterstitial(true);
                                    yield return new WaitForEndOfFrame();
                                    InterstitialControl.showInterstitialAd();
                                    yield return new WaitForEndOfFrame();
                                }
                            }

                        }
                    }
                }
            }

            AsyncOperation sceneToBeLoaded = SceneManager.LoadSceneAsync(buildIndex);
            // Activation is held back so the scene does not switch in before the loop below allows
            // it.
            sceneToBeLoaded.allowSceneActivation = false;

            while (!sceneToBeLoaded.isDone)
            {
                yield return null;

                // With activation off, Unity stops reporting progress at 0.9. Allowing activation
                // at that point lets isDone become true, which ends the loop.
                if (sceneToBeLoaded.progress == 0.9f)
                {
                    sceneToBeLoaded.allowSceneActivation = true;
                }
            }
        }
}
