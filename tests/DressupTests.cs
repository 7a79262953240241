/*
 * Drives the dress-up scenes through a Player that runs text commands such as tap, drag and wait
 * on the game, then reads back objects, sprites, the camera and the saved outfit. Open (with
 * PastTheLock), Category and Tap are the building blocks: Pick is Category then Tap, Category
 * swipes the category bar page by page before tapping, and Tap scrolls the item list with its
 * arrows until the item is in view. Assertions read layer sprites named folder/category_item and
 * the LocalSave array, where -1 marks an empty category. Tests that need a save file quit the
 * game, write the file, then call Start so the game reads it when it loads.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The dress-up scenes: 2 the bride, 3 the groom, 4 the bridesmaid.
    public class DressupTests
    {
        /// <summary>
        /// Appending an item index gives that item's object path, e.g. Items + "4" is
        /// ".../Content/Item4"; further segments such as "6/Lock" reach its children.
        /// </summary>
        const string Items = "Canvas/Items/List/Viewport/Content/Item";

        /// <summary>
        /// Indexed by scene - 2, so scene 3 gives ("Groom", "Groom", 4, "Groom.txt"): level is
        /// passed to Open and names the level select button, folder prefixes the asserted sprite
        /// names, row is the scene's row in DataManager.instance.Data, and file is the save file
        /// read back after a restart.
        /// </summary>
        static readonly (string level, string folder, int row, string file)[] Scenes =
        {
            ("Bride", "Bride", 0, "BrideDressup.txt"), ("Groom", "Groom", 4, "Groom.txt"), ("Bridesmaid", "Bridesmaid", 3, "Pers2.txt"),
        };

        // Opens the scene from the level select; the bridesmaid is played for free past her lock.
        static Player Open(int scene, Player s = null)
        {
            // A test that has already written saves and started the game passes in its own Player;
            // otherwise a new one is made. Either way the caller owns the Player and disposes it
            // with using.
            s ??= new Player();
            s.Open(Scenes[scene - 2].level);
            PastTheLock(s);
            return s;
        }

        static void PastTheLock(Player s)
        {
            // The lock is looked up each time, so a scene without a lock goes straight on; after
            // PlayForFree the wait gives the game a second of frames before the test continues.
            if (Player.Find("Canvas/SceneLock/Lock") != null)
            {
                s.PlayForFree();
                s.Run("wait 1");
            }
        }

        // Swipes the category bar to the category's page, then taps it.
        static void Category(Player s, int category)
        {
            var scroll = DressupManager.instance.Scroll;
            // Four categories sit on each page, so category / 4 is the page to reach; category 6,
            // for example, is on page 1. CurrentPage is read again on every pass, so a swipe that
            // lands short is followed by another.
            for (int page; (page = scroll.CurrentPage) != category / 4;)
            {
                bool next = page < category / 4;
                // Going forward it drags the last category of the current page (page * 4 + 3) by
                // -2.5; going back it drags the first one (page * 4) by 2.5. From page 0 toward
                // category 6 this runs "drag .../Page0/Category3 -2.5 -4.4".
                s.Run($"drag Canvas/Categories/Content/Page{page}/Category{page * 4 + (next ? 3 : 0)} {(next ? -2.5 : 2.5)} -4.4");
                // The half second lets the snap move the content and update CurrentPage before the
                // loop reads it again.
                s.Run("wait 0.5");
            }
            // The path names both the page and the category, e.g. category 6 gives
            // "Page1/Category6".
            s.Run("tap Canvas/Categories/Content/Page" + category / 4 + "/Category" + category);
            s.Run("wait 1");
        }

        // Taps an item, first scrolling the list with its arrows until the item is in view (four items are).
        static void Tap(Player s, int item)
        {
            var content = Player.Find("Canvas/Items/List/Viewport/Content").transform;
            // Items are 150 apart, with item 0 at 225 when the content is at 0, so items 0 to 3
            // lie within ±240 and are in view. For item 5 with the content at 0, y = 225 - 750 =
            // -525, so Down is tapped. One Down moves the content to 300 (see
            // TheArrowsScrollTheItemsAndStopAtTheEnds), which gives y = -225, and the loop stops.
            for (float y; Mathf.Abs(y = 225 - 150 * item + content.localPosition.y) > 240;)
            {
                // A negative y means the item is below the view, so the list is scrolled down; the
                // wait lets the scroll finish before y is recomputed.
                s.Run(y < 0 ? "tap Canvas/Items/Down" : "tap Canvas/Items/Up");
                s.Run("wait 0.5");
            }
            s.Run("tap " + Items + item);
        }

        static void Pick(Player s, int category, int item)
        {
            Category(s, category);
            Tap(s, item);
        }

        /// <summary>
        /// Gives null when Player.Find finds no object, so Assert.Null(Layer(...)) checks that a
        /// layer or overlay is absent rather than merely showing some sprite.
        /// </summary>
        static Image Layer(string name) => Player.Find("Canvas/Character/" + name)?.GetComponent<Image>();
        static string Shows(string name) => Sprite("Canvas/Character/" + name);
        static string Sprite(string path) => Player.Find(path)?.GetComponent<Image>().sprite.name;
        /// <summary>
        /// Makes a fresh copy on every read, indexed by category, with -1 for a category left
        /// empty; holding it in a local, as ShuffleKeepsTheRulesAndTheLocks does, keeps a single
        /// snapshot.
        /// </summary>
        static int[] Saved => DressupManager.instance.LocalSave.ToArray();
        static Vector3 CameraAt => Camera.main.transform.position;

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void OpensBehindTheTransitionWithTheDefaults(int scene)
        {
            using var s = new Player();
            s.Run("tap Canvas/Cover/Play");
            s.Run("wait 2");
            s.Run("tap Canvas/LS/" + Scenes[scene - 2].level);
            while (UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex != scene) s.Game.Frames(1);
            Assert.True(TranzitieScript.ClassicTranzitionIsOn);
            s.Run("wait 2");
            PastTheLock(s);
            Assert.False(TranzitieScript.ClassicTranzitionIsOn);
            var data = DressupManager.instance.DressupData;
            // A category whose Defaults entry is 1 must show folder/c_default, e.g.
            // "Bride/0_default" for the bride's category 0; any other category must show no layer
            // at all.
            for (int c = 0; c < data.Defaults.Count; c++)
                Assert.Equal(data.Defaults[c] == 1 ? Scenes[scene - 2].folder + "/" + c + "_default" : null, Shows("Layer" + c));
            Assert.False(Player.Get<Button>("Canvas/Reset").interactable);
        }

        [Fact]
        public void TheBrideWearsTheSavedMakeupAndDrawings()
        {
            using var s = new Player();
            // Quitting first lets the save files be written before the game reads them when Start
            // runs.
            s.Game.Quit();
            // The first two entries, 2 and 3, must make Makeup0 and Makeup1 show Bride/Makeup/0_2
            // and Bride/Makeup/1_3; the remaining entries are -1.
            s.Write("BrideMakeup.txt", "2,3,-1,-1,-1,-1,-1,-1\n");
            var drawing = new Texture2D(20, 10);
            // A drawing saved as Makeup4.png must show on the Makeup4 layer, recognised by the
            // 20-pixel width of the texture written here. Makeup5 has neither a value nor a
            // drawing, so it shows nothing.
            File.WriteAllBytes(Path.Combine(s.Save, "Makeup4.png"), drawing.EncodeToPNG());
            s.Start();
            Open(2, s);
            Assert.Equal("Bride/Makeup/0_2", Shows("Makeup0"));
            Assert.Equal("Bride/Makeup/1_3", Shows("Makeup1"));
            Assert.Equal(20, Layer("Makeup4").sprite.texture.width);
            Assert.Null(Layer("Makeup5"));
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void ACategoryBringsItsItemsAndItsZoom(int scene)
        {
            using var s = Open(scene);
            var folder = Scenes[scene - 2].folder;
            // Picking item 3 of category 5 first lets the test check that the glow is gone in
            // category 0 and comes back on Item3 when category 5 is shown again.
            Pick(s, 5, 3);
            Category(s, 0);
            Assert.Equal(folder + "/Buttons/0_4", Sprite(Items + "4"));
            // In category 0, item 6 carries the rewarded lock, item 7 the plain lock and item 5
            // none.
            Assert.Equal("UI/Rewarded", Sprite(Items + "6/Lock"));
            Assert.Equal("UI/Lock", Sprite(Items + "7/Lock"));
            Assert.Null(Player.Find(Items + "5/Lock"));
            Assert.Null(Player.Find("Canvas/Items/List/Viewport/Glow"));
            Assert.True(ZoomButtonsController.instance.AreZoomButtonShowing);

            s.Run("tap Canvas/Zoom/Buttons/In");
            s.Run("wait 1");
            // Zooming in on category 0 moves the camera up to y 3.4 with size 2; zooming out
            // returns it to the origin with size 5.
            Assert.Equal(new Vector3(0, 3.4f, -10), CameraAt);
            Assert.Equal(2, Camera.main.orthographicSize);
            s.Run("tap Canvas/Zoom/Buttons/Out");
            s.Run("wait 1");
            Assert.Equal(new Vector3(0, 0, -10), CameraAt);
            Assert.Equal(5, Camera.main.orthographicSize);

            Category(s, 5);
            Assert.Equal(Player.Find(Items + "3").transform.position, Player.Find("Canvas/Items/List/Viewport/Glow").transform.position);
        }

        // The bride's dress (category 1) and the bridesmaid's skirt (category 3) fade on the shoes when long.
        [Theory]
        [InlineData(2, 1, 2, 5)]
        [InlineData(4, 3, 1, 0)]
        public void TheShoesFadeALongDressOrSkirtAndZoomOnTheFeet(int scene, int category, int longItem, int shortItem)
        {
            // The long item fades the layer to alpha 0.5 on the shoes (category 6), to 0.2 while
            // zoomed in on the feet, back to 0.5 on zoom out, and to 1 on leaving the shoes; the
            // short item is never faded. The feet zoom puts the camera at y -3.4 for the bride and
            // -3.2 for the bridesmaid, and the third argument of Assert.Equal compares floats to 3
            // decimal places.
            using var s = Open(scene);
            var layer = "Layer" + category;
            Pick(s, category, longItem);
            Category(s, 6);
            Assert.Equal(0.5f, Layer(layer).color.a, 3);
            s.Run("tap Canvas/Zoom/Buttons/In");
            s.Run("wait 1");
            Assert.Equal(scene == 2 ? new Vector3(0, -3.4f, -10) : new Vector3(0, -3.2f, -10), CameraAt);
            Assert.Equal(0.2f, Layer(layer).color.a, 3);
            s.Run("tap Canvas/Zoom/Buttons/Out");
            s.Run("wait 1");
            Assert.Equal(0.5f, Layer(layer).color.a, 3);
            Category(s, 0);
            Assert.Equal(1, Layer(layer).color.a, 3);

            Pick(s, category, shortItem);
            Category(s, 6);
            Assert.Equal(1, Layer(layer).color.a, 3);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void AnItemShowsWithSoundAndParticlesAndATapClearsIt(int scene)
        {
            using var s = Open(scene);
            var folder = Scenes[scene - 2].folder;
            Pick(s, 0, 2);
            Assert.Equal(folder + "/0_2", Shows("Layer0"));
            Assert.Equal("particule", AudioManager.instance.EffectsAudioSource.clip.name);
            Assert.True(ParticleManager.instance.currentParticleSystem.isPlaying);
            Assert.Equal(new Vector3(0, 3.4f, 0), ParticleManager.instance.transform.position);
            Assert.True(Player.Get<Button>("Canvas/Reset").interactable);

            // Tapping the item already worn clears it: the layer goes back to its default sprite,
            // Saved[0] becomes -1, the glow goes and Reset is disabled again.
            s.Run("tap " + Items + "2");
            Assert.Equal(folder + "/0_default", Shows("Layer0"));
            Assert.Equal(-1, Saved[0]);
            Assert.Null(Player.Find("Canvas/Items/List/Viewport/Glow"));
            Assert.False(Player.Get<Button>("Canvas/Reset").interactable);

            // In category 4, clearing the item leaves no Layer4 object at all rather than a
            // default sprite.
            Pick(s, 4, 1);
            s.Run("tap " + Items + "1");
            Assert.Null(Layer("Layer4"));
        }

        [Fact]
        public void TheArrowsScrollTheItemsAndStopAtTheEnds()
        {
            // The first Down moves the content by 300, but the second stops at the end, at 610, a
            // step of only 310. Two Up taps without a wait move only one step, to 310, and the
            // last Up stops at the start, at 0 rather than 10.
            using var s = Open(3);
            Category(s, 2);
            var content = Player.Find("Canvas/Items/List/Viewport/Content").transform;
            Assert.False(Player.Get<Button>("Canvas/Items/Up").interactable);
            s.Run("tap Canvas/Items/Down");
            s.Run("wait 0.5");
            Assert.Equal(300, content.localPosition.y);
            Assert.True(Player.Get<Button>("Canvas/Items/Up").interactable);
            Assert.True(Player.Get<Button>("Canvas/Items/Down").interactable);
            s.Run("tap Canvas/Items/Down");
            s.Run("wait 0.5");
            Assert.Equal(610, content.localPosition.y);
            Assert.False(Player.Get<Button>("Canvas/Items/Down").interactable);
            s.Run("tap Canvas/Items/Up");
            s.Run("tap Canvas/Items/Up");
            s.Run("wait 0.5");
            Assert.Equal(310, content.localPosition.y);
            s.Run("tap Canvas/Items/Up");
            s.Run("wait 0.5");
            Assert.Equal(0, content.localPosition.y);
            Assert.False(Player.Get<Button>("Canvas/Items/Up").interactable);
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void ShuffleResetAndDoneKeepTheOutfit(int scene)
        {
            var (level, folder, row, file) = Scenes[scene - 2];
            using var s = Open(scene);
            s.Run("tap Canvas/Shuffle");
            // Shuffle and Reset both run under the black fade, which is off again after 2.5
            // seconds.
            Assert.True(TranzitieScript.BlackFadeTranzitionIsOn);
            s.Run("wait 2.5");
            Assert.False(TranzitieScript.BlackFadeTranzitionIsOn);
            // Every category the shuffle filled must show the sprite of its saved item; empty
            // categories are not checked here.
            for (int c = 0; c < Saved.Length; c++)
                if (Saved[c] != -1) Assert.Equal(folder + "/" + c + "_" + Saved[c], Shows("Layer" + c));

            s.Run("tap Canvas/Reset");
            Assert.True(TranzitieScript.BlackFadeTranzitionIsOn);
            s.Run("wait 2.5");
            Assert.All(Saved, v => Assert.Equal(-1, v));
            Assert.Equal(folder + "/0_default", Shows("Layer0"));

            Pick(s, 0, 4);
            // Run returns the game's output text, so joining the output of the tap and of the wait
            // catches the move to scene 0 whichever of the two reports it.
            Assert.Contains("now in scene 0", s.Run("tap Canvas/Done") + s.Run("wait 3"));
            // The pick is stored in the scene's row of DataManager data, with category 0 holding
            // item 4.
            Assert.Equal(4, DataManager.instance.Data[row][0]);
            Open(scene, s);
            Assert.Equal(folder + "/0_4", Shows("Layer0"));
            // After a restart, the save file must begin with the picked item 4 followed by an
            // empty category 1, and reopening the scene shows the item read from that file.
            s.Restart();
            Assert.StartsWith("4,-1,", s.File(file));
            Open(scene, s);
            Assert.Equal(folder + "/0_4", Shows("Layer0"));
        }

        // Where the outfit is read: a category's block starts at the sum of the counts before it.
        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void EachCategoryLoadsAndPicksFromItsOwnBlock(int scene)
        {
            var (_, folder, _, file) = Scenes[scene - 2];
            using var s = new Player();
            s.Game.Quit();
            // The bride has 12 categories and the groom 8, and each category c is saved with item
            // c % 6, so the bride's file is "0,1,2,3,4,5,0,1,2,3,4,5".
            int count = scene == 2 ? 12 : 8;
            s.Write(file, string.Join(",", Enumerable.Range(0, count).Select(c => c % 6)) + "\n");
            s.Start();
            Open(scene, s);
            for (int c = 0; c < count; c++) Assert.Equal(folder + "/" + c + "_" + c % 6, Shows("Layer" + c));

            // The last category already wears item (count - 1) % 6, so picking it again clears it,
            // leaving no layer: category 11 item 5 for the bride, category 7 item 1 for the groom.
            Pick(s, count - 1, (count - 1) % 6);
            Assert.Null(Layer("Layer" + (count - 1)));
            // Category 6 starts on item 0, so picking item 2 replaces it, and a second tap falls
            // back to category 6's default sprite.
            Pick(s, 6, 2);
            Assert.Equal(folder + "/6_2", Shows("Layer6"));
            s.Run("tap " + Items + "2");
            Assert.Equal(folder + "/6_default", Shows("Layer6"));
        }

        [Fact]
        public void TheDressAndTheTopAndSkirtClearEachOther()
        {
            using var s = Open(2);
            // The top and skirt (categories 2 and 3) can be worn together. The dress (category 1)
            // clears both, so Saved[1..3] becomes 0, -1, -1, and a top or skirt picked later
            // clears the dress.
            Pick(s, 2, 1);
            Pick(s, 3, 1);
            Assert.Equal(new[] { 1, 1 }, Saved.Skip(2).Take(2));
            Pick(s, 1, 0);
            Assert.Equal(new[] { 0, -1, -1 }, Saved.Skip(1).Take(3));
            Assert.Null(Layer("Layer2"));
            Assert.Null(Layer("Layer3"));
            Pick(s, 3, 2);
            Assert.Equal(-1, Saved[1]);
            Assert.Null(Layer("Layer1"));
            Pick(s, 1, 0);
            Pick(s, 2, 2);
            Assert.Equal(-1, Saved[1]);
            Assert.Null(Layer("Layer1"));
        }

        [Fact]
        public void TheGroomsOutfitClearsTrousersAndHisOverlaysFollowTheirItems()
        {
            using var s = Open(3);
            // Category 7 clears categories 2 and 3, and a later pick in category 3 clears category
            // 7 again.
            Pick(s, 2, 1);
            Pick(s, 3, 1);
            Pick(s, 7, 0);
            Assert.Equal(new[] { -1, -1 }, Saved.Skip(2).Take(2));
            Assert.Null(Layer("Layer2"));
            Pick(s, 3, 4);
            Assert.Equal(-1, Saved[7]);
            Assert.Null(Layer("Layer7"));

            // Item 2 of category 1 shows an overlay and item 3 does not. Item 4, tapped twice, is
            // picked and then cleared, so again no overlay shows. In category 4 the overlay
            // follows item 5 and goes when that item is cleared.
            Pick(s, 1, 2);
            Assert.Equal("Groom/Overlays/1_2", Shows("Overlay1"));
            Tap(s, 3);
            Assert.Null(Layer("Overlay1"));
            Tap(s, 4);
            Tap(s, 4);
            Assert.Null(Layer("Overlay1"));
            Pick(s, 4, 5);
            Assert.Equal("Groom/Overlays/4_5", Shows("Overlay4"));
            Tap(s, 5);
            Assert.Null(Layer("Overlay4"));
        }

        [Theory]
        [InlineData(2)]
        [InlineData(3)]
        public void ShuffleKeepsTheRulesAndTheLocks(int scene)
        {
            using var s = Open(scene);
            // Seeds UnityEngine.Random, so the six shuffles give the same outfits on every run.
            Random.InitState(7);
            for (int round = 0; round < 6; round++)
            {
                s.Run("tap Canvas/Shuffle");
                s.Run("wait 2.5");
                var saved = Saved;
                Assert.All(saved, v => Assert.InRange(v, -1, 5));
                if (scene == 3)
                {
                    // With the outfit category set (7 for the groom, 1 for the bride), categories
                    // 2 and 3 must both be empty; without it, at least one of them must be worn.
                    Assert.True(saved[7] == -1 ^ (saved[2] == -1 && saved[3] == -1));
                    Assert.Equal(saved[4] < 6 ? "Groom/Overlays/4_" + saved[4] : null, Shows("Overlay4"));
                    // In C#, -1 % 2 is -1, so an empty category 1 expects no overlay, as do odd
                    // items; an even item n expects Groom/Overlays/1_n.
                    Assert.Equal(saved[1] % 2 == 0 ? "Groom/Overlays/1_" + saved[1] : null, Shows("Overlay1"));
                }
                else Assert.True(saved[1] == -1 ^ (saved[2] == -1 && saved[3] == -1));
            }
        }

        [Fact]
        public void TheZoomFollowsTheCategoryAndIgnoresTapsWhileItMoves()
        {
            using var s = Open(4);
            Category(s, 1);
            s.Run("wait 0.5");
            // The bridesmaid's category 1 has no zoom, so the buttons are hidden and the toggle is
            // disabled.
            Assert.False(ZoomButtonsController.instance.AreZoomButtonShowing);
            Assert.False(Player.Get<Button>("Canvas/Zoom/Toggle").interactable);

            Category(s, 5);
            Assert.True(Player.Get<Button>("Canvas/Zoom/Toggle").interactable);
            s.Run("tap Canvas/Zoom/Buttons/In");
            Assert.Equal(CameraController.AnimationStates.ZoomedInPosetaBrideMaid, CameraController.instance.AnimationState);
            Assert.True(CameraController.instance.isAnimating);
            // This Out tap comes while the camera is still moving and is ignored, so after the
            // wait the camera is zoomed in at (1, -0.6, -10), with Done hidden, In disabled and
            // Out enabled.
            s.Run("tap Canvas/Zoom/Buttons/Out");
            s.Run("wait 1");
            Assert.Equal(new Vector3(1, -0.6f, -10), CameraAt);
            Assert.Equal(0, Player.Get<Image>("Canvas/Done").color.a, 3);
            Assert.False(Player.Get<Button>("Canvas/Zoom/Buttons/In").interactable);
            Assert.True(Player.Get<Button>("Canvas/Zoom/Buttons/Out").interactable);

            // Switching to category 0 zooms out on its own, putting the camera back at the origin
            // and Done back at full alpha.
            Category(s, 0);
            Assert.Equal(CameraController.AnimationStates.ZoomedOut, CameraController.instance.AnimationState);
            Assert.Equal(new Vector3(0, 0, -10), CameraAt);
            Assert.Equal(1, Player.Get<Image>("Canvas/Done").color.a, 3);

            // Two toggle taps 0.4 s apart end with the buttons hidden at x -520; a third tap,
            // followed by a full second, brings them out to x -290.
            s.Run("tap Canvas/Zoom/Toggle");
            s.Run("wait 0.4");
            s.Run("tap Canvas/Zoom/Toggle");
            s.Run("wait 0.6");
            Assert.False(ZoomButtonsController.instance.AreZoomButtonShowing);
            Assert.Equal(-520, Player.Find("Canvas/Zoom/Buttons").transform.localPosition.x);
            s.Run("tap Canvas/Zoom/Toggle");
            s.Run("wait 1");
            Assert.Equal(-290, Player.Find("Canvas/Zoom/Buttons").transform.localPosition.x);
        }
    }
}
