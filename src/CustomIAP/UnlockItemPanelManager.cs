/*
 * Runs the popup layer used to unlock content, remove ads and offer rewarded videos. A background
 * object (child 0 of this transform) holds the popups: TurnOnPanel activates the background and
 * the first panel whose type matches, and TurnOffAllPanels hides everything again. Awake wires the
 * panel buttons to move between panels, start the WatchRewardedAd coroutine, or load scene 0.
 * Those choices depend on the PlayerPrefs flags "noads" and "full" and on an int stored under the
 * active scene's name. The coroutine polls RewardedControl.RewardState every frame, then unlocks
 * an item or the scene. OnPurchaseComplete records purchases in PlayerPrefs, and ManagePriceText
 * marks the bought buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

namespace CustomIAP {
    public class UnlockItemPanelManager : MonoBehaviour {

        /// <summary>
        /// Only the first instance to wake is stored here; a later instance does not replace it,
        /// but it still wires its own listeners in Awake.
        /// </summary>
        public static UnlockItemPanelManager instance;


        /// <summary>
        /// TurnOnPanel searches this list by PanelType, and the first match wins, but some slots
        /// are also read by index. Index 0 is the item unlock, 3 the see-rewarded offer, 5 the
        /// panel shown when offline, 6 the scene unlock by video and 7 video not available. The
        /// inspector order must keep these positions.
        /// </summary>
        public List<Panel> Panels;
        /// <summary>
        /// Taken from child 0 in Awake. Its active state is what isActive reports, and
        /// TurnOffAllPanels deactivates its direct children.
        /// </summary>
        GameObject BG;

        public Button CloseShopPlayForFreeBtn;
        public Button CloseShop;
        public Button LSShopButton;
        public Button CloseInternetConnection;
        public Button NoSeeRewarded;
        public Button CloseSeeRewarded;
        public Button VideoNotAvailable;

        public List<IAPButton> FullButtons;
        public List<IAPButton> NoAdsButtons;

        /// <summary>
        /// WatchRewardedAd sets this when no ad is loaded, and the Panels[7] button reads it to
        /// decide where to return. An item unlock returns to ItemWithImage, and a scene unlock
        /// returns to SeeRewarded.
        /// </summary>
        PanelTypes ShowAfterRewardedNotAvailable;
        /// <summary>
        /// Set once a direct "full" or "noads" completion arrives. After that, the "fullCall" and
        /// "noadsCall" ids no longer match their branches and end in the final else.
        /// </summary>
        bool IAPPressed;

        /// <summary>
        /// One-shot flag. Either close button on the see-rewarded panel clears it and runs
        /// SceneLockScript's lock animation instead of opening ShopPlayForFree.
        /// </summary>
        public bool DoLockAnimationOnRewardedClose = false;

        void Awake() {
            if (instance == null) {
                instance = this;
            }

            // The background must be the first child. It starts hidden so that no popup shows on
            // load.
            BG = transform.GetChild(0).gameObject;
            BG.SetActive(false);

            CloseShopPlayForFreeBtn.onClick.AddListener(() => {
                // The per-scene key holds 0 when the scene is unlocked, which is the value
                // WatchRewardedAd writes, and GetInt returns 0 for missing keys. With key 0 and
                // noads 0, the banner returns and the panels close. With noads 1, the panels close
                // without a banner. With a nonzero key and noads 0, scene 0 is loaded.
                if (PlayerPrefs.GetInt(SceneManager.GetActiveScene().name) == 0 && PlayerPrefs.GetInt("noads") == 0) {
                    BannerControl.ShowBannerAd();
                    TurnOffAllPanels();
                } else if (PlayerPrefs.GetInt("noads") == 1) {
                    TurnOffAllPanels();
                } else {
                    LoadSceneManager.instance.LoadScene(0, true);
                }
            });
            CloseShop.onClick.AddListener(() => {
                // The banner comes back only while ads have not been removed.
                if (PlayerPrefs.GetInt("noads") == 0) {
                    BannerControl.ShowBannerAd();
                }
                TurnOffAllPanels();
            });
            // item unlock yes button
            Panels[0].YesBtn.onClick.AddListener(() => {
                // Only Android goes through a rewarded video. Other platforms unlock the item at
                // once and allow the banner again.
                if (Application.platform == RuntimePlatform.Android) {
                    StartCoroutine(WatchRewardedAd(RewardedVideoTypes.ItemRewarded));
                } else {
                    ItemToUnlock.instance.UnlockItem();

                    BannerControl.CanShowBannerAd = true;
                    BannerControl.ShowBannerAd();
                }
            });
            // see rewarded video yes btn
            Panels[3].YesBtn.onClick.AddListener(() => {
                TurnOffAllPanels();
                TurnOnPanel(PanelTypes.SeeRewarded);
            });
            // scene unlock by video yes btn
            Panels[6].YesBtn.onClick.AddListener(() => {
                // Reachability is checked here before the ad is tried. WatchRewardedAd itself
                // handles the case where no ad is loaded yet.
                if (Application.internetReachability != NetworkReachability.NotReachable) {
                    StartCoroutine(WatchRewardedAd(RewardedVideoTypes.SceneRewarded));
                } else {
                    TurnOffAllPanels();
                    TurnOnPanel(PanelTypes.NoInternet);
                }
            });
            // video no available btn
            Panels[7].YesBtn.onClick.AddListener(() => {
                TurnOffAllPanels();
                // Sends the user back to the panel recorded by WatchRewardedAd when the video was
                // missing.
                if (ShowAfterRewardedNotAvailable == PanelTypes.ItemWithImage) {
                    TurnOnPanel(PanelTypes.ItemWithImage);
                } else {
                    TurnOnPanel(PanelTypes.SeeRewarded);
                }
            });
            // generic shop cell button
            if (LSShopButton != null) {
                // The shop button is optional and is wired only when assigned. The other buttons
                // are used without a null check.
                LSShopButton.onClick.AddListener(() => {
                    AudioManager.instance.PlayClip("categorii");
                    TurnOnPanel(PanelTypes.Shop);
                });
            }
            CloseInternetConnection.onClick.AddListener(() => {
                // This handler checks "full" rather than "noads". If the full game is owned or the
                // scene key is 0, the popup closes over the current scene; otherwise scene 0 is
                // loaded.
                if (PlayerPrefs.GetInt("full") == 1 || PlayerPrefs.GetInt(SceneManager.GetActiveScene().name) == 0) {
                    BannerControl.ShowBannerAd();
                    TurnOffAllPanels();
                } else {
                    LoadSceneManager.instance.LoadScene(0, true);
                }
            });
            NoSeeRewarded.onClick.AddListener(() => {
                TurnOffAllPanels();

                if (DoLockAnimationOnRewardedClose) {
                    DoLockAnimationOnRewardedClose = false;
                    SceneLockScript.instance.StartCoroutine(SceneLockScript.instance.LockAnimation(true));
                } else {
                    TurnOnPanel(PanelTypes.ShopPlayForFree);
                }

            });
            // Same handling as NoSeeRewarded, so both ways of leaving the offer behave alike.
            CloseSeeRewarded.onClick.AddListener(() => {
                TurnOffAllPanels();

                if (DoLockAnimationOnRewardedClose) {
                    DoLockAnimationOnRewardedClose = false;
                    SceneLockScript.instance.StartCoroutine(SceneLockScript.instance.LockAnimation(true));
                } else {
                    TurnOnPanel(PanelTypes.ShopPlayForFree);
                }
            });
            // first 2 IAP Buttons
            FullButtons[0].GetComponent<Button>().onClick.AddListener(() => {
                // These listeners do not start a purchase. They only swap in the no-internet panel
                // when the device reports no reachability.
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    TurnOffAllPanels();
                    TurnOnPanel(PanelTypes.NoInternet);
                }
            });
            FullButtons[1].GetComponent<Button>().onClick.AddListener(() => {
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    TurnOffAllPanels();
                    TurnOnPanel(PanelTypes.NoInternet);
                }
            });
            // second 2 IAP Buttons
            NoAdsButtons[0].GetComponent<Button>().onClick.AddListener(() => {
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    TurnOffAllPanels();
                    TurnOnPanel(PanelTypes.NoInternet);
                }
            });
            NoAdsButtons[1].GetComponent<Button>().onClick.AddListener(() => {
                if (Application.internetReachability == NetworkReachability.NotReachable) {
                    TurnOffAllPanels();
                    TurnOnPanel(PanelTypes.NoInternet);
                }
            });
        }

        /// <summary>
        /// Does not hide panels that are already open; callers that switch panels call
        /// TurnOffAllPanels first. The banner is hidden even when no panel type matches, and in
        /// that case the background keeps its state.
        /// </summary>
        public void TurnOnPanel(PanelTypes panelType, Sprite itemImage = null) {

            // Opening either shop first refreshes which IAP buttons show as already bought.
            if (panelType == PanelTypes.Shop || panelType == PanelTypes.ShopPlayForFree) {
                ManagePriceText();
            }

            // The empty catch swallows any exception from the particle calls, so a missing
            // ParticleManager or particle system does not stop the panel from opening.
            try {
                ParticleManager.instance.currentParticleSystem.Stop();
                ParticleManager.instance.currentParticleSystem.Clear();
            } catch {
            }

            BannerControl.HideBannerAd();
            foreach (var panel in Panels) {
                if (panel.PanelType == panelType) {
                    BG.SetActive(true);
                    if (panelType == PanelTypes.ItemWithImage) {
                        if (Application.internetReachability == NetworkReachability.NotReachable) {
                            // When offline, the panel at index 5 is shown instead of the item
                            // image panel.
                            Panels[5].UIParent.SetActive(true);
                        } else {
                            if (itemImage != null) {
                                panel.ItemImage.sprite = itemImage;
                                // The image is sized to the texture's pixel size; for example, a
                                // 256x128 texture gives a sizeDelta of (256, 128).
                                panel.ItemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(itemImage.texture.width, itemImage.texture.height);
                                panel.UIParent.SetActive(true);
                            } else {
                                panel.UIParent.SetActive(true);
                            }
                        }
                    } else {
                        panel.UIParent.SetActive(true);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Request-based variant of the reachability check: any WWW error shows Panels[5];
        /// otherwise the panel opens with the sprite sized like in TurnOnPanel. itemImage must not
        /// be null here, because its texture is read.
        /// </summary>
        IEnumerator CheckForInternetForItemImage(Panel p, Sprite itemImage) {
            WWW www = new WWW("http://google.com");
            yield return www;

            if (www.error != null) {
                Panels[5].UIParent.SetActive(true);
            } else {
                p.ItemImage.sprite = itemImage;
                p.ItemImage.GetComponent<RectTransform>().sizeDelta = new Vector2(itemImage.texture.width, itemImage.texture.height);
                p.UIParent.SetActive(true);
            }
        }

        /// <summary>
        /// True from a matching TurnOnPanel until the next TurnOffAllPanels.
        /// </summary>
        public bool isActive() {
            return BG.activeSelf;
        }

        /// <summary>
        /// Deactivates each direct child of the background and then the background itself. It does
        /// not restore the banner; the callers in Awake do that themselves.
        /// </summary>
        public void TurnOffAllPanels() {
            foreach (Transform item in BG.transform) {
                item.gameObject.SetActive(false);
            }
            BG.SetActive(false);
        }

        /// <summary>
        /// Chooses what WatchRewardedAd grants: an item unlock or the current scene's unlock.
        /// </summary>
        enum RewardedVideoTypes {
            SceneRewarded,
            ItemRewarded
        }

        /// <summary>
        /// If no ad is loaded, records the return panel, shows VideoNotAvailable and ends.
        /// Otherwise it covers the screen with the black interstitial, waits two frames, shows the
        /// ad and waits for the result. Only EndRewarded grants anything; any other final state
        /// just removes the overlay and leaves the panels as they were.
        /// </summary>
        IEnumerator WatchRewardedAd(RewardedVideoTypes rewardType) {
            if (!RewardedControl.rewardBasedVideo.IsLoaded()) {
                TurnOffAllPanels();
                if (rewardType == RewardedVideoTypes.ItemRewarded) {
                    ShowAfterRewardedNotAvailable = PanelTypes.ItemWithImage;
                } else {
                    ShowAfterRewardedNotAvailable = PanelTypes.SeeRewarded;
                }

                TurnOnPanel(PanelTypes.VideoNotAvailable);

                yield break;
            }

            BannerControl.HideBannerAd();
            TranzitieScript.MoveBlackInterstitial(true);

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Resetting to Closed before Show keeps the wait loop below blocking until the ad
            // reports a new state. A leftover EndRewarded from an earlier ad would otherwise end
            // the loop at once.
            RewardedControl.RewardState = RewardedControl.RewardedVideoStates.Closed;
            RewardedControl.rewardBasedVideo.Show();

            yield return new WaitForEndOfFrame();
            yield return new WaitForEndOfFrame();

            // Checks once per frame and has no time limit, so it exits only when the state becomes
            // something other than Watching or Closed.
            while (RewardedControl.RewardState == RewardedControl.RewardedVideoStates.Watching || RewardedControl.RewardState == RewardedControl.RewardedVideoStates.Closed) {
                yield return null;
            }
            TranzitieScript.MoveBlackInterstitial(false);

            if (RewardedControl.RewardState == RewardedControl.RewardedVideoStates.EndRewarded) {
                yield return new WaitForEndOfFrame();
                if (rewardType == RewardedVideoTypes.ItemRewarded) {
                    // Item reward: unlocks the item, allows the banner again and saves the IAP
                    // data file.
                    ItemToUnlock.instance.UnlockItem();
                    BannerControl.CanShowBannerAd = true;
                    BannerControl.ShowBannerAd();
                    IAPDataManager.instance.SaveFile();
                } else if (rewardType == RewardedVideoTypes.SceneRewarded) {
                    // Scene reward writes 0 under the scene's name, the value that the close
                    // handlers in Awake treat as unlocked.
                    PlayerPrefs.SetInt(SceneManager.GetActiveScene().name, 0);
                    TurnOffAllPanels();
                    BannerControl.CanShowBannerAd = true;
                    BannerControl.ShowBannerAd();
                }
            }
        }

        /// <summary>
        /// Plays the "categorii" click sound and shows the banner; it makes no PlayerPrefs check of
        /// its own.
        /// </summary>
        public void ShowBanner() {
            AudioManager.instance.PlayClip("categorii");
            BannerControl.ShowBannerAd();
        }

        /// <summary>
        /// "full" unlocks the current secondary items, sets both "full" and "noads", and plays the
        /// particle and sound effects. "noads" sets only "noads". "fullCall" and "noadsCall" set
        /// the same flags without effects, and only while IAPPressed is false. Any other id logs an
        /// error. ManagePriceText runs in every case.
        /// </summary>
        public void OnPurchaseComplete(string purchaseId) {
            if (purchaseId == "full") {
                IAPPressed = true;
                ItemToUnlock.instance.UnlockAllCurrentSecondary();
                PlayerPrefs.SetInt("full", 1);
                PlayerPrefs.SetInt("noads", 1);
                BannerControl.HideBannerAd();
                ParticleManager.instance.currentSecondaryParticleSystem.Play();
                AudioManager.instance.PlayClip("particule");
            } else if (purchaseId == "noads") {
                IAPPressed = true;
                PlayerPrefs.SetInt(purchaseId, 1);
                BannerControl.HideBannerAd();
            } else if (purchaseId == "fullCall" && !IAPPressed) {
                PlayerPrefs.SetInt("full", 1);
                PlayerPrefs.SetInt("noads", 1);
                BannerControl.HideBannerAd();
            } else if (purchaseId == "noadsCall" && !IAPPressed) {
                PlayerPrefs.SetInt("noads", 1);
                BannerControl.HideBannerAd();
            } else {
                Debug.LogError("wrong purchase id");
            }
            ManagePriceText();
        }

        /// <summary>
        /// Each IAP button has child 0 switched off, child 1 switched on, and the button made
        /// non-interactable. With full at 1 both lists change; with only noads at 1 just the no-ads
        /// buttons change. With neither flag set nothing changes, and buttons are never re-enabled
        /// here.
        /// </summary>
        public void ManagePriceText() {
            Debug.Log("Game: " + PlayerPrefs.GetInt("full"));
            Debug.Log("Ads: " + PlayerPrefs.GetInt("noads"));
            if (PlayerPrefs.GetInt("full") == 1) {
                foreach (var button in FullButtons) {
                    button.transform.GetChild(0).gameObject.SetActive(false);
                    button.transform.GetChild(1).gameObject.SetActive(true);
                    button.GetComponent<Button>().interactable = false;
                }
                foreach (var button in NoAdsButtons) {
                    button.transform.GetChild(0).gameObject.SetActive(false);
                    button.transform.GetChild(1).gameObject.SetActive(true);
                    button.GetComponent<Button>().interactable = false;
                }
            } else if (PlayerPrefs.GetInt("noads") == 1) {
                foreach (var button in NoAdsButtons) {
                    button.transform.GetChild(0).gameObject.SetActive(false);
                    button.transform.GetChild(1).gameObject.SetActive(true);
                    button.GetComponent<Button>().interactable = false;
                }
            }
        }
        #region subclass
        /// <summary>
        /// One popup entry. UIParent is the object TurnOnPanel activates, ItemImage is used only
        /// for ItemWithImage, and YesBtn gets listeners in Awake for the indexed slots.
        /// </summary>
        [System.Serializable]
        public class Panel {
            public GameObject UIParent;
            public Button YesBtn;
            public Image ItemImage;
            public PanelTypes PanelType;
        }

        /// <summary>
        /// Values matched against Panel.PanelType by TurnOnPanel.
        /// </summary>
        public enum PanelTypes {
            ItemWithImage,
            Item,
            Scene,
            ShopPlayForFree,
            Shop,
            NoInternet,
            SeeRewarded,
            VideoNotAvailable
        }
        #endregion
    }

}
