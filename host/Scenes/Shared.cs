/*
 * Builds the objects a scene file would hold: Begin makes the camera, the kept managers, the
 * canvas and its shared overlays, the scene loader and the particles, then returns the canvas for
 * the scene's own content. Scene code adds its content under that canvas and then calls End, which
 * moves the shared overlays back above it. The managers are built once, by the first Begin, and
 * kept across loads. The unlock panels tie the purchase buttons and panel buttons to one
 * UnlockItemPanelManager.
 */
using System.Collections.Generic;
using System.Linq;
using CustomIAP;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

namespace Host.Scenes
{
    // The parts that every scene file holds: the camera, the canvas, the shared dialogs, the unlock panels,
    // the transition overlays, the scene loader and the particles; and, once, the managers kept across loads.
    static class Shared
    {
        /// <summary>
        /// End moves these to the end in this order, so Transition ends up drawn on top of
        /// everything. A name the scene lacks, such as UnlockPanels when Begin was told not to
        /// build them, is skipped.
        /// </summary>
        static readonly string[] Overlays = { "SceneLock", "SettingsPanel", "RatePanel", "LeavePanel", "AskLocationPanel", "UnlockPanels", "Transition" };

        // Creates the scene's camera, canvas and shared objects (woken in that order, before the scene's own
        // scripts) and returns the canvas for the scene's content.
        public static Transform Begin(bool unlockPanels = true, Transform cover = null)
        {
            // The MainCamera tag is what lets Camera.main, which SmallStoneScript uses while a
            // stone is dragged, find this camera.
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.position = new Vector3(0, 0, -10);
            camera.Add<Camera>();
            KeptManagers();
            // With a scale of 1/128, the 720 by 1280 canvas spans 5.625 by 10 world units.
            var canvas = Ui.Node("Canvas", null, 0, 0, 720, 1280);
            canvas.transform.localScale = Vector3.one / 128;
            canvas.Add<Canvas>();
            // TranzitieScript gets this raycaster as GR.
            var raycaster = canvas.Add<GraphicRaycaster>();
            Transition(canvas.transform, raycaster);
            Dialogs(canvas.transform);
            if (unlockPanels) UnlockPanels(canvas.transform);
            new GameObject("SceneLoader").Add<LoadSceneManager>();
            var particles = new GameObject("Particles");
            particles.Add<ParticleSystem>();
            // There are 12 spawn points, all at zero, each with size 1. Confetti is a child system
            // used as the secondary one.
            particles.Add<ParticleManager>(p =>
            {
                p.SpawnPositions = Enumerable.Repeat(Vector2.zero, 12).ToList();
                p.SpawnSizes = Enumerable.Repeat(1f, 12).ToList();
                p.AdditionalPositions = new List<ParticleManager.SpecificPosition>();
                p.currentSecondaryParticleSystem = Ui.Node("Confetti", particles.transform).Add<ParticleSystem>();
            });
            return canvas.transform;
        }

        // The Done button that UniversalButtonManager wires in every scene but the menu.
        public static Button Done(Transform canvas) => Ui.Button("Done", canvas, 280, 580, 100, 100);

        // The lock over a scene that is locked on a new save (its PlayerPrefs key is 1), drawn over its content.
        public static SceneLockScript SceneLock(Transform canvas)
        {
            var node = Ui.Node("SceneLock", canvas, 0, 0, 720, 1280);
            // The lock starts hidden. SceneLockScript.LockAnimation shows it only when the scene
            // is locked.
            var lockPanel = Ui.Panel("Lock", node.transform, "UI/SceneLock", false);
            return node.Add<SceneLockScript>(l => l.Lock = lockPanel.gameObject);
        }

        // The shared overlays are drawn over the scene's content.
        public static void End(Transform canvas)
        {
            foreach (var name in Overlays) canvas.Find(name)?.SetAsLastSibling();
        }

