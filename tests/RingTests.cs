/*
 * Drives the ring designer the way a player does and checks RingManager, the saved ring and
 * Ring.txt. Tests open the scene through the level select, unlock it with PlayForFree, pick a
 * category with the main buttons, then tap or drag the secondary bar's items. SmallStones must run
 * before Drop so that the bar holds stones. RingManager keeps each small stone as a position whose
 * z is its sprite number, plus a scale and rotation pair. Both lists follow the order of the
 * stones under RingStoneSmallParent.
 */
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // The ring designer (build index 6): shape, colour and big stone, the small stones with their options
    // panel, trash can and tutorial, and the ring kept in the save. The small stones' space is at canvas 0,320:
    // its point x,y is the world point x/128, 2.5 + y/128.
    public class RingTests
    {
        const string Items = "Canvas/SecondaryButtons/Scroll/Content/", Options = "Canvas/StoneOptions/Panel/";

        static Player OpenRing()
        {
            // The caller owns the returned Player and disposes of it with using.
            var s = new Player();
            s.Open("Ring");
            s.PlayForFree();
            return s;
        }

        // The small stones' category; the first time, its tutorial runs to its end.
        internal static void SmallStones(Player s, bool tutorial = true)
        {
            s.Run("tap Canvas/MainButtons/SmallStones");
            // Six seconds let the first visit's tutorial finish; later visits only wait for the
            // bar to change.
            s.Run(tutorial ? "wait 6" : "wait 1.1");
        }

        // Drags a small stone from the bar to the stones' point x,y; a placed stone's options panel slides in.
        internal static void Drop(Player s, int item, float x, float y, string bar = Items)
        {
            // Stone point to world point as in the class comment: 64,-32 becomes a drag to 0.5,
            // 2.25.
            s.Run($"drag {bar}Item{item} {x / 128} {2.5f + y / 128}");
            s.Run("wait 0.4");
        }

        // The bar shows five items: the arrows move it to the last ones and back.
        static void Scroll(Player s, string arrow)
        {
            s.Run("tap Canvas/SecondaryButtons/" + arrow);
            s.Run("wait 0.5");
        }

        // The pointer goes through screen points, so positions are kept to a few millionths.
        static void Near(Vector3 expected, Vector3 actual) => Assert.True((expected - actual).magnitude < 1e-3f, $"{expected} != {actual}");

        // Press and hold: the pointer stays on the button for the drag's frames.
        static string Hold(string path)
        {
            // Dragging to the button's own world position keeps the pointer on it for every frame
            // of the drag.
            var p = Player.Find(path).transform.position;
            return $"drag {path} {p.x} {p.y}";
        }

        /// <summary>
        /// Compares floats to within a thousandth. GetHashCode returns 0 for every value, so near
        /// values never differ by hash before Equals is asked.
        /// </summary>
        class Close : System.Collections.Generic.IEqualityComparer<float>
        {
            public bool Equals(float a, float b) => System.Math.Abs(a - b) < 1e-3f;
            public int GetHashCode(float f) => 0;
        }

        static string Sprite(string path) => Player.Get<Image>(path).sprite.name;
        static RingManager Ring => RingManager.instance;

        /// <summary>
        /// Children come in sibling order, leaving out any that carry no SmallStoneScript.
        /// </summary>
        static SmallStoneScript[] Stones() =>
            Ring.RingStoneSmallParent.Cast<Transform>().Select(t => t.GetComponent<SmallStoneScript>()).Where(x => x != null).ToArray();

        [Fact]
        public void OpensBehindTheLoadingTransitionWithTheSavedRingAndItsStones()
        {
            using var s = new Player();
            s.Game.Quit();
            s.Write("Ring.txt", "2\n1\n4\n64,-32,2,1.25,30\n-80,-30,5,0.75,0\n");
            s.Start();
            s.Run("tap Canvas/Cover/Play");
            s.Run("wait 2");
            s.Run("tap Canvas/LS/Ring");
            // At 1.6 seconds the scene is loaded, but the classic transition still covers it; a
            // second later it has ended.
            s.Run("wait 1.6");
            Assert.Equal("scene 6 Ring", s.Run("scene"));
            Assert.True(TranzitieScript.ClassicTranzitionIsOn);
            s.Run("wait 1");
            Assert.False(TranzitieScript.ClassicTranzitionIsOn);
            s.PlayForFree();

            // Shape 1 and colour 2 from Ring.txt name both halves of the ring, Front and Back, as
            // shape_colour.
            Assert.Equal("Ring/Front/1_2", Sprite("Canvas/Ring/RingTop"));
            Assert.Equal("Ring/Back/1_2", Sprite("Canvas/Ring/RingBase"));
            Assert.Equal("Ring/BigStones/4", Sprite("Canvas/Ring/RingStoneBig"));
            var stones = Stones();
            // Stones get indices in file order, and the second line's sprite 5 sits on the second
            // stone.
            Assert.Equal(new[] { 0, 1 }, stones.Select(x => x.index));
            Assert.Equal(new Vector3(64, -32, 0), stones[0].transform.localPosition);
            Assert.Equal(1.25f, stones[0].transform.localScale.x);
            Assert.Equal(30, stones[0].transform.rotation.eulerAngles.z, 3);
            Assert.Equal("Ring/SmallStones/5", stones[1].GetComponent<Image>().sprite.name);
            Assert.True(Player.Get<Button>("Canvas/Reset").interactable);
        }

        [Fact]
        public void ShapeColourAndBigStoneChangeTheRingAndTappingAgainClears()
        {
            using var s = OpenRing();
            Assert.False(Player.Get<Button>("Canvas/Reset").interactable);
            s.Run("tap Canvas/MainButtons/Shape");
            s.Run("wait 0.6");
            s.Run($"tap {Items}Item3");
            Assert.Equal("Ring/Front/3_0", Sprite("Canvas/Ring/RingTop"));
            Assert.Same(RingMainButtonController.instance.OnMaterial, Player.Get<Image>("Canvas/MainButtons/Shape").material);

            s.Run("tap Canvas/MainButtons/Color");
            s.Run("wait 1.1");
            Assert.Null(Player.Find(Items + "Glow"));
            s.Run($"tap {Items}Item2");
            Assert.Equal("Ring/Front/3_2", Sprite("Canvas/Ring/RingTop"));
            Assert.Equal("Ring/Back/3_2", Sprite("Canvas/Ring/RingBase"));
            // Glow is not found before the first pick; afterwards it sits on the chosen item.
            Assert.Equal(Player.Find(Items + "Item2").transform.position, Player.Find(Items + "Glow").transform.position);
            Assert.True(Player.Get<Button>("Canvas/Reset").interactable);
            // Tapping the chosen colour again takes the colour back to 0 and removes the Glow.
            s.Run($"tap {Items}Item2");
            Assert.Equal("Ring/Front/3_0", Sprite("Canvas/Ring/RingTop"));
            Assert.Null(Player.Find(Items + "Glow"));

            s.Run("tap Canvas/MainButtons/BigStone");
            s.Run("wait 1.1");
            s.Run($"tap {Items}Item5");
            Assert.Equal("Ring/BigStones/5", Sprite("Canvas/Ring/RingStoneBig"));
            // A second tap on the chosen big stone leaves no RingStoneBig and sets its index to 0.
            s.Run($"tap {Items}Item5");
            Assert.Null(Player.Find("Canvas/Ring/RingStoneBig"));
            Assert.Equal(0, Ring.RingStoneBigLS);

            // The locked items open their unlock panels instead.
            Scroll(s, "Right");
            s.Run($"tap {Items}Item8");
            Assert.NotNull(Player.Find("Canvas/UnlockPanels/BG/Shop"));
            Assert.Null(Player.Find("Canvas/Ring/RingStoneBig"));
        }

        [Fact]
        public void SmallStonesShowTheTutorialOnceThenDropOntoTheRing()
        {
            using var s = OpenRing();
            // The tutorial moves the ring under Canvas/Tutorial. Its place among its siblings is
            // kept here to check that it is put back.
            int ringIndex = Player.Find("Canvas/Ring").transform.GetSiblingIndex();
            s.Run("tap Canvas/MainButtons/SmallStones");
            s.Run("wait 1.2");
            Assert.True(TutorialManager.instance.isTutorialOn);
            Assert.NotNull(Player.Find("Canvas/Tutorial/InactiveParent/Ring"));
            // During the tutorial, a main button tap lands on the tutorial's BlackFade instead.
            Assert.Contains("went to Canvas/Tutorial/BlackFade", s.Run("tap Canvas/MainButtons/Shape"));
            // A drop from the tutorial's copy of the bar creates no real stone.
            Drop(s, 2, 0, 0, "Canvas/Tutorial/InactiveParent/SecondaryButtons/Scroll/Content/");
            Assert.Empty(Stones());
            s.Run("wait 1");
            Assert.NotNull(Player.Find("Canvas/Tutorial/CloseAnimationBtn"));
            s.Run("wait 4");
            Assert.False(TutorialManager.instance.isTutorialOn);
            Assert.Null(Player.Find("Canvas/Tutorial/BlackFade"));
            Assert.Equal(ringIndex, Player.Find("Canvas/Ring").transform.GetSiblingIndex());
            // With the flag at 1, the next visit below runs no tutorial.
            Assert.Equal(1, PlayerPrefs.GetInt("TutorialRing"));

            s.Run("tap Canvas/MainButtons/Shape");
            s.Run("wait 1.1");
            SmallStones(s, false);
            Assert.False(TutorialManager.instance.isTutorialOn);
            Drop(s, 2, 64, -32);
            var stone = Assert.Single(Stones());
            Near(new Vector3(64, -32, 0), stone.transform.localPosition);
            // The dropped item number 2 is kept as z, and a new stone starts at scale 1 and
            // rotation 0.
            Near(new Vector3(64, -32, 2), Ring.RingStoneSmallLS.Single());
            Assert.Equal(new Vector2(1, 0), Ring.RingStoneSmallParametersLS.Single());
            Assert.Same(stone.GetComponent<Image>(), OptiuniPietreController.instance.CurrentPiatra);
            Assert.Equal("Ring/SmallStones/2", Sprite(Options + "Preview"));

            // At x = 0 the band runs from y = 12 down to -55, so drops at y 40 and -300 are
            // refused and add nothing.
            Drop(s, 3, 0, 40);
            Drop(s, 3, 0, -300);
            Assert.Single(Stones());
            Assert.Single(Ring.RingStoneSmallLS);
        }

        [Fact]
        public void TheOptionsPanelTurnsAndMovesTheStoneAndTheTrashCanRemovesIt()
        {
            using var s = OpenRing();
            SmallStones(s);
            Drop(s, 1, -80, -30);
            Drop(s, 2, 64, -32);
            var stone = Stones()[1].transform;
            s.Run($"tap {Options}ZoomIn");
            s.Run($"tap {Options}RotateLeft");
            // One ZoomIn adds 0.25 to scale 1, and one RotateLeft adds 3 degrees. Two RotateRight
            // steps then give -3, stored as 357.
            Assert.Equal(1.25f, stone.localScale.x);
            Assert.Equal(3, stone.rotation.eulerAngles.z, 3);
            s.Run($"tap {Options}RotateRight");
            s.Run($"tap {Options}RotateRight");
            Assert.Equal(new Vector2(1.25f, 357), Ring.RingStoneSmallParametersLS[1]);

            // A tap moves by a step on the press and one on the click; a hold a step each frame.
            s.Run($"tap {Options}MoveDown");
            // The press and click steps take y from -32 to -34, so a step is one unit.
            Near(new Vector3(64, -34, 2), Ring.RingStoneSmallLS[1]);
            for (int i = 0; i < 4; i++) s.Run(Hold(Options + "MoveUp"));
            // The holds end at y -3; at x 64 the next step, y -2, lies outside the band.
            Near(new Vector3(64, -3, 2), Ring.RingStoneSmallLS[1]);
            Assert.False(Ring.verifyPosition(64, -2));
            s.Run(Hold(Options + "MoveRight"));
            var moved = Ring.RingStoneSmallLS[1];
            // Each held frame slides down the band's upper edge; the release's click step has no slide and is refused.
            Assert.Equal(73, moved.x, 2);
            Assert.True(moved.y < -3 && Ring.verifyPosition(moved.x, moved.y));
            // The stone's local position has z 0; only the saved entry carries the sprite number 2
            // in z.
            Near(moved, stone.localPosition + new Vector3(0, 0, 2));

            s.Run("tap Canvas/Ring/RingStoneSmallParent/SmallStone");
            Assert.Equal(0, OptiuniPietreController.instance.CurrentPiatra.GetComponent<SmallStoneScript>().index);
            Near(new Vector3(-80, -30, 0), Stones()[0].transform.localPosition);
            // The drag ends at stone point 280, -220, the trash can. Stone 0 is removed, the other
            // stone takes index 0 with its moved position, and no stone stays selected.
            s.Run("drag Canvas/Ring/RingStoneSmallParent/SmallStone 2.1875 0.78125");
            Assert.Equal(moved, Ring.RingStoneSmallLS.Single());
            Assert.Equal(0, Stones().Single().index);
            Assert.Null(OptiuniPietreController.instance.CurrentPiatra);
            s.Run("wait 0.4");
            Assert.Null(Player.Find("Canvas/StoneOptions/Panel"));
        }

        [Fact]
        public void ShuffleResetAndDoneKeepTheRingAcrossVisitsAndRestarts()
        {
            using var s = OpenRing();
            s.Run("tap Canvas/Shuffle");
            int[] shuffled = { Ring.RingShapeLS, Ring.RingColorLS, Ring.RingStoneBigLS };
            // Shuffle picks shape, colour and big stone, each from 1 to 6.
            Assert.All(shuffled, i => Assert.InRange(i, 1, 6));
            Assert.Equal($"Ring/Front/{shuffled[0]}_{shuffled[1]}", Sprite("Canvas/Ring/RingTop"));
            SmallStones(s);
            Drop(s, 4, 0, 0);

            s.Run("tap Canvas/Reset");
            // Reset runs behind the black fade. After about a second the stones are cleared and
            // the ring is back to shape 0, colour 0 and no big stone.
            Assert.True(TranzitieScript.BlackFadeTranzitionIsOn);
            Assert.Single(Stones());
            s.Run("wait 1.1");
            Assert.Empty(Stones());
            Assert.Equal("Ring/Front/0_0", Sprite("Canvas/Ring/RingTop"));
            Assert.Null(Player.Find("Canvas/Ring/RingStoneBig"));
            Assert.False(Player.Get<Button>("Canvas/Reset").interactable);
            Assert.Null(Player.Find("Canvas/StoneOptions/Panel"));
            s.Run("wait 1");

            s.Run("tap Canvas/Shuffle");
            shuffled = new[] { Ring.RingShapeLS, Ring.RingColorLS, Ring.RingStoneBigLS };
            Drop(s, 4, -40, -20);
            Assert.Contains("now in scene 0 Menu", s.Run("tap Canvas/Done") + s.Run("wait 2"));
            // DataManager lists colour before shape, while RingManager's shuffled array lists
            // shape first, so the first two swap.
            Assert.Equal(new[] { shuffled[1], shuffled[0], shuffled[2] },
                new[] { DataManager.instance.Ring.ColorIndex, DataManager.instance.Ring.ShapeIndex, DataManager.instance.Ring.BigStoneIndex });

            // The first visit reads the ring kept in memory; the Restart between visits makes the
            // second one read it from the saved file.
            for (int visit = 0; visit < 2; visit++)
            {
                s.Open("Ring");
                Assert.Equal(shuffled, new[] { Ring.RingShapeLS, Ring.RingColorLS, Ring.RingStoneBigLS });
                Near(new Vector3(-40, -20, 0), Stones().Single().transform.localPosition);
                if (visit == 0) s.Restart();
            }
        }

        [Fact]
        public void VerifyPositionKeepsStonesOnTheRingsBand()
        {
            using var s = OpenRing();
            // Points on the edges count as inside: y 12 and -55 at the centre, and -55 and -25 at
            // x ±160.
            var inside = new[] { (0f, 12f), (0f, -55f), (160f, -55f), (-160f, -55f), (160f, -25f), (-160f, -25f), (64f, -32f) };
            Assert.All(inside, p => Assert.True(Ring.verifyPosition(p.Item1, p.Item2)));
            foreach (var (x, y) in new[] { (0f, 12.5f), (0f, -55.5f), (160.5f, -55f), (-160.5f, -55f) })
            {
                Assert.False(Ring.verifyPosition(x, y));
                // A point refused just above, below or beside the band gets no added direction.
                Assert.Equal(Vector2.zero, Ring.AddedDirection);
            }
            // Past the upper edge a side move is pushed down, past the lower edge up.
            Assert.False(Ring.verifyPosition(160, -24));
            Assert.Equal(new Vector2(0, -0.5f), Ring.AddedDirection);
            Assert.False(Ring.verifyPosition(-100, -48));
            Assert.Equal(new Vector2(0, 0.5f), Ring.AddedDirection);
        }

        [Fact]
        public void ScaleStaysBetweenHalfAndOneAndAHalf()
        {
            using var s = OpenRing();
            SmallStones(s);
            Drop(s, 1, 0, 0);
            // Three ZoomIn steps from 1 would make 1.75 but stop at 1.5. Five ZoomOut steps would
            // make 0.25 but stop at 0.5, and the transform follows the clamped value.
            for (int i = 0; i < 3; i++) s.Run($"tap {Options}ZoomIn");
            Assert.Equal(1.5f, Ring.RingStoneSmallParametersLS[0].x);
            for (int i = 0; i < 5; i++) s.Run($"tap {Options}ZoomOut");
            Assert.Equal(0.5f, Ring.RingStoneSmallParametersLS[0].x);
            Assert.Equal(0.5f, Stones()[0].transform.localScale.x);
        }

        [Fact]
        public void RingTxtHoldsAStoneALineAndIsReadBack()
        {
            using var s = OpenRing();
            SmallStones(s);
            Drop(s, 1, -80, -30);
            Scroll(s, "Right");
            Drop(s, 6, 16, -8);
            s.Run($"tap {Options}ZoomOut");
            s.Run($"tap {Options}RotateLeft");
            Scroll(s, "Left");
            Drop(s, 3, 100, -40);
            // The stone found as SmallStone is the first one, item 1. Dragging it to the trash
            // leaves two stones to save.
            s.Run("drag Canvas/Ring/RingStoneSmallParent/SmallStone 2.1875 0.78125");
            s.Run("tap Canvas/Done");
            s.Run("wait 2");
            // Saved on a device whose locale writes decimals with a comma.
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            s.Game.Quit();
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            var lines = s.File("Ring.txt").Trim().Replace("\r", "").Split('\n');
            // No shape, colour or big stone was chosen, so the first three lines are 0.
            Assert.Equal(new[] { "0", "0", "0" }, lines.Take(3));
            var saved = lines.Skip(3).Select(l => l.Split(',').Select(float.Parse).ToArray()).ToArray();
            Assert.Equal(2, saved.Length);
            // After ZoomOut and RotateLeft, the item 6 stone was saved with scale 0.75 and
            // rotation 3.
            Assert.Equal(new[] { 16, -8, 6, 0.75f, 3 }, saved[0], new Close());
            Assert.Equal(new[] { 100, -40, 3, 1f, 0 }, saved[1], new Close());

            s.Start();
            Near(new Vector3(100, -40, 3), DataManager.instance.Ring.SmallStonesPositions[1]);
            s.Open("Ring");
            Assert.Equal(new[] { 0, 1 }, Stones().Select(x => x.index));
            // Scale is restored on x and y alike, with z left at 1.
            Assert.Equal(new Vector3(0.75f, 0.75f, 1), Stones()[0].transform.localScale);
        }
    }
}
