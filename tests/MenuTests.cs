/*
 * Checks the menu scene through the test Player. It covers what a first start writes to the save
 * folder and PlayerPrefs, the Play fade to the level select, and the settings panel with its
 * volumes and banner. It also covers the ad region prompt and the requests it causes, the rate and
 * store buttons, and the Escape chain that ends in quitting. Most tests restart the Player to
 * check that a choice outlasts a new start, reading files through File and state through the
 * managers' instances.
 */
using System.IO;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The menu (build index 0): the cover, settings, the ad region prompt, rating and leaving.
    public class MenuTests
    {
        [Fact]
        public void FirstStartShowsTheCoverAndMakesTheSaveFromDefaults()
        {
            using var s = new Player();
            Assert.NotNull(Player.Find("Canvas/Cover/Play"));
            Assert.Equal("Vers.: 1.0", Player.Get<Text>("Canvas/Cover/Version").text);
            // A first start writes the default saves. Dressup has twelve -1 slots, nails has six
            // values, and ring has four zero lines; the \r removal makes line endings irrelevant.
            Assert.Equal("-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1", s.File("BrideDressup.txt").Trim());
            Assert.Equal("0,0,-1,0,0,-1", s.File("Nails.txt").Trim());
            Assert.Equal("0\n0\n0\n0", s.File("Ring.txt").Trim().Replace("\r", ""));
            Assert.Equal(new[] { 1, 1, 1 }, new[] { PlayerPrefs.GetInt("DressupBridesMaind"), PlayerPrefs.GetInt("Nails"), PlayerPrefs.GetInt("Ring") });
            // Six purchase entries exist in memory at once, while IAPItems.txt is read only after
            // the restart.
            Assert.Equal(6, IAPDataManager.instance.IAPData.Count);

            s.Restart();
            Assert.StartsWith("7.0.1|8.1.1,", s.File("IAPItems.txt"));
            Assert.Equal("Vers.: 1.0", Player.Get<Text>("Canvas/Cover/Version").text);
            Assert.True(IAPDataManager.instance.GetStatus(8, 0, 0));
        }

        [Fact]
        public void PlayFadesToBlackThenShowsTheLevelSelect()
        {
            using var s = new Player();
            s.Run("tap Canvas/Cover/Play");
            // While the fade runs the cover is still present; 2 s later the fade is off, the cover
            // is gone and the level select shows.
            Assert.True(TranzitieScript.BlackFadeTranzitionIsOn);
            Assert.NotNull(Player.Find("Canvas/Cover"));
            s.Run("wait 2");
            Assert.False(TranzitieScript.BlackFadeTranzitionIsOn);
            Assert.Null(Player.Find("Canvas/Cover"));
            Assert.NotNull(Player.Find("Canvas/LS/Makeup"));
        }

        [Fact]
        public void SettingsHideTheBannerAndKeepTheVolumes()
        {
            using var s = new Player();
            s.Run("tap Canvas/Cover/Play");
            s.Run("wait 2");
            Assert.True(BannerControl.bannerView.IsShown);
            s.Run("tap Canvas/Settings");
            // The banner is hidden while the settings panel is open.
            Assert.False(BannerControl.bannerView.IsShown);
            // A sound slider drag to 0 leaves the effects volume at 0.5, and a music drag to 0.5
            // gives a background volume of 0.75.
            s.Run("drag Canvas/SettingsPanel/BG/SoundSlider 0 0");
            s.Run("drag Canvas/SettingsPanel/BG/MusicSlider 0.5 0");
            Assert.Equal(0.5f, AudioManager.instance.EffectsAudioSource.volume, 3);
            Assert.Equal(0.75f, AudioManager.instance.BgSoundAudioSource.volume, 3);
            // Run's output reports the URL opened by the Privacy button.
            Assert.Contains("opened URL https://store.example/privacy", s.Run("tap Canvas/SettingsPanel/BG/Privacy"));
            s.Run("tap Canvas/SettingsPanel/BG/Close");
            Assert.Null(Player.Find("Canvas/SettingsPanel/BG"));
            // Closing the panel removes it and shows the banner again.
            Assert.True(BannerControl.bannerView.IsShown);

            s.Restart();
            // After a restart the slider and the background volume come back with the same values.
            Assert.Equal(0.5f, SettingsScript.instance.SoundSlider.value, 3);
            Assert.Equal(0.75f, AudioManager.instance.BgSoundAudioSource.volume, 3);
        }

        [Fact]
        public void RegionPromptSavesTheAnswerAndRequestsTheAds()
        {
            using var s = new Player();
            s.Run("tap Canvas/Settings");
            s.Run("tap Canvas/SettingsPanel/BG/Ads");
            var banner = BannerControl.bannerView;
            // Confirm with no region picked keeps the prompt open and makes no new banner.
            s.Run("tap Canvas/AskLocationPanel/BG/Confirm");
            Assert.NotNull(Player.Find("Canvas/AskLocationPanel/BG"));
            Assert.Same(banner, BannerControl.bannerView);

            // Choosing EU and confirming closes the prompt and makes new ads whose requests both
            // carry npa = 1.
            s.Run("tap Canvas/AskLocationPanel/BG/EU");
            s.Run("tap Canvas/AskLocationPanel/BG/Confirm");
            Assert.Null(Player.Find("Canvas/AskLocationPanel/BG"));
            Assert.NotSame(banner, BannerControl.bannerView);
            Assert.Equal("1", BannerControl.bannerView.Request.Extras["npa"]);
            Assert.Equal("1", InterstitialControl.interstitial.Request.Extras["npa"]);

            s.Restart();
            // The EU answer is saved as area 1 with personalised ads off.
            Assert.Equal(1, GameManager.instance.Settings.CurrentArea);
            Assert.False(GameManager.instance.Settings.PersonalizedAds);
            s.Run("tap Canvas/Settings");
            s.Run("tap Canvas/SettingsPanel/BG/Ads");
            // Choosing NonEU makes requests with no extras. After the next start this shows as
            // area 0 with personalised ads on, and no prompt.
            s.Run("tap Canvas/AskLocationPanel/BG/NonEU");
            s.Run("tap Canvas/AskLocationPanel/BG/Confirm");
            Assert.Empty(BannerControl.bannerView.Request.Extras);
            Assert.Empty(InterstitialControl.interstitial.Request.Extras);

            s.Restart();
            Assert.Equal(0, GameManager.instance.Settings.CurrentArea);
            Assert.True(GameManager.instance.Settings.PersonalizedAds);
            Assert.Null(Player.Find("Canvas/AskLocationPanel/BG"));
        }

        [Fact]
        public void UnsetRegionAsksWhenTheMenuStartsAndRequestsNoAds()
        {
            using var s = new Player();
            // The planted settings file holds -1 on its second line. With that, the menu asks for
            // the region at start and makes neither banner nor interstitial.
            s.Game.Quit();
            s.Write("Settings.txt", "0\n-1\n1\n1\n");
            s.Start();
            Assert.NotNull(Player.Find("Canvas/AskLocationPanel/BG"));
            Assert.Null(BannerControl.bannerView);
            Assert.Null(InterstitialControl.interstitial);
        }

        [Fact]
        public void RateAndMoreAppsOpenTheStore()
        {
            using var s = new Player();
            s.Run("tap Canvas/Cover/Rate");
            // Yes opens the store page and closes the rate panel. No closes it without opening
            // anything.
            Assert.Contains("opened URL https://store.example/wedding-dress-up", s.Run("tap Canvas/RatePanel/BG/Yes"));
            Assert.Null(Player.Find("Canvas/RatePanel/BG"));
            s.Run("tap Canvas/Cover/Rate");
            Assert.DoesNotContain("opened URL", s.Run("tap Canvas/RatePanel/BG/No"));
            Assert.Null(Player.Find("Canvas/RatePanel/BG"));
            Assert.Contains("opened URL https://store.example/more-games", s.Run("tap Canvas/Cover/MoreApps"));
        }

        [Fact]
        public void EscapeClosesTheDialogsThenLeavesAndSaves()
        {
            using var s = new Player();
            s.Run("tap Canvas/Settings");
            // Escape closes whichever dialog is open. With none open it shows the leave panel,
            // where No closes the panel without quitting.
            s.Run("key Escape");
            Assert.Null(Player.Find("Canvas/SettingsPanel/BG"));
            s.Run("tap Canvas/Cover/Rate");
            s.Run("key Escape");
            Assert.Null(Player.Find("Canvas/RatePanel/BG"));
            s.Run("key Escape");
            s.Run("tap Canvas/LeavePanel/BG/No");
            Assert.Null(Player.Find("Canvas/LeavePanel/BG"));
            Assert.False(s.Game.HasQuit);

            // A change made only in memory reaches BrideDressup.txt when Yes quits, and
            // IAPItems.txt is written by then as well.
            DataManager.instance.Data[0][3] = 5;
            s.Run("key Escape");
            Assert.Contains("the application quit", s.Run("tap Canvas/LeavePanel/BG/Yes"));
            Assert.Equal("-1,-1,-1,5,-1,-1,-1,-1,-1,-1,-1,-1", s.File("BrideDressup.txt").Trim());
            Assert.True(File.Exists(Path.Combine(s.Save, "IAPItems.txt")));
        }
    }
}