        /// <summary>
        /// Objects made here outlive scene loads. They are the only ones not rebuilt by each Begin.
        /// </summary>
        static GameObject Keep(string name)
        {
            var go = new GameObject(name);
            Object.DontDestroyOnLoad(go);
            return go;
        }

        /// <summary>
        /// The clips carry only a name, the same names ScreenShotFrame and SmallStoneScript pass to
        /// PlayClip.
        /// </summary>
        static AudioClip Clip(string name) => new AudioClip { name = name };

        static void KeptManagers()
        {
            // Only the first Begin, while GameManager.instance is still null, builds the kept
            // managers. Later scenes reuse the ones kept from before.
            if (GameManager.instance != null) return;
            Keep("GameManager").Add<GameManager>();
            Keep("DataManager").Add<DataManager>();
            Keep("IAPDataManager").Add<IAPDataManager>(m =>
            {
                m.LockSecondarySprite = Ui.Sprite("UI/Lock");
                m.RewardedSecondarySprite = Ui.Sprite("UI/Rewarded");
            });
            Keep("LinksManager").Add<LinksManager>(l =>
            {
                l.GameUrl = "https://store.example/wedding-dress-up";
                l.MoreAppsUrl = "https://store.example/more-games";
                l.PrivacyUrl = "https://store.example/privacy";
                l.BannerId = "banner-unit";
                l.InterstitialId = "interstitial-unit";
                l.RewardedId = "rewarded-unit";
                // FullGame and ResetIapsOnPlay keep their default of false.
                l.isTesting = true;
                l.AdsOn = true;
            });
            var audio = Keep("AudioManager");
            audio.Add<AudioManager>(a =>
            {
                // Music and effects each get their own AudioSource, on separate children of the
                // kept object.
                a.BgSoundAudioSource = Ui.Node("Music", audio.transform).Add<AudioSource>();
                a.EffectsAudioSource = Ui.Node("Effects", audio.transform).Add<AudioSource>();
                a.LSsound = Clip("selectlevel");
                a.ButoaneCategoriiSound = Clip("categorii");
                a.ParticuleSound = Clip("particule");
                a.SnapShotSound = Clip("snapshot");
                a.SlideSound = Clip("slide");
                a.Extras = Clip("extras");
                a.Extras2 = Clip("extras2");
            });
            Keep("ItemToUnlock").Add<ItemToUnlock>();
            var ads = Keep("Ads");
            ads.Add<BannerControl>(b => b.bannerBG = Resources.Load<Texture2D>("UI/BannerBackground"));
            ads.Add<InterstitialControl>();
            ads.Add<RewardedControl>();
            // Each entry pairs a button name with the scene numbers it is listed for. For example,
            // Done is listed for 1 to 8, SnapShot only for 7, and Settings, MoreApps and Rate only
            // for 0.
            Keep("UniversalButtonManager").Add<UniversalButtonManager>(u => u.ButtonsAppearance = new List<UniversalButtonManager.ButtonAppearances>
            {
                Appearance("Settings", 0),
                Appearance("MoreApps", 0),
                Appearance("Rate", 0),
                Appearance("Done", 1, 2, 3, 4, 5, 6, 7, 8),
                Appearance("SnapShot", 7),
                Appearance("Reset", 1, 2, 3, 4, 5, 6, 7),
            });
        }

        static UniversalButtonManager.ButtonAppearances Appearance(string name, params int[] scenes) =>
            new UniversalButtonManager.ButtonAppearances { Name = name, Appearance = scenes.ToList() };

        // Overlays are shown by moving their holder to x -2000, which brings the image at x 2000 on screen.
        static GameObject Overlay(string name, Transform parent, string sprite, out Image image)
        {
            // The holder is full-canvas at 0,0. Its image sits 2000 units to the right, well past
            // the canvas edge at 360, so it stays off screen until the holder moves.
            var holder = Ui.Node(name, parent, 0, 0, 720, 1280);
            image = Ui.Image(name + "Image", holder.transform, sprite, 2000, 0, 720, 1280);
            return holder;
        }

