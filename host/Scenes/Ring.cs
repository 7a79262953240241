using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    // Build index 6: the ring designer. The ring with its big stone and the small stones' space, the four
    // categories (shape, colour, big stone, small stones), the item bar that slides in from below, the small
    // stone's options panel, the trash can and the small stones' tutorial. Locked on a new save.
    static class Ring
    {
        // The small stones' space (RingManager.RingStoneSmallParent) sits at canvas 0,320, so its point x,y is
        // the world point x/128, 2.5 + y/128.
        const float StonesY = 320;
        // The ring's width in canvas units; the photo room scales the small stones from it.
        internal const float Width = 440;
        static readonly Vector3 BarOn = new Vector3(0, -470, 0), BarOff = new Vector3(0, -900, 0);
        static readonly Vector3 OptionsOn = new Vector3(0, -60, 0), OptionsOff = new Vector3(-800, -60, 0);

        public static void Build()
        {
            var data = Assets.Load<_data_ring_string>("RingNew");
            var canvas = Shared.Begin();
            var reset = Ui.Button("Reset", canvas, -280, 580, 100, 100);
            var shuffle = Ui.Button("Shuffle", canvas, -150, 580, 100, 100);
            Shared.Done(canvas);

            var ring = Ui.Node("Ring", canvas, 0, 230, Width, Width).transform;
            var ringBase = Ui.Image("RingBase", ring, null, 0, 0, Width, Width);
            var ringTop = Ui.Image("RingTop", ring, null, 0, 0, Width, Width);
            var bigStone = Ui.Image("RingStoneBig", ring, null, 0, 190, 120, 120);
            var stones = Ui.Node("RingStoneSmallParent", ring, 0, StonesY - 230, 320, 70).transform;
            var dummy = Ui.Image("DummyImage", stones, null, 0, 0, 40, 40, false);
            dummy.raycastTarget = false;
            var trashCan = Ui.Image("TrashCan", canvas, "Ring/TrashCan", 280, 100, 100, 100).transform;

            OptionsPanel(canvas);
            var main = MainButtons(canvas);
            var bar = SecondaryBar(canvas, data, dummy.transform, out var navigation);

            // RingManager wakes after the item bar, whose RingSecondaryControler its Awake reads.
            var prefab = Ui.Image("SmallStone", canvas, null, 0, 0, 40, 40).gameObject;
            prefab.Add<SmallStoneScript>();
            var manager = new GameObject("RingManager").Add<RingManager>(m =>
            {
                m.RingBase = ringBase;
                m.RingTop = ringTop;
                m.RingStoneBig = bigStone;
                m.RingStoneSmallParent = stones;
                m.RingData = data;
                m.SmallStonePrefab = Engine.MakePrefab(prefab);
                m.TrashCan = trashCan;
                m.Reset = reset;
            });
            reset.onClick.AddListener(manager.ResetScene);
            shuffle.onClick.AddListener(manager.Shuffle);

            var tutorial = Tutorial(canvas, navigation, main);
            Shared.SceneLock(canvas);
            Shared.End(canvas);
            // The tutorial lifts the ring and the item bar over its black fade and puts them back in place.
            tutorial.RingScene = new[] { ring, bar.transform }.Select(t => new TutorialManager.MovingObject
            {
                Object = t.gameObject,
                OriginalParent = canvas,
                ChildIndex = t.GetSiblingIndex(),
            }).ToList();
        }

        // The categories: ButtonIndex 1 shape, 2 colour, 3 big stone, 4 small stones.
        static List<Button> MainButtons(Transform canvas)
        {
            var node = Ui.Node("MainButtons", canvas, 0, -250, 720, 160).transform;
            var names = new[] { "Shape", "Color", "BigStone", "SmallStones" };
            var buttons = new List<Button>();
            for (int i = 0; i < names.Length; i++)
            {
                int index = i + 1;
                var button = Ui.Button(names[i], node, -255 + 170 * i, 0, 150, 140, sprite: "Ring/MainButtons/" + names[i]);
                button.gameObject.Add<RingMainButtonDelegate>(d => d.ButtonIndex = index);
                buttons.Add(button);
            }
            node.gameObject.Add<RingMainButtonController>(c =>
            {
                c.MainButtons = buttons.Select(b => b.GetComponent<Image>()).ToList();
                c.OnMaterial = new Material { name = "ButtonOn" };
            });
            return buttons;
        }

        // The item bar: eight items in a strip that the arrows scroll (the strip is 380 units wider than its view),
        // the glow behind the selected item, sliding in from below the screen.
        static GameObject SecondaryBar(Transform canvas, _data_ring_string data, Transform dummy, out SecondaryButtonsNavigation navigation)
        {
            var bar = Ui.Image("SecondaryButtons", canvas, "Ring/Bar", BarOff.x, BarOff.y, 720, 180);
            var left = Ui.Button("Left", bar.transform, -325, 0, 50, 120);
            var right = Ui.Button("Right", bar.transform, 325, 0, 50, 120);
            var view = Ui.Node("Scroll", bar.transform, 0, 0, 580, 150);
            view.Add<RectMask2D>();
            var content = Ui.Node("Content", view.transform, 0, 0, 960, 120).transform;
            var glow = Ui.Image("Glow", content, "Ring/Glow", 0, 0, 130, 130, false);
            glow.raycastTarget = false;
            var buttons = new List<Button>();
            for (int i = 0; i < 8; i++)
            {
                int index = i + 1;
                var button = Ui.Button("Item" + index, content, -230 + 120 * i, 0, 110, 110);
                Ui.Image("Lock", button.transform, null, 35, 35, 40, 40, false);
                button.gameObject.Add<RingSecondaryDelegate>(d => d.ButtonIndex = index);
                buttons.Add(button);
            }
            var scroll = view.Add<ScrollRect>(s =>
            {
                s.content = (RectTransform)content;
                // The strip moves with the arrows only, so a small stone dragged out of it leaves it in place.
                s.horizontal = false;
                s.vertical = false;
            });
            var animator = bar.gameObject.Add<Animator>(a =>
            {
                a.clips["RingSecondaryAnimationOn"] = Ui.Move(bar.transform, BarOff, BarOn, 0.5f);
                a.clips["RingSecondaryAnimationOff"] = Ui.Move(bar.transform, BarOn, BarOff, 0.5f);
            });
            bar.gameObject.Add<RingSecondaryControler>(c =>
            {
                c.SecondaryButtons = buttons;
                c.content = content;
                c.RingData = data;
                c.Glow = glow.transform;
                c.DummyPiatra = dummy;
                c.SecondaryButtonsAnimator = animator;
                c.SecondaryButtonsScrollRect = scroll;
            });
            navigation = bar.gameObject.Add<SecondaryButtonsNavigation>(n =>
            {
                n.DirectionOfTravel = SecondaryButtonsNavigation.DirectionsOfTravel.Horizontal;
                n.UpOrLeft = left;
                n.DownOrRight = right;
                n.content = content;
                n.AmountToMove = 240;
                n.Scroll = scroll;
            });
            return bar.gameObject;
        }

        // The selected small stone's options: its preview, scale, rotation and the four arrows (tap or hold). The
        // panel slides in from the left and is off (inactive) once it has slid out.
        static OptiuniPietreController OptionsPanel(Transform canvas)
        {
            var node = Ui.Node("StoneOptions", canvas, 0, 0, 720, 200);
            var panel = Ui.Image("Panel", node.transform, "Ring/OptionsPanel", OptionsOff.x, OptionsOff.y, 720, 200, false);
            var p = panel.transform;
            var preview = Ui.Image("Preview", p, null, -280, 0, 64, 64);
            Button Arrow(string name, float x, float y, OptiuniPietreController.Directions direction)
            {
                var button = Ui.Button(name, p, x, y, 80, 80);
                button.gameObject.Add<MoveStonesScript>(m => m.Direction = direction);
                return button;
            }
            var animator = node.Add<Animator>(a =>
            {
                Animator.Clip on = Ui.Move(p, OptionsOff, OptionsOn, 0.3f), off = Ui.Move(p, OptionsOn, OptionsOff, 0.3f);
                var slideIn = on.sample;
                on.sample = t => { panel.gameObject.SetActive(true); slideIn(t); };
                off.atEnd = () => panel.gameObject.SetActive(false);
                a.clips["StoneOptionsOn"] = on;
                a.clips["StoneOptionsOff"] = off;
                a.boolStates["isOn=True"] = "StoneOptionsOn";
                a.boolStates["isOn=False"] = "StoneOptionsOff";
            });
            return node.Add<OptiuniPietreController>(o =>
            {
                o.PanelAnimator = animator;
                o.TargetImage = preview;
                o.ZoomInBtn = Ui.Button("ZoomIn", p, -160, 45, 80, 80);
                o.ZoomOutBtn = Ui.Button("ZoomOut", p, -160, -45, 80, 80);
                o.RotateLeftBtn = Ui.Button("RotateLeft", p, -60, 45, 80, 80);
                o.RotateRightBtn = Ui.Button("RotateRight", p, -60, -45, 80, 80);
                o.MoveUpBtn = Arrow("MoveUp", 150, 55, OptiuniPietreController.Directions.Up);
                o.MoveDownBtn = Arrow("MoveDown", 150, -55, OptiuniPietreController.Directions.Down);
                o.MoveLeftBtn = Arrow("MoveLeft", 60, 0, OptiuniPietreController.Directions.Left);
                o.MoveRightBtn = Arrow("MoveRight", 240, 0, OptiuniPietreController.Directions.Right);
            });
        }

        // The small stones' tutorial: a black fade, a hand dragging a stone from the bar onto the ring in a loop
        // whose every end calls Counter (the close button after the first, the end after the third).
        static TutorialManager Tutorial(Transform canvas, SecondaryButtonsNavigation navigation, List<Button> main)
        {
            var node = Ui.Node("Tutorial", canvas, 0, 0, 720, 1280).transform;
            var fade = Ui.Panel("BlackFade", node, "UI/Black", false);
            var inactiveParent = Ui.Node("InactiveParent", node, 0, 0, 720, 1280);
            var hand = Ui.Image("Hand", node, "Ring/Tutorial/Hand", 0, 0, 100, 100, false);
            hand.raycastTarget = false;
            var close = Ui.Button("CloseAnimationBtn", node, 280, 450, 100, 100);
            close.gameObject.SetActive(false);
            Vector3 from = new Vector3(-230, BarOn.y, 0), to = new Vector3(0, StonesY, 0);
            var tutorial = node.gameObject.Add<TutorialManager>();
            node.gameObject.Add<Animator>(a =>
            {
                a.clips["TutorialBlackFade"] = new Animator.Clip
                {
                    length = 0.5f,
                    sample = t =>
                    {
                        fade.gameObject.SetActive(true);
                        fade.color = new Color(0, 0, 0, 0.7f * t);
                    },
                };
                a.clips["RingTutorialAnim"] = new Animator.Clip
                {
                    length = 1.5f,
                    loop = true,
                    sample = t =>
                    {
                        hand.gameObject.SetActive(true);
                        hand.transform.localPosition = Vector3.Lerp(from, to, t);
                    },
                    atEnd = tutorial.Counter,
                };
                a.clips["TutorialOff"] = new Animator.Clip
                {
                    length = 0.5f,
                    sample = t =>
                    {
                        hand.gameObject.SetActive(false);
                        fade.color = new Color(0, 0, 0, 0.7f * (1 - t));
                    },
                    atEnd = () => fade.gameObject.SetActive(false),
                };
            });
            tutorial.SBN = navigation;
            tutorial.InactiveParent = inactiveParent;
            tutorial.CloseAnimationBtn = close;
            tutorial.ButtonsToBeInactive = main.Concat(new[] { navigation.UpOrLeft, navigation.DownOrRight }).ToList();
            tutorial.NailScene = new List<TutorialManager.MovingObject>();
            return tutorial;
        }
    }
}
