/*
 * Builds the makeup scene: the managers first, then the bride's face and hair images handed to the
 * makeup manager, eight makeup category buttons on the left and four hair buttons on the right
 * under one controller, the remover sponge, the item panel, Reset and Shuffle, and the particle
 * positions. The makeup categories use the makeup data and the hair buttons carry the dressup
 * data, so one manager holds both assets. CategoryButton, Tool and ItemPanel build the parts with
 * their animators and clips.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    // Build index 1: makeup and hair. The bride's face (makeup layers) and hair, the category buttons (makeup on the
    // left, the bride's hair and accessories on the right), the item panel, the makeup remover, Shuffle and Reset.
    // The face spans world x -1..1, y 1..3.
    static class Makeup
    {
        /// <summary>
        /// Category indices in the dressup data used as hair buttons, in button order from the top.
        /// </summary>
        static readonly int[] HairCategories = { 0, 5, 4, 9 };

        public static void Build()
        {
            var canvas = Shared.Begin();
            var makeupData = Assets.Load<_data_new_string>("BrideMakeupBigNew");
            var dressupData = Assets.Load<_data_new_string>("BrideDressupNew");

            var details = new GameObject("ButtonsDetails").Add<ButtonsDetails>();
            new GameObject("SwipeTrail").Add<SwipeTrail>();
            var manager = new GameObject("MakeupManager").Add<MakeupManager>(m =>
            {
                m.MakeupData = makeupData;
                m.DressupData = dressupData;
                // One slot per makeup category, all starting empty.
                m.DrawTextures = Enumerable.Repeat<Texture2D>(null, 8).ToList();
            });
            details.makeupManager = manager;

            Ui.Panel("Background", canvas, "Makeup/Background");
            var bride = Ui.Node("Bride", canvas, 0, 0, 720, 1280).transform;
            Ui.Image("Body", bride, "Makeup/Bride", 0, -100, 420, 1000);
            // Centred at canvas y 256 with size 256; at 1/128 that is world x -1..1, y 1..3, the
            // face.
            manager.MakeupImages = Enumerable.Range(0, 8).Select(i => Ui.Image("Face" + i, bride, null, 0, 256, 256, 256, false)).ToList();
            var hair = new Image[12];
            // A twelve-slot list indexed by dressup category, where only slots 0, 5, 4 and 9 hold
            // images and the rest are null.
            foreach (int c in HairCategories) hair[c] = Ui.Image("Hair" + c, bride, null, 0, 300, 400, 500, false);
            manager.DressupImages = hair.ToList();

            var controller = Ui.Node("Categories", canvas, 0, 0, 720, 1280).Add<MainBtnController>();
            controller.MainButtons = new List<MainBtnDelegate>();
            for (int i = 0; i < 8; i++)
            {
                // Rows 110 apart from y 450 down to -320.
                var button = CategoryButton("Makeup" + i, controller.transform, -300, 450 - 110 * i, 100, 100);
                button.ButtonArrayIndex = i;
                // Only categories 3 to 7 get a drag tool; 0 to 2 have none.
                if (i >= 3) Tool(button, 0, "Makeup/Tools/" + i + "_0", 40, 100);
                controller.MainButtons.Add(button);
            }
            for (int i = 0; i < 4; i++)
            {
                var button = CategoryButton("Hair" + HairCategories[i], controller.transform, 300, 450 - 110 * i, 100, 100);
                button.ButtonArrayIndex = HairCategories[i];
                // The hair buttons index the dressup data instead of the makeup data.
                button.AdditionalSceneData = dressupData;
                controller.MainButtons.Add(button);
            }

            var remover = Ui.Node("Remover", canvas, 300, -100, 100, 100).Add<DemachiantScript>();
            remover.DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1);
            remover.DragAndDropItem = Ui.Image("Sponge", remover.transform, "Makeup/Remover", 0, 0, 100, 100).transform;
            // The sponge starts tinted with the disabled colour.
            remover.DragAndDropItem.GetComponent<Image>().color = remover.DisabledColor;

            // The panel slides up to y -540; its content is not needed here.
            ItemPanel(canvas, -540, out _);

            manager.ResetBtn = Ui.Button("Reset", canvas, 160, 580, 100, 100);
            // Shuffle goes through MakeupManager.instance, looked up when the button is tapped.
            Ui.Button("Shuffle", canvas, 40, 580, 100, 100, () => MakeupManager.instance.Shuffle());
            Shared.Done(canvas);

            var particles = GameObject.Find("Particles").GetComponent<ParticleManager>();
            // Overwrites the first twelve positions, so the list must already hold at least
            // twelve: makeup 0..7 at the face centre (0, 2), the rest higher at (0, 3).
            for (int i = 0; i < 12; i++) particles.SpawnPositions[i] = i < 8 ? new Vector2(0, 2) : new Vector2(0, 3);
            Shared.End(canvas);
        }

        // A category button: its animator shows the selection (isOn) and plays "Wobble" on the tool.
        internal static MainBtnDelegate CategoryButton(string name, Transform parent, float x, float y, float w, float h)
        {
            var button = Ui.Button(name, parent, x, y, w, h);
            var animator = button.gameObject.Add<Animator>();
            // Selected grows the button from 1 to 1.1 times its size in 0.25 s and Deselected
            // shrinks it back.
            animator.clips["Selected"] = new Animator.Clip { length = 0.25f, sample = t => button.transform.localScale = Vector3.one * (1 + 0.1f * t) };
            animator.clips["Deselected"] = new Animator.Clip { length = 0.25f, sample = t => button.transform.localScale = Vector3.one * (1.1f - 0.1f * t) };
            animator.boolStates["isOn=True"] = "Selected";
            animator.boolStates["isOn=False"] = "Deselected";
            return button.gameObject.Add<MainBtnDelegate>(b =>
            {
                b.ButtonAnimator = animator;
                b.WobbleAnimName = "Wobble";
            });
        }

        // The drag tool of a painted category: "Tool" (with its canvas) holds the tool's image and its tip ("Tip"),
        // at the button's centre, so a drag from the button takes the tip to the drag's end point.
        internal static void Tool(MainBtnDelegate button, float x, string sprite, float w, float h)
        {
            var tool = Ui.Node("Tool", button.transform, x, 0, w, h);
            tool.Add<Canvas>();
            Ui.Image("ToolImage", tool.transform, sprite, 0, 0, w, h);
            button.DragParent = tool.transform;
            // The tip starts at the tool's centre, so whatever follows the tip follows the drag.
            button.Varf = Ui.Node("Tip", tool.transform, 0, 0, 10, 10).transform;
            // The rest rotation is kept so the wobble can end exactly there.
            var rotation = Quaternion.identity;
            button.ButtonAnimator.clips["Wobble"] = new Animator.Clip
            {
                length = 0.5f,
                sample = t => { if (t < 1) tool.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 10 * (float)System.Math.Sin(t * System.Math.PI * 4))); },
                atEnd = () => tool.transform.localRotation = rotation,
            };
        }

        // The item panel: slides in from below to y (canvas units), eight item buttons ("Item0".."Item7", each with
        // its lock icon) on "Content", and the glow under the selected one.
        internal static SecondaryBtnController ItemPanel(Transform canvas, float y, out Transform content)
        {
            // Starts at y -800, below the canvas bottom at -640, so it is hidden until SecOn.
            var panel = Ui.Image("Items", canvas, "UI/ItemPanel", 0, -800, 720, 110);
            var animator = panel.gameObject.Add<Animator>();
            animator.clips["SecOn"] = Ui.Move(panel.transform, new Vector3(0, -800, 0), new Vector3(0, y, 0), 0.5f);
            animator.clips["SecOff"] = Ui.Move(panel.transform, new Vector3(0, y, 0), new Vector3(0, -800, 0), 0.5f);
            content = Ui.Node("Content", panel.transform, 0, 0, 700, 100).transform;
            var glow = Ui.Image("Glow", content, "UI/Glow", 0, 0, 96, 96, false);
            glow.raycastTarget = false;
            var buttons = new List<SecondaryBtnDelegate>();
            for (int i = 0; i < 8; i++)
            {
                // Items 84 apart from x -294 to 294, leaving 8 units between the 76-wide buttons.
                var item = Ui.Button("Item" + i, content, -294 + 84 * i, 0, 76, 76);
                var lockIcon = Ui.Image("Lock", item.transform, null, 24, 24, 32, 32, false);
                lockIcon.raycastTarget = false;
                buttons.Add(item.gameObject.Add<SecondaryBtnDelegate>());
            }
            return panel.gameObject.Add<SecondaryBtnController>(c =>
            {
                c.SecondaryButtons = buttons;
                c.SecondaryButtonsAnimator = animator;
                c.Glow = glow.transform;
            });
        }
    }
}
