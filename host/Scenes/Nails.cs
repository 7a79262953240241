/*
 * Builds the nails scene. The scene holds the bride's image layers, two hands that each carry one
 * hidden image per entry in Layers, and five nail placers on a node over the hands. It also has
 * the three category buttons, the change-hand button, the item panel with arrow navigation, and
 * the decorations tutorial. NailManager gets the loaded data, empty texture slots, both hands and
 * the bride's layers. The tutorial is built after Shared.Done. Its NailScene list, which records
 * where the item panel and the hands sit under the canvas, is filled last, after Shared.End.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    // Build index 5: nails, locked on a new save. The bride (saved outfit and makeup) above the hand, whose nail
    // layers are painted with the polish tools ("Colour", "Style") and stamped with decorations (category 2) on the
    // five nail placers; the hand button swaps hands. The hand spans world x -2..2, y -2.5..1.5; the left hand's
    // nails are at -1.5,-0.5  -0.75,0.5  0,0.75  0.75,0.5  1.5,0 (the right hand's are mirrored in x).
    static class Nails
    {
        /// <summary>
        /// These are offsets inside the "NailPlacers" node at canvas y -64, at 128 canvas units per
        /// world unit. For example, (-96, 128) lands at canvas (-96, 64), which is world (-0.75,
        /// 0.5), the left hand's second nail.
        /// </summary>
        static readonly Vector2[] NailPositions = { new Vector2(-192, 0), new Vector2(-96, 128), new Vector2(0, 160), new Vector2(96, 128), new Vector2(192, 64) };
        /// <summary>
        /// Index i is both a category button's ButtonArrayIndex and the position of that layer's
        /// image in each hand's list.
        /// </summary>
        static readonly string[] Layers = { "Colour", "Style", "Decorations" };

        public static void Build()
        {
            var canvas = Shared.Begin();
            var nailData = Assets.Load<_data_new_string>("NailsNew");

            var details = new GameObject("ButtonsDetails").Add<ButtonsDetails>();
            new GameObject("SwipeTrail").Add<SwipeTrail>();
            var manager = new GameObject("NailManager").Add<NailManager>(m =>
            {
                m.NailData = nailData;
                m.DressupData = Assets.Load<_data_new_string>("BrideDressupNew");
                m.MakeupData = Assets.Load<_data_new_string>("BrideMakeupBigNew");
                // One empty slot per entry in Layers, for each hand.
                m.NailsLeftDrawTextures = Enumerable.Repeat<Texture2D>(null, 3).ToList();
                m.NailsRightDrawTextures = Enumerable.Repeat<Texture2D>(null, 3).ToList();
                m.LeftHandBtn = Ui.Sprite("Nails/LeftHandButton");
                m.RightHandBtn = Ui.Sprite("Nails/RightHandButton");
            });
            details.nailsManager = manager;

            Ui.Panel("Background", canvas, "Nails/Background");
            var bride = Ui.Node("Bride", canvas, 0, 420, 300, 400).transform;
            Ui.Image("Body", bride, "Nails/Bride", 0, 0, 300, 400);
            // Eight face images and twelve dressup images start hidden and with no sprite.
            manager.MakeupStatic = Enumerable.Range(0, 8).Select(i => Ui.Image("Face" + i, bride, null, 0, 100, 120, 120, false)).ToList();
            manager.DressupStatic = Enumerable.Range(0, 12).Select(i => Ui.Image("Dressup" + i, bride, null, 0, 0, 300, 400, false)).ToList();

            var hands = Ui.Node("Hands", canvas, 0, -64, 512, 512).transform;
            // Only the left hand starts shown. The out argument fills NailsActiveLeft with its
            // three layer images.
            manager.LeftHand = Hand("LeftHand", hands, true, out manager.NailsActiveLeft);
            manager.RightHand = Hand("RightHand", hands, false, out manager.NailsActiveRight);
            var placers = Ui.Node("NailPlacers", canvas, 0, -64, 512, 512).transform;
            var nailPlacers = Enumerable.Range(0, 5).Select(i => Ui.Node("Nail" + i, placers, NailPositions[i].x, NailPositions[i].y, 64, 64).transform).ToList();

            var controller = Ui.Node("Tools", canvas, 0, 0, 720, 1280).Add<MainBtnController>();
            controller.MainButtons = new List<MainBtnDelegate>();
            for (int i = 0; i < 3; i++)
            {
                // The three buttons sit at x -250, -90 and 70 on row y -400, the same row as
                // ChangeHand at x 250.
                var button = Makeup.CategoryButton(Layers[i], controller.transform, -250 + 160 * i, -400, 140, 140);
                button.ButtonArrayIndex = i;
                if (i < 2)
                {
                    // Colour (i = 0) uses bottle image 24 and tool image 0. Style (i = 1) uses
                    // bottle image 32 and tool image 8. Decorations gets neither.
                    button.StaticObject = Ui.Image("Bottle", button.transform, nailData.MainButtonImages[i * 8 + 24], -45, 0, 50, 90);
                    Makeup.Tool(button, 0, nailData.MainButtonImages[i * 8], 30, 110);
                }
                controller.MainButtons.Add(button);
            }
            manager.ChangeHandBtn = Ui.Button("ChangeHand", canvas, 250, -400, 140, 140, sprite: "Nails/LeftHandButton");

            var items = Makeup.ItemPanel(canvas, -560, out var content);
            items.DummyNailPlacers = nailPlacers;
            // The dummy is parked at x 2000, outside the 720-wide canvas. It does not take
            // raycasts, so it never blocks touches on what lies under it.
            var dummy = Ui.Image("Dummy", canvas, null, 2000, 0, 64, 64);
            dummy.raycastTarget = false;
            items.Dummy = dummy.transform;
            var navigation = Navigation(items.transform, content);

            manager.Reset = Ui.Button("Reset", canvas, 160, 580, 100, 100);
            Ui.Button("Shuffle", canvas, 40, 580, 100, 100, () => NailManager.instance.Shuffle());
            Shared.Done(canvas);

            // These four buttons (the three categories plus ChangeHand) are the ones the tutorial
            // keeps inactive.
            var tutorial = Tutorial(canvas, navigation, items, controller.MainButtons.Select(b => b.GetComponent<Button>()).Append(manager.ChangeHandBtn).ToList());

            var particles = GameObject.Find("Particles").GetComponent<ParticleManager>();
            // Both spawn points are set to world (0, -0.5), the middle of the hand's span of y
            // -2.5..1.5.
            particles.SpawnPositions[0] = particles.SpawnPositions[1] = new Vector2(0, -0.5f);
            Shared.SceneLock(canvas);
            Shared.End(canvas);
            // Each entry keeps the canvas and the current sibling index, so the tutorial can
            // return the panel and the hands to their place after lifting them into "Front".
            tutorial.NailScene = new[] { items.transform, hands }.Select(o => new TutorialManager.MovingObject { Object = o.gameObject, OriginalParent = canvas, ChildIndex = o.GetSiblingIndex() }).ToList();
        }

        // A hand with its three nail layers (polish colour, polish style, decorations), hidden until painted.
        static GameObject Hand(string name, Transform parent, bool active, out List<Image> layers)
        {
            var hand = Ui.Image(name, parent, "Nails/" + name, 0, 0, 512, 512, active);
            // The layers are full hand size and hidden, in the order of Layers.
            layers = Layers.Select(l => Ui.Image(l, hand.transform, null, 0, 0, 512, 512, false)).ToList();
            return hand.gameObject;
        }

        // The item list moves sideways with the arrows "Left" and "Right" when it is wider than its view (not by
        // dragging, which would move it under a dragged decoration).
        static SecondaryButtonsNavigation Navigation(Transform items, Transform content)
        {
            // Both scroll directions are off, so dragging never moves the content; only the arrows
            // do.
            var scroll = items.gameObject.Add<ScrollRect>(s => { s.content = (RectTransform)content; s.horizontal = s.vertical = false; });
            // The mask clips items that lie outside the panel's view.
            items.gameObject.Add<RectMask2D>();
            return items.gameObject.Add<SecondaryButtonsNavigation>(n =>
            {
                n.DirectionOfTravel = SecondaryButtonsNavigation.DirectionsOfTravel.Horizontal;
                n.UpOrLeft = Ui.Button("Left", items, -330, 80, 60, 60);
                n.DownOrRight = Ui.Button("Right", items, 330, 80, 60, 60);
                n.content = content;
                // Each arrow press moves the content 168 units.
                n.AmountToMove = 168;
                n.Scroll = scroll;
            });
        }

        // The decorations tutorial, shown once: the scene dims, the item panel and the hands come over the dim
        // ("Front"), a pointer shows a decoration going onto a nail; after the first cycle "Close" appears, and the
        // third cycle ends it.
        static TutorialManager Tutorial(Transform canvas, SecondaryButtonsNavigation navigation, SecondaryBtnController items, List<Button> buttons)
        {
            var node = Ui.Node("Tutorial", canvas, 0, 0, 720, 1280);
            var dim = Ui.Panel("Dim", node.transform, "UI/Black", false);
            var front = Ui.Node("Front", node.transform, 0, 0, 720, 1280);
            var pointer = Ui.Image("Pointer", node.transform, "Nails/TutorialHand", 0, 0, 100, 100, false);
            pointer.raycastTarget = false;
            var close = Ui.Button("Close", node.transform, 280, 460, 100, 100);
            close.gameObject.SetActive(false);
            var manager = node.Add<TutorialManager>(t =>
            {
                t.CloseAnimationBtn = close;
                t.SBN = navigation;
                t.InactiveParent = front;
                t.ButtonsToBeInactive = buttons;
                // This scene's tutorial moves only NailScene objects, so RingScene stays empty.
                t.RingScene = new List<TutorialManager.MovingObject>();
            });
            var animator = node.Add<Animator>();
            var fadeIn = Ui.Fade(0, 0.7f, 0.5f, dim);
            // Each sample switches the dim on before applying the fade, so the fade is visible
            // even though the dim starts hidden.
            animator.clips["TutorialBlackFade"] = new Animator.Clip { length = 0.5f, sample = t => { dim.gameObject.SetActive(true); fadeIn.sample(t); } };
            var fadeOut = Ui.Fade(0.7f, 0, 0.5f, dim);
            // When the fade-out ends, it hides both the dim and the pointer.
            fadeOut.atEnd = () => { dim.gameObject.SetActive(false); pointer.gameObject.SetActive(false); };
            animator.clips["TutorialOff"] = fadeOut;
            // The start point is the first item's position shifted by -560, the item panel's y.
            // The end point (0, 96) is the middle nail's canvas point, 160 - 64.
            Vector3 from = items.SecondaryButtons[0].transform.localPosition + new Vector3(0, -560, 0), to = new Vector3(0, 96, 0);
            animator.clips["NailTutorialAnim"] = new Animator.Clip
            {
                length = 2,
                loop = true,
                sample = t => { pointer.gameObject.SetActive(true); pointer.transform.localPosition = Vector3.Lerp(from, to, t); },
                atEnd = () => manager.Counter(),
            };
            return manager;
        }
    }
}
