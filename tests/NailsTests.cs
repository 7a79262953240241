/*
 * Plays the nails scene through the test Player. Open enters the scene and passes its lock with
 * PlayForFree, and Category taps a tool and waits. The helpers read NailManager's draw textures
 * for each hand and the NailsLeftN.png and NailsRightN.png files in the save folder. Colour and
 * style are painted by dragging the tool, and decorations are dragged from the items onto a nail.
 * Each hand keeps its own textures and files. Shuffle, Reset and Done are checked across visits
 * and restarts, and so is the decorations tutorial, which is not shown again once it has ended.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The nails scene (build index 5, locked on a new save): polish, decorations and their tutorial, hands, shuffle,
    // reset and done.
    public class NailsTests
    {
        const string Items = "Canvas/Items/Content/Item";

        static Player Open()
        {
            var s = new Player();
            s.Open("Nails");
            // Without this the scene stays behind its lock, which the first test shows with
            // Canvas/SceneLock/Lock.
            s.PlayForFree();
            return s;
        }

        static void Category(Player s, string name)
        {
            s.Run("tap Canvas/Tools/" + name);
            s.Run("wait 1.2");
        }

        static NailManager M => NailManager.instance;
        static float Alpha(Texture2D t, int x, int y) => t.GetPixel(x, y).a;
        /// <summary>
        /// File names are sorted so the comparison does not depend on the order the directory lists
        /// them.
        /// </summary>
        static string[] Files(Player s) => Directory.GetFiles(s.Save, "Nails*.png").Select(Path.GetFileName).OrderBy(f => f).ToArray();

        /// <summary>
        /// Writes an 8x8 PNG with one white pixel at (1,1). A texture loaded from it can be
        /// recognised by its width of 8 or by alpha 1 at that pixel.
        /// </summary>
        static void Png(Player s, string name)
        {
            var t = new Texture2D(8, 8);
            t.SetPixel(1, 1, Color.white);
            File.WriteAllBytes(Path.Combine(s.Save, name), t.EncodeToPNG());
        }

        [Fact]
        public void OpensBehindItsLockWithTheBridesLookAndTheSavedNailsOfBothHands()
        {
            using var s = new Player();
            // Saves are planted between Quit and Start so the scene loads them on its first visit.
            s.Game.Quit();
            s.Write("BrideDressup.txt", "2,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1,-1\n");
            s.Write("BrideMakeup.txt", "1,-1,-1,-1,-1,-1,-1,-1\n");
            Png(s, "Makeup4.png");
            Png(s, "NailsLeft0.png");
            Png(s, "NailsRight2.png");
            s.Start();
            Assert.Contains("now in scene 5 Nails", s.Open("Nails"));
            Assert.NotNull(Player.Find("Canvas/SceneLock/Lock"));
            s.PlayForFree();
            Assert.Null(Player.Find("Canvas/SceneLock/Lock"));
            Assert.False(TranzitieScript.ClassicTranzitionIsOn);
            // The bride's dressup and makeup saves also dress her in this scene, and Face4 shows
            // the planted 8-pixel Makeup4.png.
            Assert.Equal("Makeup/Hair/0_2", Player.Get<Image>("Canvas/Bride/Dressup0").sprite.name);
            Assert.Equal("Makeup/0_1", Player.Get<Image>("Canvas/Bride/Face0").sprite.name);
            Assert.Equal(8, Player.Get<Image>("Canvas/Bride/Face4").sprite.texture.width);
            // NailsLeft0.png shows as the left Colour. The left Decorations layer stays absent
            // because no file was planted for it. Right nail 2 is active and shows its own loaded
            // texture.
            Assert.Equal(1, Alpha(Player.Get<Image>("Canvas/Hands/LeftHand/Colour").sprite.texture, 1, 1));
            Assert.Null(Player.Find("Canvas/Hands/LeftHand/Decorations"));
            Assert.True(M.NailsActiveRight[2].gameObject.activeSelf);
            Assert.Same(M.NailsRightDrawTextures[2], M.NailsActiveRight[2].sprite.texture);
            Assert.True(Player.Get<Button>("Canvas/Reset").interactable);
        }

        [Fact]
        public void PolishColourGoesOnTheToolAndTheToolPaintsTheNailsWhereItsTipPasses()
        {
            using var s = Open();
            Category(s, "Colour");
            // Picking polish 3 sets both the tool and the bottle sprite, and it tilts the tool.
            s.Run("tap " + Items + "3");
            Assert.Equal("Nails/Tools/0_3", Player.Get<Image>("Canvas/Tools/Colour/Tool/ToolImage").sprite.name);
            Assert.Equal("Nails/Bottles/0_3", Player.Get<Image>("Canvas/Tools/Colour/Bottle").sprite.name);
            Assert.NotEqual(0, Player.Find("Canvas/Tools/Colour/Tool").transform.localRotation.z);
            // Dragging to (0, 0.75) paints left nail 0: pixel (32,52) is painted and (63,0) is
            // not. Particles play at (0,-0.5).
            s.Run("drag Canvas/Tools/Colour 0 0.75");
            var drawing = M.NailsLeftDrawTextures[0];
            Assert.Same(drawing, Player.Get<Image>("Canvas/Hands/LeftHand/Colour").sprite.texture);
            Assert.Equal(1, Alpha(drawing, 32, 52));
            Assert.Equal(0, Alpha(drawing, 63, 0));
            Assert.True(ParticleManager.instance.currentParticleSystem.isPlaying);
            Assert.Equal(new Vector2(0, -0.5f), (Vector2)ParticleManager.instance.transform.position);
            Assert.True(Player.Get<Button>("Canvas/Reset").interactable);
        }

        [Fact]
        public void DecorationsTutorialClosesThenADraggedDecorationIsStampedOnTheNail()
        {
            using var s = Open();
            Category(s, "Decorations");
            // The tutorial dims the screen and raises item 1 in front. Its Close button appears
            // only after the 2 s wait.
            Assert.True(TutorialManager.instance.isTutorialOn);
            Assert.NotNull(Player.Find("Canvas/Tutorial/Dim"));
            Assert.NotNull(Player.Find("Canvas/Tutorial/Front/Items/Content/Item1"));
            Assert.Null(Player.Find("Canvas/Tutorial/Close"));
            s.Run("wait 2");
            s.Run("tap Canvas/Tutorial/Close");
            s.Run("wait 0.6");
            Assert.False(TutorialManager.instance.isTutorialOn);
            Assert.Null(Player.Find("Canvas/Tutorial/Dim"));
            // Closing the tutorial sets TutorialNails to 1 in PlayerPrefs.
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialNails"));

            // A decoration dropped near (-0.75, 0.5) is stamped onto left nail 2, whose texture is
            // 512 pixels wide. Pixel (160,384) is covered and (256,416) is not.
            s.Run("drag " + Items + "1 -0.75 0.5");
            var drawing = M.NailsLeftDrawTextures[2];
            Assert.Equal(512, drawing.width);
            Assert.Equal(1, Alpha(drawing, 160, 384));
            Assert.Equal(0, Alpha(drawing, 256, 416));
            Assert.Equal(new[] { 0, 1, 0, 0, 0 }, SwipeTrail.instance.DrawnNails);
            Assert.Equal(2000, Player.Find("Canvas/Dummy").transform.localPosition.x);
            Assert.True(ParticleManager.instance.currentParticleSystem.isPlaying);
        }

        [Fact]
        public void HandButtonShowsTheOtherHandWithItsOwnNailsAndMirrorsThePlacers()
        {
            using var s = Open();
            Category(s, "Colour");
            s.Run("drag Canvas/Tools/Colour 0 0.75");
            // Switching hands hides the left hand and flips the button sprite. It also mirrors the
            // placers with an x scale of -1, which puts Nail1 at x 0.75.
            s.Run("tap Canvas/ChangeHand");
            Assert.Null(Player.Find("Canvas/Hands/LeftHand"));
            Assert.Null(Player.Find("Canvas/Hands/RightHand/Colour"));
            Assert.Equal("Nails/RightHandButton", Player.Get<Image>("Canvas/ChangeHand").sprite.name);
            Assert.Equal(-1, Player.Find("Canvas/NailPlacers").transform.localScale.x);
            Assert.Equal(0.75f, Player.Find("Canvas/NailPlacers/Nail1").transform.position.x, 3);
            // Painting now goes into a right-hand texture that is separate from the left one.
            s.Run("drag Canvas/Tools/Colour 1 0");
            Assert.NotSame(M.NailsLeftDrawTextures[0], M.NailsRightDrawTextures[0]);
            Assert.NotNull(Player.Find("Canvas/Hands/RightHand/Colour"));
            // Switching back restores the scale of 1 and shows the left texture painted earlier.
            s.Run("tap Canvas/ChangeHand");
            Assert.Equal(1, Player.Find("Canvas/NailPlacers").transform.localScale.x);
            Assert.Same(M.NailsLeftDrawTextures[0], Player.Get<Image>("Canvas/Hands/LeftHand/Colour").sprite.texture);
        }

        [Fact]
        public void ShuffleResetAndDoneKeepTheNailsAcrossVisitsAndStarts()
        {
            using var s = Open();
            // Shuffle fills only the left hand, with textures named like Nails/<digit>_<0 to 5>,
            // and activates every left nail. Right textures stay null.
            s.Run("tap Canvas/Shuffle");
            Assert.All(M.NailsLeftDrawTextures.Select(t => t.name), n => Assert.Matches(@"^Nails/\d_[0-5]$", n));
            Assert.All(M.NailsActiveLeft, l => Assert.True(l.gameObject.activeSelf));
            Assert.All(M.NailsRightDrawTextures, t => Assert.Null(t));
            // Reset runs behind the black fade, then clears the textures, hides the nails and
            // disables Reset.
            s.Run("tap Canvas/Reset");
            Assert.True(TranzitieScript.BlackFadeTranzitionIsOn);
            s.Run("wait 2.5");
            Assert.All(M.NailsLeftDrawTextures, t => Assert.Null(t));
            Assert.All(M.NailsActiveLeft, l => Assert.False(l.gameObject.activeSelf));
            Assert.False(Player.Get<Button>("Canvas/Reset").interactable);

            s.Run("tap Canvas/Shuffle");
            s.Run("wait 1");
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            Assert.Equal("scene 0 Menu", s.Run("scene"));
            // After this shuffle, Done leaves exactly NailsLeft0.png to NailsLeft2.png and no
            // right-hand files.
            Assert.Equal(new[] { "NailsLeft0.png", "NailsLeft1.png", "NailsLeft2.png" }, Files(s));
            s.Open("Nails");
            // Reopening shows the saved nails as 64-pixel textures, and they are still active
            // after a restart.
            Assert.All(M.NailsActiveLeft, l => Assert.Equal(64, l.sprite.texture.width));
            s.Restart();
            s.Open("Nails");
            Assert.All(M.NailsActiveLeft, l => Assert.True(l.gameObject.activeSelf));
        }

        [Fact]
        public void EachHandWritesItsOwnFilesAndResetDeletesThem()
        {
            using var s = Open();
            Category(s, "Colour");
            // Colour goes on left nail 0 and Style on right nail 1, so left slot 1 stays empty.
            s.Run("drag Canvas/Tools/Colour 0 0.75");
            s.Run("tap Canvas/ChangeHand");
            Category(s, "Style");
            s.Run("drag Canvas/Tools/Style 0 0.75");
            Assert.Null(M.NailsLeftDrawTextures[1]);
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            // Done writes one file for each painted nail, named by its hand and index.
            Assert.Equal(new[] { "NailsLeft0.png", "NailsRight1.png" }, Files(s));

            s.Open("Nails");
            Assert.NotNull(Player.Find("Canvas/Hands/LeftHand/Colour"));
            Assert.Null(Player.Find("Canvas/Hands/LeftHand/Style"));
            Assert.True(M.NailsActiveRight[1].gameObject.activeSelf);
            // Reset followed by Done deletes every nail file written before.
            s.Run("tap Canvas/Reset");
            s.Run("wait 2.5");
            Assert.False(M.NailsActiveRight[1].gameObject.activeSelf);
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            Assert.Empty(Files(s));
        }

        [Fact]
        public void TutorialEndsAfterItsCyclesAndIsNotShownAgain()
        {
            using var s = Open();
            Category(s, "Decorations");
            // Left alone for 7 s, the tutorial ends by itself and the normal items show.
            s.Run("wait 7");
            Assert.False(TutorialManager.instance.isTutorialOn);
            Assert.NotNull(Player.Find("Canvas/Items/Content/Item0"));
            // After a restart the tutorial does not return, and a decoration can be dragged
            // straight away.
            s.Restart();
            s.Open("Nails");
            Category(s, "Decorations");
            Assert.False(TutorialManager.instance.isTutorialOn);
            Assert.Null(Player.Find("Canvas/Tutorial/Dim"));
            s.Run("drag " + Items + "0 0 0.75");
            Assert.Equal(new[] { 0, 0, 1, 0, 0 }, SwipeTrail.instance.DrawnNails);
        }
    }
}
