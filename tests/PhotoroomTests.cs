/*
 * Drives the photo room and the photo album the way a player would, then checks what they show,
 * keep and delete. Each test gets a new save folder through Player. A test that needs earlier
 * progress quits first, writes the save files and drawing PNGs, and starts again so the game reads
 * them. Tests move through scenes with tap, wait, drag and key commands, then read sprite names,
 * positions, DataManager's lists and files on disk. Photos are tiny one-colour PNGs, so Shade
 * tells which photo a page, album entry or gallery file holds.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Xunit;

namespace Tests
{
    // The photo room (build index 7) and the photo album (build index 8). What the other scenes save is
    // written here as those scenes write it: DataManager's text files and the drawings as PNG files.
    public class PhotoroomTests
    {
        const string Room = "Canvas/Characters/", List = "Canvas/CharBtnsHolder/CharBtns", Page = "Canvas/Scroll/Content/";

        // A small PNG whose red channel is the shade, so that a photo can be told from another.
        static string Png(Player s, string name, byte shade)
        {
            // Png paints all sixteen pixels of the 4 by 4 texture one colour, so any pixel gives
            // the shade back. It returns the file's full path for later existence checks.
            var texture = new Texture2D(4, 4);
            texture.SetPixels32(Enumerable.Repeat(new Color32(shade, 0, 0, 255), 16).ToArray());
            var path = Path.Combine(s.Save, name + ".png");
            File.WriteAllBytes(path, texture.EncodeToPNG());
            return path;
        }

        /// <summary>
        /// Reading only pixel 0,0 is enough because Png fills every pixel alike. The Color32 cast
        /// turns the float channel back into a 0 to 255 byte to compare with the shade.
        /// </summary>
        static byte Shade(Texture2D texture) => ((Color32)texture.GetPixel(0, 0)).r;
        static byte Shade(string path) => Shade(Read(path));

        static Texture2D Read(string path)
        {
            // The 2 by 2 size is only a start, because LoadImage resizes the texture to the PNG's
            // own size. That is why Read(kept).width can report the photo's 720.
            var texture = new Texture2D(2, 2);
            texture.LoadImage(File.ReadAllBytes(path));
            return texture;
        }

        static string Sprite(string path) => Player.Get<Image>(path).sprite.name;
        static float ListX => ((RectTransform)Player.Find(List).transform).anchoredPosition.x;
        static Button Reset => Player.Get<Button>("Canvas/Reset");

        // Photos written by the photo room, oldest first, as DataManager keeps them.
        static List<string> Album(Player s, params byte[] shades)
        {
            // Shade i becomes Photo{i}.png. ToList hands back a separate list, so after deletions
            // tests can compare DataManager's list with the original paths.
            DataManager.instance.AlbumPaths = shades.Select((shade, i) => Png(s, "Photo" + i, shade)).ToList();
            return DataManager.instance.AlbumPaths.ToList();
        }

        /// <summary>
        /// Names come in sibling order, and the album lays pages out newest first, so three photos
        /// read Photo2, Photo1, Photo0.
        /// </summary>
        static List<string> Pages => Player.Find("Canvas/Scroll/Content").transform.Cast<Transform>().Select(t => t.name).ToList();

        [Fact]
        public void PhotoroomShowsWhatEverySceneSaved()
        {
            using var s = new Player();
            // Quitting writes the game's own save files, so the writes come after Quit. Start then
            // makes the new game load these lines instead.
            s.Game.Quit();
            // Each slot holds a sprite number, or -1 for nothing chosen. Here slot 0 is 3 and slot
            // 2 is 2, which the bride shows as Bride/0_3 and Bride/2_2.
            s.Write("BrideDressup.txt", "3,-1,2,-1,-1,-1,-1,-1,-1,-1,-1,-1\n");
            s.Write("BrideMakeup.txt", "2,4,-1,-1,-1,-1,-1,-1\n");
            s.Write("Groom.txt", "-1,0,-1,-1,1,-1,-1,-1\n");
            s.Write("Pers2.txt", "-1,-1,5,-1,-1,-1,-1,-1\n");
            // Ring.txt keeps colour, shape and big stone on its first three lines, then one line
            // per small stone as x,y,sprite,scale,rotation. Colour 2 and shape 1 give the front
            // sprite Ring/Front/1_2 checked below.
            s.Write("Ring.txt", "2\n1\n3\n10,20,2,1.5,45\n-30,5,4,1,0\n");
            // Drawings are found by file name: Makeup3 becomes the Makeup3 image and NailsLeft0
            // the hand's Nail0. Shades 200 and 100 tell them apart.
            Png(s, "Makeup3", 200);
            Png(s, "NailsLeft0", 100);
            s.Start();
            s.Open("Photoroom");

            string bride = Room + "Mireasa/";
            // Slots 0 to 2 each get an image here, and slot 1's -1 shows its default sprite. No
            // Dressup3 object is found.
            Assert.Equal(new[] { "Bride/0_3", "Bride/1_default", "Bride/2_2" }, new[] { 0, 1, 2 }.Select(i => Sprite(bride + "Dressup" + i)));
            Assert.Null(Player.Find(bride + "Dressup3"));
            Assert.Equal("Bride/Makeup/0_2", Sprite(bride + "Makeup0"));
            Assert.Equal("Bride/Makeup/1_4", Sprite(bride + "Makeup1"));
            Assert.Equal("Bride/Makeup/2_default", Sprite(bride + "Makeup2"));
            Assert.Equal(200, Shade(Player.Get<Image>(bride + "Makeup3").sprite.texture));
            Assert.Null(Player.Find(bride + "Makeup6"));
            Assert.Equal(100, Shade(Player.Get<Image>(bride + "Hand/Nail0").sprite.texture));
            Assert.Null(Player.Find(bride + "Hand/Nail1"));

            Assert.Equal("Ring/Front/1_2", Sprite(bride + "Ring"));
            Assert.Equal("Ring/BigStones/3", Sprite(bride + "Ring/BigStone"));
            var stones = Player.Find(bride + "Ring/SmallStones").transform.Cast<Transform>().ToList();
            Assert.Equal(new[] { "Ring/SmallStones/2", "Ring/SmallStones/4" }, stones.Select(t => t.GetComponent<Image>().sprite.name));
            Assert.Equal(new Vector3(10, 20, 0), stones[0].localPosition);
            Assert.Equal(1.5f, stones[0].localScale.x);
            Assert.Equal(45, stones[0].rotation.eulerAngles.z, 3);
            Assert.All(stones, t => Assert.False(t.GetComponent<SmallStoneScript>().enabled));

            // Groom slot 1 = 0 brings both Groom1 and GroomOverlay8, and slot 4 = 1 brings Groom4
            // with GroomOverlay9. A chosen groom slot can add a second image from Groom/Overlays.
            Assert.Equal("Groom/1_0", Sprite(Room + "Mire/Groom1"));
            Assert.Equal("Groom/Overlays/1_0", Sprite(Room + "Mire/GroomOverlay8"));
            Assert.Equal("Groom/4_1", Sprite(Room + "Mire/Groom4"));
            Assert.Equal("Groom/Overlays/4_1", Sprite(Room + "Mire/GroomOverlay9"));
            Assert.Equal("Bridesmaid/2_5", Sprite(Room + "Pers2/Pers22"));
            Assert.Equal("Bridesmaid/0_default", Sprite(Room + "Pers2/Pers20"));
        }

        [Fact]
        public void CharacterButtonOpensTheListAndTheLastShownCharacterStays()
        {
            using var s = new Player();
            s.Open("Photoroom");
            // The list starts closed at x -180. CharBtn slides it open to 183 within 0.6 seconds,
            // and the tap at the end slides it back.
            Assert.Equal(-180, ListX);
            s.Run("tap Canvas/CharBtn");
            s.Run("wait 0.6");
            Assert.Equal(183, ListX);

            s.Run("tap " + List + "/MireBtn");
            // After these two taps, Find returns null for the groom and the bridesmaid, and
            // MireBtn has no material. A material marks a shown character's button.
            s.Run("tap " + List + "/Pers2Btn");
            Assert.Null(Player.Find(Room + "Mire"));
            Assert.Null(Player.Find(Room + "Pers2"));
            Assert.Null(Player.Get<Image>(List + "/MireBtn").material);
            // With only the bride left, tapping her button leaves her shown and her button keeps
            // its material. The groom's button then brings him back.
            s.Run("tap " + List + "/MireasaBtn");
            Assert.NotNull(Player.Find(Room + "Mireasa"));
            Assert.NotNull(Player.Get<Image>(List + "/MireasaBtn").material);
            s.Run("tap " + List + "/MireBtn");
            Assert.NotNull(Player.Find(Room + "Mire"));
            Assert.NotNull(Player.Get<Image>(List + "/MireBtn").material);

            s.Run("tap Canvas/CharBtn");
            s.Run("wait 0.6");
            Assert.Equal(-180, ListX);
        }

        [Fact]
        public void TappingTheRingZoomsInWhileTheRestFadesAndDoneZoomsOutBeforeLeaving()
        {
            using var s = new Player();
            s.Open("Photoroom");
            s.Run("tap Canvas/CharBtn");
            s.Run("wait 0.6");
            var camera = Camera.main;
            var ring = Player.Find(Room + "Mireasa/Ring").transform.position;
            var groom = Player.Get<Image>(Room + "Mire");

            s.Run("tap " + Room + "Mireasa/Ring");
            s.Run("wait 0.4");
            // At 0.4 seconds the zoom is under way: the size has left 5 but not reached 1. The
            // groom is partly faded and already ignores raycasts.
            Assert.InRange(camera.orthographicSize, 1, 4.9f);
            Assert.InRange(groom.color.a, 0.01f, 0.99f);
            Assert.False(groom.raycastTarget);
            s.Run("wait 0.6");
            // After a second in all, the orthographic size is 0.6 and the camera sits 0.12 right
            // of the ring at z -10. The list opened above is closed again.
            Assert.Equal(0.6f, camera.orthographicSize, 3);
            Assert.Equal(new Vector3(ring.x + 0.12f, ring.y, -10), camera.transform.position);
            Assert.Equal(0, groom.color.a);
            Assert.Equal(-180, ListX);

            // While zoomed, Done stays in scene 7 and over a second restores size 5 at the origin,
            // with an opaque, clickable groom. Only the second Done leaves for the menu.
            s.Run("tap Canvas/Done");
            Assert.Equal("scene 7 Photoroom", s.Run("scene"));
            s.Run("wait 1");
            Assert.Equal(5, camera.orthographicSize, 3);
            Assert.Equal(new Vector3(0, 0, -10), camera.transform.position);
            Assert.Equal(1, groom.color.a);
            Assert.True(groom.raycastTarget);
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            Assert.Equal("scene 0 Menu", s.Run("scene"));
        }

        [Fact]
        public void ResetClearsEverySaveAndDrawingAndOpensTheMakeupScene()
        {
            using var s = new Player();
            s.Game.Quit();
            s.Write("BrideDressup.txt", "3,-1,2,-1,-1,-1,-1,-1,-1,-1,-1,-1\n");
            s.Write("BrideMakeup.txt", "-1,4,-1,-1,-1,-1,-1,-1\n");
            s.Write("Groom.txt", "1,-1,-1,-1,-1,-1,-1,-1\n");
            s.Write("Pers2.txt", "-1,2,-1,-1,-1,-1,-1,-1\n");
            s.Write("Ring.txt", "2\n1\n3\n10,20,2,1.5,45\n");
            var drawings = new[] { "Makeup3", "NailsLeft0", "NailsRight2" }.Select(n => Png(s, n, 50)).ToList();
            s.Start();
            PlayerPrefs.SetInt("TutorialNails", 1);
            PlayerPrefs.SetInt("TutorialRing", 1);
            s.Open("Photoroom");
            Assert.True(Reset.interactable);

            s.Run("tap Canvas/Reset");
            s.Run("wait 3");
            Assert.Equal("scene 1 Makeup", s.Run("scene"));
            // Every value in these four character rows goes back to -1, the empty-slot mark.
            foreach (var row in new[] { CharIndex.Bride, CharIndex.Mireasa, CharIndex.Miri, CharIndex.Pers2 })
                Assert.All(DataManager.instance.Data[(int)row], v => Assert.Equal(-1, v));
            var ring = DataManager.instance.Ring;
            Assert.Equal(new[] { 0, 0, 0, 0 }, new[] { ring.ColorIndex, ring.ShapeIndex, ring.BigStoneIndex, ring.SmallStonesPositions.Count });
            Assert.All(drawings, d => Assert.False(File.Exists(d)));
            Assert.Equal(0, PlayerPrefs.GetInt("TutorialNails"));
            Assert.Equal(0, PlayerPrefs.GetInt("TutorialRing"));

            // A stone placed after the Reset is saved alone, with its own parameters.
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            // The ring scene is locked on this save, so it is opened through PlayForFree. The
            // Reset set TutorialRing back to 0, so SmallStones waits out the tutorial again.
            s.Open("Ring");
            s.PlayForFree();
            RingTests.SmallStones(s);
            RingTests.Drop(s, 2, 64, -32);
            s.Run("tap Canvas/Done");
            s.Run("wait 3");

            // Restart writes the save files and reads them back. The dressup row is saved as
            // twelve -1 values, and the ring holds only the new stone: sprite 2 in z, scale 1,
            // rotation 0.
            s.Restart();
            Assert.Equal("-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1", s.File("BrideDressup.txt").Trim());
            Assert.Equal(2, DataManager.instance.Ring.SmallStonesPositions.Single().z);
            Assert.Equal(new Vector2(1, 0), DataManager.instance.Ring.SmallStonesParameters.Single());
        }

        // VerifyForReset also counts the nail product slots 0 and 1 (colour and style), which a new save
        // writes as 0 and which no scene sets back to -1: so Reset stays enabled on a new save.
        [Fact]
        public void ResetIsDisabledOnlyWhenTheNailProductSlotsAreEmptyToo()
        {
            using var s = new Player();
            s.Open("Photoroom");
            Assert.Equal("0,0,-1,0,0,-1", s.File("Nails.txt").Trim());
            Assert.True(Reset.interactable);

            // Slots 0 and 1 are emptied while the rest stay 0. The restart saves and rereads the
            // row, and then Reset is off.
            DataManager.instance.Data[(int)CharIndex.Nails] = new[] { -1, -1, 0, 0, 0, 0 };
            s.Restart();
            s.Open("Photoroom");
            Assert.False(Reset.interactable);

            // A nail drawing on disk counts as something to reset even while slots 0 and 1 are -1.
            // The photo room checks again when it is reopened.
            Png(s, "NailsRight1", 50);
            s.Run("tap Canvas/Done");
            s.Run("wait 3");
            s.Open("Photoroom");
            Assert.True(Reset.interactable);
        }

        [Fact]
        public void SnapShotShowsThePhotoAndKeepingItAddsItToTheAlbum()
        {
            using var s = new Player();
            s.Open("Photoroom");
            s.Run("tap Canvas/SnapShot");
            var photo = Player.Get<Image>("Canvas/ScreenShotFrame/Holder/Photo").sprite.texture;
            Assert.Equal((720, 1280), (photo.width, photo.height));

            s.Run("tap Canvas/ScreenShotFrame/Holder/Keep");
            Assert.Null(Player.Find("Canvas/ScreenShotFrame/Holder"));
            // Keep writes the shot into the save folder as Photo0.png, at the photo's full 720
            // width.
            var kept = Path.Combine(s.Save, "Photo0.png");
            Assert.Equal(new[] { kept }, DataManager.instance.AlbumPaths);
            Assert.Equal(720, Read(kept).width);

            s.Run("tap Canvas/SnapShot");
            Assert.NotNull(Player.Find("Canvas/ScreenShotFrame/Holder"));
            s.Run("key Escape");
            Assert.Null(Player.Find("Canvas/ScreenShotFrame/Holder"));
            Assert.Null(Player.Find("Canvas/LeavePanel/BG"));
            s.Run("tap Canvas/SnapShot");
            s.Run("tap Canvas/ScreenShotFrame/Holder/Close");
            Assert.Equal(new[] { kept }, DataManager.instance.AlbumPaths);
            Assert.False(File.Exists(Path.Combine(s.Save, "Photo1.png")));
        }

        [Fact]
        public void AlbumShowsNewestFirstAndDeletesAPhotoOnlyOnYes()
        {
            using var s = new Player();
            var paths = Album(s, 10, 20, 30);
            s.Open("Album");
            Assert.Equal(new[] { "Photo2", "Photo1", "Photo0" }, Pages);
            Assert.Equal(30, Shade(Player.Get<Image>(Page + "Photo2/Foto").sprite.texture));

            s.Run("tap " + Page + "Photo2/Delete");
            Assert.NotNull(Player.Find("Canvas/DeletePhotoPanel/Panel"));
            s.Run("tap Canvas/DeletePhotoPanel/Panel/No");
            Assert.Null(Player.Find("Canvas/DeletePhotoPanel/Panel"));
            s.Run("tap " + Page + "Photo2/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Close");
            Assert.Equal(3, Pages.Count);
            Assert.True(File.Exists(paths[2]));

            s.Run("tap " + Page + "Photo2/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Yes");
            Assert.Equal(new[] { "Photo1", "Photo0" }, Pages);
            Assert.False(File.Exists(paths[2]));
            Assert.Equal(new[] { paths[0], paths[1] }, DataManager.instance.AlbumPaths);
            // Index is the page's place from the left, newest first. So the remaining Photo1 gets
            // 0 and Photo0 gets 1, the reverse of their AlbumPaths order.
            Assert.Equal(new[] { 0, 1 }, new[] { "Photo1", "Photo0" }.Select(p => Player.Get<AlbumFotoScript>(Page + p).Index));

            s.Run("tap " + Page + "Photo1/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Yes");
            s.Run("tap " + Page + "Photo0/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Yes");
            Assert.Empty(DataManager.instance.AlbumPaths);
            s.Run("wait 3");
            Assert.Equal("scene 0 Menu", s.Run("scene"));
        }

        [Fact]
        public void SaveToGalleryAsksPermissionWritesTheShownPhotoAndWaitsForTheScroll()
        {
            using var s = new Player();
            Album(s, 10, 20);
            s.Open("Album");
            var save = Player.Get<Button>("Canvas/SaveToGallery");
            string gallery = Path.Combine(s.Save, "Gallery");

            s.Run("tap Canvas/SaveToGallery");
            var answer = s.Run("wait 1");
            Assert.Contains("permission asked: WRITE_EXTERNAL_STORAGE", answer);
            // The page shown on opening is the newest photo, shade 20, saved as
            // Gallery/Photo0.png.
            Assert.Equal(20, Shade(Path.Combine(gallery, "Photo0.png")));
            Assert.Equal("The photo is in your gallery.", Player.Get<Text>("Canvas/AndroidDialog/BG/Dialog/Message").text);
            s.Run("tap Canvas/AndroidDialog/BG/Dialog/Close");
            Assert.Null(Player.Find("Canvas/AndroidDialog/BG"));

            s.Run("drag Canvas/Scroll -2.5 0");
            Assert.False(save.interactable);
            s.Run("wait 1");
            Assert.True(save.interactable);
            s.Run("tap Canvas/SaveToGallery");
            // Once given, the permission is not asked again. The second gallery file is Photo1.png
            // and holds the older photo's shade 10.
            Assert.DoesNotContain("permission asked", s.Run("wait 1"));
            Assert.Equal(10, Shade(Path.Combine(gallery, "Photo1.png")));
        }

        [Fact]
        public void AlbumFileIsWrittenOnQuitAndRemovedWhenTheAlbumIsEmpty()
        {
            using var s = new Player();
            // AlbumPaths is set in memory only. Restart's quit writes ScreenShoot.txt with the
            // path, and the new game reads it back.
            var paths = Album(s, 10);
            s.Restart();
            Assert.Equal(paths[0], s.File("ScreenShoot.txt").Trim());
            Assert.Equal(paths, DataManager.instance.AlbumPaths);

            s.Open("Album");
            s.Run("tap " + Page + "Photo0/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Yes");
            s.Run("wait 3");
            s.Restart();
            Assert.False(File.Exists(Path.Combine(s.Save, "ScreenShoot.txt")));
            Assert.Empty(DataManager.instance.AlbumPaths);
        }

        [Fact]
        public void DeletingTheShownPageKeepsThePageIndexInTheAlbum()
        {
            using var s = new Player();
            Album(s, 10, 20, 30);
            s.Open("Album");
            var snap = Player.Get<HorizontalScrollSnap>("Canvas/Scroll");
            s.Run("drag Canvas/Scroll -2.5 0");
            s.Run("wait 1");
            s.Run("drag Canvas/Scroll -2.5 0");
            s.Run("wait 1");
            Assert.Equal(2, snap.CurrentPage);

            // The shown last page goes first, then, once the snap settles, the middle one. Only
            // Photo2 is left, and saving writes its shade 30, so the shown page stays inside the
            // album.
            s.Run("tap " + Page + "Photo0/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Yes");

            s.Run("wait 1");
            s.Run("tap " + Page + "Photo1/Delete");
            s.Run("tap Canvas/DeletePhotoPanel/Panel/Yes");
            Assert.Equal(new[] { "Photo2" }, Pages);
            s.Run("tap Canvas/SaveToGallery");
            s.Run("wait 1");
            Assert.Equal(30, Shade(Path.Combine(s.Save, "Gallery", "Photo0.png")));
        }
    }
}
