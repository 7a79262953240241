/*
 * Drives the game through Player by tapping scene paths, waiting and reading its text answers. It
 * checks how locked scenes and items, rewarded videos, interstitials, banners and the shop behave
 * online, offline and after purchases. Choose and LockedBrideItems bring the dressup screen to the
 * state a test needs, and Buy completes an IAPButton purchase directly instead of tapping it.
 * Purchases and unlocks are read back through PlayerPrefs flags, IAPDataManager and
 * DressupManager, and several tests restart Player to see that they persist.
 */
using System.IO;
using CustomIAP;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Scene loading, locked scenes and items, the ads and the shop.
    public class ShopTests
    {
        /// <summary>
        /// Path prefix of the unlock panels: tests append a panel name such as Shop or NoInternet,
        /// and a null Find on the bare prefix means none of them is left.
        /// </summary>
        const string Panels = "Canvas/UnlockPanels/BG/";
        const string BrideItems = "Canvas/Items/List/Viewport/Content/";

        static void Choose(Player s, int category)
        {
            s.Run("tap Canvas/Categories/Content/Page0/Category" + category);
            s.Run("wait 1");
        }

        // The bride's first category, scrolled down to its two locked items, 6 and 7.
        static void LockedBrideItems(Player s)
        {
            s.Open("Bride");
            Choose(s, 0);
            for (int i = 0; i < 2; i++)
            {
                s.Run("tap Canvas/Items/Down");
                s.Run("wait 0.5");
            }
        }

        /// <summary>
        /// Completes the purchase on the button's IAPButton directly, so the success path runs,
        /// whereas a plain tap on UnlockAll ends with the purchase not paid.
        /// </summary>
        static void Buy(string path) => Player.Get<IAPButton>(path).CompletePurchase();

        [Fact]
        public void LeavingTheMenuShowsAnInterstitialAfterFiveClicks()
        {
            using var s = new Player();
            // The first scene opened shows an interstitial and leaves Clicks at 0, so the taps
            // after it count from zero.
            var answer = s.Open("Groom");
            Assert.Contains("interstitial ad shown", answer);
            Assert.Contains("now in scene 3 DressupMire", answer);
            Assert.Equal(0, GameManager.instance.Clicks);
            for (int i = 0; i < 3; i++) Choose(s, i);
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            // A second open soon after shows no interstitial. After one more category tap and Done
            // the count is 6, yet opening the locked Bridesmaid scene still shows none and leaves
            // Clicks at 6.
            Assert.DoesNotContain("interstitial", s.Open("Groom"));
            Choose(s, 0);
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            Assert.Equal(6, GameManager.instance.Clicks);
            Assert.DoesNotContain("interstitial", s.Open("Bridesmaid"));
            Assert.Equal(6, GameManager.instance.Clicks);
        }

        [Fact]
        public void LockedSceneOpensBehindItsLockUntilItsVideoIsWatched()
        {
            using var s = new Player();
            s.Open("Bridesmaid");
            Assert.True(SceneLockScript.instance.isOn);
            Assert.NotNull(Player.Find(Panels + "ShopPlayForFree"));
            // Declining the video with No keeps both the scene lock and the offer open.
            s.Run("tap " + Panels + "ShopPlayForFree/PlayForFree");
            s.Run("tap " + Panels + "SeeRewarded/No");
            s.Run("wait 1");
            Assert.NotNull(Player.Find("Canvas/SceneLock/Lock"));
            Assert.NotNull(Player.Find(Panels + "ShopPlayForFree"));

            // Watching the video removes the lock and every unlock panel, and the restart below
            // shows that the unlock is kept.
            Assert.Contains("rewarded video shown", s.PlayForFree());
            Assert.Null(Player.Find("Canvas/SceneLock/Lock"));
            Assert.Null(Player.Find(Panels));
            Assert.False(SceneLockScript.instance.isOn);

            s.Restart();
            s.Open("Bridesmaid");
            Assert.Null(Player.Find("Canvas/SceneLock/Lock"));
        }

        [Fact]
        public void ClosingThePlayForFreeOfferReturnsToTheMenu()
        {
            using var s = new Player();
            s.Open("Bridesmaid");
            s.Run("tap " + Panels + "ShopPlayForFree/Close");
            s.Run("wait 3");
            // Closing the offer leaves the locked scene for the menu once the wait is over.
            Assert.Equal("scene 0 Menu", s.Run("scene"));
            // The lock left behind no longer holds Escape.
            s.Run("key Escape");
            Assert.NotNull(Player.Find("Canvas/LeavePanel/BG"));
        }

        [Fact]
        public void OfflineTheVideoOffersNoInternetAndLeadsBackToTheMenu()
        {
            // Offline the video offer leads to NoInternet, whose Ok returns to the menu just as
            // Close does.
            using var s = new Player(offline: true);
            s.Open("Bridesmaid");
            s.PlayForFree();
            Assert.NotNull(Player.Find(Panels + "NoInternet"));
            s.Run("tap " + Panels + "NoInternet/Ok");
            s.Run("wait 3");
            Assert.Equal("scene 0 Menu", s.Run("scene"));
        }

        [Fact]
        public void WithNoVideoLoadedTheNotAvailablePanelLeadsBack()
        {
            using var s = new Player();
            // Settings.txt is written while the game is stopped and read by the next Start, and
            // the location panel that follows is answered with EU before any scene is opened.
            s.Game.Quit();
            s.Write("Settings.txt", "0\n-1\n1\n1\n");
            s.Start();
            s.Run("tap Canvas/AskLocationPanel/BG/EU");
            s.Run("tap Canvas/AskLocationPanel/BG/Confirm");
            s.Open("Groom");
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            s.Open("Bridesmaid");
            // With no video loaded, PlayForFree shows VideoNotAvailable, and its Ok goes back to
            // SeeRewarded with the scene still locked instead of returning to the menu.
            Assert.False(RewardedControl.rewardBasedVideo.IsLoaded());
            s.PlayForFree();
            Assert.NotNull(Player.Find(Panels + "VideoNotAvailable"));
            s.Run("tap " + Panels + "VideoNotAvailable/Ok");
            Assert.NotNull(Player.Find(Panels + "SeeRewarded"));
            Assert.True(SceneLockScript.instance.isOn);
        }

        [Fact]
        public void RewardedItemUnlocksForGoodAfterItsVideo()
        {
            using var s = new Player();
            LockedBrideItems(s);
            s.Run("tap " + BrideItems + "Item6");
            // The panel shows the button sprite of category 0, item 6, named Bride/Buttons/0_6.
            Assert.Equal("Bride/Buttons/0_6", Player.Get<Image>(Panels + "ItemWithImage/Item").sprite.name);
            Assert.Contains("rewarded video shown", s.Run("tap " + Panels + "ItemWithImage/Watch") + s.Run("wait 1"));
            Assert.Null(Player.Find(BrideItems + "Item6/Lock"));
            Assert.Null(Player.Find(Panels));
            s.Run("tap " + BrideItems + "Item6");
            // Once unlocked, a tap on the item selects it, so slot 0 of LocalSave holds 6.
            Assert.Equal(6, DressupManager.instance.LocalSave[0]);

            s.Restart();
            // After the restart the status in category 0 stays unlocked while the same number in
            // category 1 is still locked, so the unlock is stored per category.
            Assert.False(IAPDataManager.instance.GetStatus(7, 0, 1));
            Assert.True(IAPDataManager.instance.GetStatus(7, 1, 1));
        }

        [Fact]
        public void InAppItemOpensTheShopAndOfflineItemsSayNoInternet()
        {
            using (var s = new Player())
            {
                LockedBrideItems(s);
                s.Run("tap " + BrideItems + "Item7");
                Assert.NotNull(Player.Find(Panels + "Shop"));
                // A tap alone does not complete the purchase: the answer reports full not paid,
                // the flag stays 0 and no item is selected, shown by -1 in LocalSave.
                Assert.Contains("purchase of full not paid", s.Run("tap " + Panels + "Shop/UnlockAll"));
                Assert.Equal(0, PlayerPrefs.GetInt("full"));
                Assert.Equal(-1, DressupManager.instance.LocalSave[0]);
            }
            // In a fresh offline Player, tapping the rewarded item 6 shows NoInternet in place of
            // the image panel.
            using (var s = new Player(offline: true))
            {
                LockedBrideItems(s);
                s.Run("tap " + BrideItems + "Item6");
                Assert.NotNull(Player.Find(Panels + "NoInternet"));
                Assert.Null(Player.Find(Panels + "ItemWithImage"));
            }
        }

        [Fact]
        public void BuyingTheFullGameUnlocksEverythingAndRemovesTheAds()
        {
            using var s = new Player();
            LockedBrideItems(s);
            s.Run("tap " + BrideItems + "Item7");
            // Buying the full game at once removes the locks of both the rewarded and the InApp
            // item and hides the banner.
            Buy(Panels + "Shop/UnlockAll");
            Assert.Null(Player.Find(BrideItems + "Item6/Lock"));
            Assert.Null(Player.Find(BrideItems + "Item7/Lock"));
            Assert.False(BannerControl.bannerView.IsShown);
            // Both shop buttons switch from price to Bought and stop taking taps, since full
            // covers the ads as well.
            foreach (var path in new[] { "Shop/UnlockAll", "Shop/NoAds" })
            {
                Assert.Null(Player.Find(Panels + path + "/Price"));
                Assert.NotNull(Player.Find(Panels + path + "/Bought"));
                Assert.False(Player.Get<Button>(Panels + path).interactable);
            }
            s.Run("tap " + Panels + "Shop/Close");
            s.Run("tap " + BrideItems + "Item7");
            Assert.Equal(7, DressupManager.instance.LocalSave[0]);

            // Leaving and then opening the locked scene checks that no interstitial, banner or
            // scene lock comes back.
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            Assert.False(BannerControl.bannerView.IsShown);
            var answer = s.Open("Bridesmaid");
            Assert.DoesNotContain("interstitial", answer);
            Assert.DoesNotContain("banner ad shown", answer);
            Assert.Null(Player.Find("Canvas/SceneLock/Lock"));
        }

        [Fact]
        public void NoAdsRemovesAdsFreesRewardedItemsAndOpensLockedScenes()
        {
            using var s = new Player();
            s.Run("tap Canvas/Cover/Play");
            s.Run("wait 2");
            s.Run("tap Canvas/LS/Shop");
            // No ads is bought from the menu's shop, so full stays 0 and UnlockAll keeps its
            // price.
            Buy(Panels + "Shop/NoAds");
            Assert.Equal(0, PlayerPrefs.GetInt("full"));
            Assert.NotNull(Player.Find(Panels + "Shop/UnlockAll/Price"));
            Assert.NotNull(Player.Find(Panels + "Shop/NoAds/Bought"));
            var answer = s.Run("tap " + Panels + "Shop/Close") + s.Open("Bridesmaid");
            Assert.DoesNotContain("banner ad shown", answer);
            Assert.DoesNotContain("interstitial", answer);
            Assert.Null(Player.Find("Canvas/SceneLock/Lock"));
            // With -1 as the last argument, status 7 reads unlocked and 8 stays locked, the same
            // split that noads gives in the save tests.
            Assert.False(IAPDataManager.instance.GetStatus(7, 0, -1));
            Assert.True(IAPDataManager.instance.GetStatus(8, 0, -1));
        }

        [Fact]
        public void PurchaseIdsFromTheStoreApplyOnlyBeforeABuy()
        {
            using var s = new Player();
            var shop = UnlockItemPanelManager.instance;
            // An unknown id is reported as an error in the answer of the next command.
            shop.OnPurchaseComplete("gems");
            Assert.Contains("error: wrong purchase id", s.Run("scene"));
            shop.OnPurchaseComplete("noadsCall");
            Assert.Equal(1, PlayerPrefs.GetInt("noads"));
            // After noadsCall has set noads, the later fullCall leaves full at 0.
            shop.OnPurchaseComplete("noads");
            shop.OnPurchaseComplete("fullCall");
            Assert.Equal(0, PlayerPrefs.GetInt("full"));
        }

        [Fact]
        public void BannerShowsOnlyWhenNothingCoversIt()
        {
            using var s = new Player();
            // The banner view exists from the start but stays hidden until ShowBannerAd is called
            // with nothing covering it.
            Assert.NotNull(BannerControl.bannerView);
            Assert.False(BannerControl.bannerView.IsShown);
            BannerControl.ShowBannerAd();
            Assert.True(BannerControl.bannerView.IsShown);

            // With Rate or Settings open, ShowBannerAd leaves the banner hidden, and Escape then
            // closes each dialog.
            foreach (var dialog in new[] { "Canvas/Cover/Rate", "Canvas/Settings" })
            {
                s.Run("tap " + dialog);
                BannerControl.ShowBannerAd();
                Assert.False(BannerControl.bannerView.IsShown);
                s.Run("key Escape");
            }
            // Escape on the bare menu opens the leave panel, which also blocks the banner, and
            // answering No brings the banner back without another call.
            s.Run("key Escape");
            BannerControl.ShowBannerAd();
            Assert.False(BannerControl.bannerView.IsShown);
            s.Run("tap Canvas/LeavePanel/BG/No");
            Assert.True(BannerControl.bannerView.IsShown);

            // During the two seconds after Play the banner stays hidden, and it is shown once the
            // wait ends.
            s.Run("tap Canvas/Cover/Play");
            BannerControl.ShowBannerAd();
            Assert.False(BannerControl.bannerView.IsShown);
            s.Run("wait 2");
            Assert.True(BannerControl.bannerView.IsShown);

            // The noads flag alone stops ShowBannerAd from showing the banner.
            PlayerPrefs.SetInt("noads", 1);
            BannerControl.ShowBannerAd();
            Assert.False(BannerControl.bannerView.IsShown);
        }

        [Fact]
        public void BannerThatFailedToLoadOfflineIsNotAskedForAgain()
        {
            using var s = new Player(offline: true);
            // The view whose load failed offline is kept: after Play it is the same object, still
            // not loaded and not shown.
            var failed = BannerControl.bannerView;
            s.Run("tap Canvas/Cover/Play");
            s.Run("wait 2");
            Assert.Same(failed, BannerControl.bannerView);
            Assert.False(BannerControl.IsLoaded);
            Assert.False(failed.IsShown);
        }
    }
}