        static void Transition(Transform canvas, GraphicRaycaster raycaster)
        {
            var node = Ui.Node("Transition", canvas, 0, 0, 720, 1280);
            var classic = Overlay("Classic", node.transform, "UI/Loading", out var loading);
            // The bar starts at x -500 inside the loading image, and TranzitieScript is given 500
            // as LoadingBarEnd.
            var bar = Ui.Image("LoadingBar", loading.transform, "UI/LoadingBar", -500, -500, 200, 40);
            var fade = Overlay("BlackFade", node.transform, "UI/Black", out var black);
            var blackAnimator = black.gameObject.Add<Animator>(a =>
            {
                // Both fades last 1 and change only the alpha of the black image: on goes 0 to 1,
                // off goes 1 to 0.
                a.clips["BlackFadeOnAnim"] = Ui.Fade(0, 1, 1, black);
                a.clips["BlackFadeOffAnim"] = Ui.Fade(1, 0, 1, black);
            });
            // This black overlay uses the same sprite but has no animator.
            var interstitial = Overlay("BlackInterstitial", node.transform, "UI/Black", out _);
            node.Add<TranzitieScript>(t =>
            {
                t.ClassicTransition = classic.transform;
                t.BlackFadeTransition = fade.transform;
                t.LoadingBar = bar.transform;
                t.LoadingBarEnd = 500;
                t.Black = blackAnimator;
                t.BlackInterstitial = interstitial.transform;
                t.GR = raycaster;
            });
        }

        static void Dialogs(Transform canvas)
        {
            var settings = Ui.Node("SettingsPanel", canvas, 0, 0, 720, 1280).Add<SettingsScript>();
            // The dialog background starts hidden, so the panel shows nothing until its BG is
            // turned on.
            var bg = Ui.Panel("BG", settings.transform, "UI/SettingsPanel", false).transform;
            settings.BG = bg.gameObject;
            // Ads opens the ask-location dialog. Privacy and Close get no listener here.
            settings.Ads = Ui.Button("Ads", bg, -150, -250, onClick: () => AskLocationScript.ToggleAskLocation(true));
            settings.Privacy = Ui.Button("Privacy", bg, 150, -250);
            settings.Close = Ui.Button("Close", bg, 280, 500, 80, 80);
            settings.HasSlider = true;
            settings.SoundSlider = Ui.Slider("SoundSlider", bg, 0, 150);
            settings.MusicSlider = Ui.Slider("MusicSlider", bg, 0, 0);
            // Both sliders call the same ChangeVolume whenever either one moves.
            settings.SoundSlider.onValueChanged.AddListener(v => settings.ChangeVolume());
            settings.MusicSlider.onValueChanged.AddListener(v => settings.ChangeVolume());

            var rate = Ui.Node("RatePanel", canvas, 0, 0, 720, 1280).Add<RateTheAppScript>();
            rate.BG = Ui.Panel("BG", rate.transform, "UI/RatePanel", false).gameObject;
            rate.Yes = Ui.Button("Yes", rate.BG.transform, -150, -200);
            rate.No = Ui.Button("No", rate.BG.transform, 150, -200);

            var leave = Ui.Node("LeavePanel", canvas, 0, 0, 720, 1280).Add<LeaveTheAppScript>();
            leave.BG = Ui.Panel("BG", leave.transform, "UI/LeavePanel", false).gameObject;
            leave.Yes = Ui.Button("Yes", leave.BG.transform, -150, -200);
            leave.No = Ui.Button("No", leave.BG.transform, 150, -200);
            // Only the leave dialog is marked to toggle on Escape.
            leave.ToggleByEscape = true;
        }

