/*
 * Plays the makeup scene through the test Player with taps, drags and waits on object paths. It
 * then checks the bride's layers, the items panel, MakeupManager's paint textures and the save
 * files. Open enters the scene directly, and Category taps a category and waits for its items.
 * Sprite, Layer, ResetOn, Alpha and Fed read state back. Face layers 0 to 2 and hair layers 0, 4,
 * 5 and 9 show chosen items. Face layers 3 to 7 show DrawTextures entries, and Done writes these
 * as Makeup3.png to Makeup7.png.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The makeup and hair scene (build index 1): items, the bride's hair, painting, shuffle, reset and done.
    public class MakeupTests
    {
        /// <summary>
        /// Items plus an index names an item button. Glow is the marker that sits on the currently
        /// saved item.
        /// </summary>
        const string Items = "Canvas/Items/Content/Item", Glow = "Canvas/Items/Content/Glow";

        static Player Open()
        {
            var s = new Player();
            s.Open("Makeup");
            return s;
        }

        static void Category(Player s, string name)
        {
            s.Run("tap Canvas/Categories/" + name);
            // The wait lets the items panel come up; the category test sees its y move from -800
            // to -540.
            s.Run("wait 1.2");
        }

        static Image Layer(string name) => Player.Get<Image>("Canvas/Bride/" + name);
        /// <summary>
        /// An absent layer object reads as null instead of a sprite name, which is how hidden
        /// layers are asserted.
        /// </summary>
        static string Sprite(string name) => Player.Find("Canvas/Bride/" + name) == null ? null : Layer(name).sprite.name;
        static bool ResetOn => Player.Get<Button>("Canvas/Reset").interactable;
        /// <summary>
        /// Reads the alpha of one pixel in a draw layer's texture: 1 where paint landed, 0 where it
        /// did not.
        /// </summary>
        static float Alpha(int layer, int x, int y) => MakeupManager.instance.DrawTextures[layer].GetPixel(x, y).a;

        /// <summary>
        /// The feedback a change gives: particles playing at the given world point and the
        /// "particule" clip on the effects source. The point differs by category: (0,2) for Makeup1
        /// and Makeup3, (0,3) for Hair4.
        /// </summary>
        static void Fed(Vector2 at)
        {
            Assert.True(ParticleManager.instance.currentParticleSystem.isPlaying);
            Assert.Equal(at, (Vector2)ParticleManager.instance.transform.position);
            Assert.Equal("particule", AudioManager.instance.EffectsAudioSource.clip.name);
        }

        [Fact]
        public void OpensBehindTheLoadingTransitionWithTheDefaultLook()
        {
            using var s = new Player();
            // From a fresh start the way in is cover Play, a 2 s fade, then the Makeup tile on the
            // level select.
            s.Run("tap Canvas/Cover/Play");
            s.Run("wait 2");
            s.Run("tap Canvas/LS/Makeup");
            s.Run("wait 1.8");
            // After 1.8 s the scene is loaded while the classic transition is still on; it is off
            // one second later.
            Assert.Equal("scene 1 Makeup", s.Run("scene"));
            Assert.True(TranzitieScript.ClassicTranzitionIsOn);
            s.Run("wait 1");
            Assert.False(TranzitieScript.ClassicTranzitionIsOn);
            // Face layers 0 to 2 start on their defaults and layers 3 to 7 are absent. Of the hair
            // layers, only layer 0 has a default.
            Assert.Equal(new[] { "Makeup/0_default", "Makeup/1_default", "Makeup/2_default", null, null, null, null, null },
                Enumerable.Range(0, 8).Select(i => Sprite("Face" + i)));
            Assert.Equal(new[] { "Makeup/Hair/0_default", null, null, null }, new[] { 0, 4, 5, 9 }.Select(i => Sprite("Hair" + i)));
            Assert.False(ResetOn);
        }

        [Fact]
        public void CategoryBringsItsItemsWithLocksAndTheGlowOnTheSavedItem()
        {
            using var s = Open();
            Assert.Equal(-800, Player.Find("Canvas/Items").transform.localPosition.y);
            Category(s, "Makeup1");
            Assert.Equal(-540, Player.Find("Canvas/Items").transform.localPosition.y);
            Assert.Equal("Makeup/Buttons/1_0", Player.Get<Image>(Items + "0").sprite.name);
            Assert.Null(Player.Find(Items + "0/Lock"));
            // Item 6 carries the UI/Rewarded lock sprite and item 7 the UI/Lock one, while item 0
            // has no lock at all.
            Assert.Equal("UI/Rewarded", Player.Get<Image>(Items + "6/Lock").sprite.name);
            Assert.Equal("UI/Lock", Player.Get<Image>(Items + "7/Lock").sprite.name);
            Assert.Null(Player.Find(Glow));
            // Tapping an item moves the glow onto that item.
            s.Run("tap " + Items + "2");
            Assert.Equal(Player.Find(Items + "2").transform.position, Player.Find(Glow).transform.position);

            // The glow belongs to a category: Hair5 has no saved item, so none shows, and going
            // back to Makeup1 puts it on item 2 again.
            Category(s, "Hair5");
            Assert.Equal("Bride/Buttons/5_7", Player.Get<Image>(Items + "7").sprite.name);
            Assert.Null(Player.Find(Glow));
            Category(s, "Makeup1");
            Assert.Equal(Player.Find(Items + "2").transform.position, Player.Find(Glow).transform.position);

            // A locked item opens the shop panel, and the face keeps the previous choice,
            // Makeup/1_2.
            s.Run("tap " + Items + "7");
            Assert.NotNull(Player.Find("Canvas/UnlockPanels/BG/Shop"));
            Assert.Equal("Makeup/1_2", Sprite("Face1"));
        }

        [Fact]
        public void TappedItemShowsOnTheFaceAndASecondTapGoesBackToTheDefault()
        {
            using var s = Open();
            Category(s, "Makeup1");
            s.Run("tap " + Items + "2");
            Assert.Equal("Makeup/1_2", Sprite("Face1"));
            Fed(new Vector2(0, 2));
            Assert.True(ResetOn);
            // A second tap on the selected item returns the layer to its default. With nothing
            // else chosen, this turns Reset off.
            s.Run("tap " + Items + "2");
            Assert.Equal("Makeup/1_default", Sprite("Face1"));
            Assert.False(ResetOn);
        }

        [Fact]
        public void HairItemsShowHideAndGoIntoTheBridesSave()
        {
            using var s = Open();
            Category(s, "Hair4");
            s.Run("tap " + Items + "1");
            Assert.Equal("Makeup/Hair/4_1", Sprite("Hair4"));
            Fed(new Vector2(0, 3));
            // For hair, a second tap hides the layer entirely, since hair layer 4 has no default.
            s.Run("tap " + Items + "1");
            Assert.Null(Sprite("Hair4"));
            Assert.False(ResetOn);
            Category(s, "Hair5");
            s.Run("tap " + Items + "3");
            // Done stores the Hair5 choice as 3 in DataManager.Data[0][5]. After a restart, the
            // twelve-slot dressup file holds 3 at index 5 and -1 everywhere else.
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            Assert.Equal(3, DataManager.instance.Data[0][5]);
            s.Restart();
            Assert.Equal("-1,-1,-1,-1,-1,3,-1,-1,-1,-1,-1,-1", s.File("BrideDressup.txt").Trim());
        }

        [Fact]
        public void ToolPaintsWhereItsTipPassesAndTheRemoverErases()
        {
            using var s = Open();
            Category(s, "Makeup3");
            Assert.Equal(Color.white, Player.Get<Image>("Canvas/Remover/Sponge").color);
            s.Run("tap " + Items + "2");
            Assert.Equal("Makeup/Tools/3_2", Player.Get<Image>("Canvas/Categories/Makeup3/Tool/ToolImage").sprite.name);
            // Paint lands where the tool tip passes, so the centre pixel (32,32) of the 64-pixel
            // layer-3 texture is painted and the corner (63,63) is not.
            s.Run("drag Canvas/Categories/Makeup3 0 2");
            Assert.Same(MakeupManager.instance.DrawTextures[3], Layer("Face3").sprite.texture);
            Assert.Equal(1, Alpha(3, 32, 32));
            Assert.Equal(0, Alpha(3, 63, 63));
            Fed(new Vector2(0, 2));
            Assert.True(ResetOn);
            // Once the drag ends, the tool is back at its local origin.
            Assert.Equal(Vector3.zero, Player.Find("Canvas/Categories/Makeup3/Tool").transform.localPosition);

            // Dragging the remover sponge over the same path takes the paint back to alpha 0.
            s.Run("drag Canvas/Remover/Sponge 0 2");
            Assert.Equal(0, Alpha(3, 32, 32));
        }

        [Fact]
        public void ShuffleResetAndDoneKeepTheLookAcrossVisitsAndStarts()
        {
            using var s = Open();
            // Shuffle runs behind the black fade. After it, every chosen face and hair index lies
            // within 0..5 and each draw layer from 3 on has a texture.
            s.Run("tap Canvas/Shuffle");
            Assert.True(TranzitieScript.BlackFadeTranzitionIsOn);
            s.Run("wait 2.5");
            var m = MakeupManager.instance;
            Assert.All(m.LocalSaveMakeup.Take(3).Concat(new[] { 0, 4, 5, 9 }.Select(i => m.LocalSaveDressup[i])), i => Assert.InRange(i, 0, 5));
            Assert.All(m.DrawTextures.Skip(3), t => Assert.NotNull(t));
            Assert.Equal(m.DrawTextures[4].name, Sprite("Face4"));
            // Reset returns faces to their defaults, hides draw layers and clears every draw
            // texture.
            s.Run("tap Canvas/Reset");
            s.Run("wait 2.5");
            Assert.Equal("Makeup/0_default", Sprite("Face0"));
            Assert.Null(Sprite("Face4"));
            Assert.All(m.DrawTextures, t => Assert.Null(t));

            s.Run("tap Canvas/Shuffle");
            s.Run("wait 2.5");
            var look = Enumerable.Range(0, 3).Select(i => Sprite("Face" + i)).Concat(new[] { 0, 4, 5, 9 }.Select(i => Sprite("Hair" + i))).ToList();
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            Assert.Equal("scene 0 Menu", s.Run("scene"));
            // Because the shuffle filled every draw layer, Done writes a PNG for each of layers 3
            // to 7.
            Assert.All(Enumerable.Range(3, 5), i => Assert.True(File.Exists(Path.Combine(s.Save, "Makeup" + i + ".png"))));
            // The shuffled look must survive both reopening the scene and a full restart. Restored
            // drawings come back as 64-pixel textures.
            s.Open("Makeup");
            Assert.Equal(look, Enumerable.Range(0, 3).Select(i => Sprite("Face" + i)).Concat(new[] { 0, 4, 5, 9 }.Select(i => Sprite("Hair" + i))));
            s.Restart();
            s.Open("Makeup");
            Assert.Equal(look, Enumerable.Range(0, 3).Select(i => Sprite("Face" + i)).Concat(new[] { 0, 4, 5, 9 }.Select(i => Sprite("Hair" + i))));
            Assert.Equal(64, Layer("Face7").sprite.texture.width);
            Assert.True(ResetOn);
        }

        [Fact]
        public void SavedItemsAreFoundByTheDecalsOffsetsAndEmptySlotsShowTheDefaults()
        {
            using var s = new Player();
            // Quitting first lets the test plant save files, which the following Start then reads.
            s.Game.Quit();
            s.Write("BrideMakeup.txt", "-1,7,0,-1,-1,-1,-1,-1\n");
            s.Write("BrideDressup.txt", "-1,-1,-1,-1,2,-1,-1,-1,-1,6,-1,-1\n");
            s.Start();
            s.Open("Makeup");
            // A saved value picks the item sprite: 7 in makeup slot 1 gives Makeup/1_7 and 0 in
            // slot 2 gives Makeup/2_0, while -1 keeps the default.
            Assert.Equal(new[] { "Makeup/0_default", "Makeup/1_7", "Makeup/2_0" }, Enumerable.Range(0, 3).Select(i => Sprite("Face" + i)));
            // For hair, slot 4 holding 2 gives Hair/4_2 and slot 9 holding 6 gives Hair/9_6. Slot
            // 5 holding -1 stays hidden.
            Assert.Equal(new[] { "Makeup/Hair/0_default", "Makeup/Hair/4_2", null, "Makeup/Hair/9_6" }, new[] { 0, 4, 5, 9 }.Select(i => Sprite("Hair" + i)));
            // Reset starts enabled because the loaded save already differs from the defaults.
            Assert.True(ResetOn);
        }

        [Fact]
        public void DrawingIsWrittenOnDoneAndItsFileDeletedAfterReset()
        {
            using var s = Open();
            Category(s, "Makeup5");
            s.Run("tap " + Items + "0");
            // This drag paints around pixel (40,40) of layer 5 but not (2,60).
            s.Run("drag Canvas/Categories/Makeup5 0.5 2.5");
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            string file = Path.Combine(s.Save, "Makeup5.png");
            var saved = new Texture2D(2, 2);
            saved.LoadImage(File.ReadAllBytes(file));
            Assert.Equal(1, saved.GetPixel(40, 40).a);
            Assert.Equal(0, saved.GetPixel(2, 60).a);
            // The draw layer's slot in Data[1] stays -1; the drawing is kept only in Makeup5.png.
            Assert.Equal(-1, DataManager.instance.Data[1][5]);

            s.Open("Makeup");
            Assert.Equal(1, Layer("Face5").sprite.texture.GetPixel(40, 40).a);
            // After Reset, the next Done deletes the layer's PNG instead of writing it.
            s.Run("tap Canvas/Reset");
            s.Run("wait 2.5");
            Assert.Null(Sprite("Face5"));
            Assert.False(ResetOn);
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            Assert.False(File.Exists(file));
        }
    }
}
