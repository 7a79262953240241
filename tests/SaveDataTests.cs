/*
 * Checks that the save survives a Restart of Player. Values set on DataManager and GameManager
 * must read back the same afterwards, and emptied lists must shrink what is written to disk.
 * IAPDataManager's item locks must start as six fully locked rows and keep a changed status across
 * a restart. They must also fall back to defaults when IAPItems.txt is malformed and follow the
 * noads and full flags in PlayerPrefs.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static IAPDataManager;

namespace Tests
{
    // The rules the save rests on: DataManager's files and IAPDataManager's item locks.
    public class SaveDataTests
    {
        [Fact]
        public void DataManagerWritesItsFilesAndReadsThemBack()
        {
            using var s = new Player();
            var data = DataManager.instance;
            data.Data[4][7] = 3;
            data.Ring.ColorIndex = 2;
            data.Ring.SmallStonesPositions = new List<Vector3> { new Vector3(10.5f, -4, 3), new Vector3(-20, 6, 1) };
            data.Ring.SmallStonesParameters = new List<Vector2> { new Vector2(1.25f, 30), new Vector2(0.5f, 0) };
            data.AlbumPaths.Add("photo1.png");
            GameManager.instance.Settings.MusicVolume = 0.25f;

            // data is fetched again after Restart so the asserts read the instance of the new run,
            // not the one the values were written to.
            s.Restart();
            data = DataManager.instance;
            Assert.Equal(3, data.Data[4][7]);
            Assert.Equal(2, data.Ring.ColorIndex);
            Assert.Equal(new[] { new Vector3(10.5f, -4, 3), new Vector3(-20, 6, 1) }, data.Ring.SmallStonesPositions);
            Assert.Equal(new Vector2(1.25f, 30), data.Ring.SmallStonesParameters[0]);
            Assert.Equal(new[] { "photo1.png" }, data.AlbumPaths);
            Assert.Equal(0.25f, GameManager.instance.Settings.MusicVolume);

            // Emptying the album and both stone lists must leave no ScreenShoot.txt and an empty
            // stone list after the next restart.
            data.AlbumPaths.Clear();
            data.Ring.SmallStonesPositions.Clear();
            data.Ring.SmallStonesParameters.Clear();
            s.Restart();
            Assert.False(File.Exists(Path.Combine(s.Save, "ScreenShoot.txt")));
            Assert.Empty(DataManager.instance.Ring.SmallStonesPositions);
            // Trim and the removal of \r let the split work with either line ending, so index 3 is
            // the fourth line of Ring.txt, which must read 0 once the stone lists are empty.
            Assert.Equal("0", s.File("Ring.txt").Trim().Replace("\r", "").Split('\n')[3]);
        }

        [Fact]
        public void LocksComeFromTheBundledListThenFromTheSavedFile()
        {
            using var s = new Player();
            var items = IAPDataManager.instance.IAPData;
            // Before any change the six rows hold 16, 24, 16, 16, 6 and 8 items, and every one of
            // them is locked.
            Assert.Equal(new[] { 16, 24, 16, 16, 6, 8 }, items.ConvertAll(row => row.Count));
            Assert.All(items, row => Assert.All(row, item => Assert.True(item.isLocked)));
            Assert.Equal(LockTypes.InApp, items[5][7].LockType);
            Assert.Equal(3, items[5][7].ItemCategoryIndex);

            // The status changed for 7, 3, 5 must survive the restart while its neighbour 8 stays
            // locked, and the saved file must not contain the text Scene.
            IAPDataManager.instance.SetStatus(7, 3, false, 5);
            s.Restart();
            Assert.DoesNotContain("Scene", s.File("IAPItems.txt"));
            Assert.False(IAPDataManager.instance.GetStatus(7, 3, 5));
            Assert.True(IAPDataManager.instance.GetStatus(8, 3, 5));
            Assert.Equal(LockTypes.Rewarded, IAPDataManager.instance.GetLockType(5, 3, 7));

            s.Game.Quit();
            // Start must report the format error for a line the loader rejects, and the locks then
            // fall back as checked below: entry [0][0] is Rewarded and status 3, 0, 0 reads false.
            s.Write("IAPItems.txt", "2.5.1|3.1.0\n");
            Assert.Contains("error: The format is incorrect", s.Start());
            Assert.Equal(LockTypes.Rewarded, IAPDataManager.instance.IAPData[0][0].LockType);
            Assert.False(IAPDataManager.instance.GetStatus(3, 0, 0));
        }

        [Fact]
        public void LockTypeAndStatusFollowThePurchases()
        {
            using var s = new Player();
            var iap = IAPDataManager.instance;
            // With no purchase flags, the arguments 0, 2, 7 give Rewarded and 0, 2, 8 give InApp,
            // and the flags below act on this pair.
            Assert.Equal(LockTypes.Rewarded, iap.GetLockType(0, 2, 7));
            Assert.Equal(LockTypes.InApp, iap.GetLockType(0, 2, 8));
            Assert.Equal(LockTypes.None, iap.GetLockType(0, 2, 1));
            Assert.Equal(LockTypes.Rewarded, iap.GetLockType(9, 0, 1));
            Assert.True(iap.GetStatus(7, 2, 0));
            Assert.False(iap.GetStatus(1, 2, 0));
            Assert.False(iap.GetStatus(7, 2, 9));

            // noads turns the Rewarded lock of 0, 2, 7 into None and clears its status, while the
            // InApp one at 8 stays locked.
            PlayerPrefs.SetInt("noads", 1);
            Assert.Equal(LockTypes.None, iap.GetLockType(0, 2, 7));
            Assert.Equal(LockTypes.InApp, iap.GetLockType(0, 2, 8));
            Assert.False(iap.GetStatus(7, 2, 0));
            Assert.True(iap.GetStatus(8, 2, 0));

            // full also clears the InApp locks, so every call checked here ends as None or
            // unlocked.
            PlayerPrefs.SetInt("full", 1);
            Assert.Equal(LockTypes.None, iap.GetLockType(0, 2, 8));
            Assert.Equal(LockTypes.None, iap.GetLockType(9, 0, 1));
            Assert.False(iap.GetStatus(8, 2, 0));
        }
    }
}