        static IAPButton Purchase(string name, Transform parent, float x, float y, string productId, UnlockItemPanelManager manager)
        {
            // Price and Bought sit on the same spot of the 240 by 100 button, with Bought hidden
            // at first.
            var button = Ui.Button(name, parent, x, y, 240, 100);
            Ui.Text("Price", button.transform, "Buy", 0, 0, 200, 60);
            Ui.Text("Bought", button.transform, "Bought", 0, 0, 200, 60).gameObject.SetActive(false);
            var iap = button.gameObject.Add<IAPButton>(b => b.productId = productId);
            // Every purchase button reports completion to the same panel manager.
            iap.onPurchaseComplete.AddListener(id => manager.OnPurchaseComplete(id));
            return iap;
        }

        static UnlockItemPanelManager.Panel Panel(Transform bg, UnlockItemPanelManager.PanelTypes type, string yes = null)
        {
            // The image is named after the panel type and loads "UI/Panels/" plus that name, at
            // 600 by 800, hidden.
            var parent = Ui.Image(type.ToString(), bg, "UI/Panels/" + type, 0, 0, 600, 800, false).transform;
            return new UnlockItemPanelManager.Panel
            {
                PanelType = type,
                UIParent = parent.gameObject,
                YesBtn = yes == null ? null : Ui.Button(yes, parent, 0, -250, 240, 100),
            };
        }

        static void UnlockPanels(Transform canvas)
        {
            var node = Ui.Node("UnlockPanels", canvas, 0, 0, 720, 1280);
            var manager = node.Add<UnlockItemPanelManager>();
            var bg = Ui.Panel("BG", node.transform, "UI/Dim").transform;
            // T is indexed by panel type value: types 0 and 6 get Watch, 3 PlayForFree, 5 and 7
            // Ok. Types 1, 2 and 4 have no Yes button.
            var T = new[] { "Watch", null, null, "PlayForFree", null, "Ok", "Watch", "Ok" };
            // Panels[i] always holds type i, which the fixed indices below rely on.
            manager.Panels = Enumerable.Range(0, 8).Select(i => Panel(bg, (UnlockItemPanelManager.PanelTypes)i, T[i])).ToList();
            var item = manager.Panels[0];
            item.ItemImage = Ui.Image("Item", item.UIParent.transform, null, 0, 100, 256, 256);
            // Closing panel 0 hides every panel and brings the banner back.
            Ui.Button("Close", item.UIParent.transform, 250, 350, 80, 80, () => { manager.TurnOffAllPanels(); manager.ShowBanner(); });
            Transform playForFree = manager.Panels[3].UIParent.transform, shop = manager.Panels[4].UIParent.transform;
            manager.CloseShopPlayForFreeBtn = Ui.Button("Close", playForFree, 250, 350, 80, 80);
            manager.CloseShop = Ui.Button("Close", shop, 250, 350, 80, 80);
            // Panels 5 and 7 are closed by their own Yes buttons.
            manager.CloseInternetConnection = manager.Panels[5].YesBtn;
            var seeRewarded = manager.Panels[6].UIParent.transform;
            manager.NoSeeRewarded = Ui.Button("No", seeRewarded, 150, -250, 240, 100);
            // The Yes button of panel 6 moves from x 0 to x -150, so it sits opposite No at 150.
            manager.Panels[6].YesBtn.transform.localPosition = new Vector3(-150, -250, 0);
            manager.CloseSeeRewarded = Ui.Button("Close", seeRewarded, 250, 350, 80, 80);
            manager.VideoNotAvailable = manager.Panels[7].YesBtn;
            // Each product gets two buttons, one in the shop panel (4) and one in the
            // play-for-free panel (3), placed at y 100 for "full" and y -100 for "noads".
            manager.FullButtons = new List<IAPButton> { Purchase("UnlockAll", shop, 0, 100, "full", manager), Purchase("UnlockAll", playForFree, 0, 100, "full", manager) };
            manager.NoAdsButtons = new List<IAPButton> { Purchase("NoAds", shop, 0, -100, "noads", manager), Purchase("NoAds", playForFree, 0, -100, "noads", manager) };
        }
    }
}
