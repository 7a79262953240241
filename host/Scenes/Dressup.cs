/*
 * Builds the three dressup scenes from one method, with the Look for the build index supplying the
 * data asset, the sprite folder, the zoom pans and the shoe lists. The data asset sets the counts:
 * one character layer and one category button per decal after the first, and one item button per
 * CategoryNo. Everything built here is passed into the dressup controllers and the manager, and
 * the camera, fade and button animators are filled with clips made here. The Shots and Parts
 * tables give both the camera's zoom targets and the particle positions for each category.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using Zoom = CameraController.AnimationStates;

namespace Host.Scenes
{
    // Build indices 2 "DressupMireasa" (bride), 3 "DressupMire" (groom) and 4 "DressupBridesMaind" (bridesmaid):
    // the character with a layer a category, the category buttons in pages at the bottom, the item list that
    // slides in on the right with its arrows, the zoom buttons on the left, and Reset, Shuffle and Done.
    static class Dressup
    {
        // What differs between the three scene files.
        class Look
        {
            /// <summary>
            /// Data is the asset name, Folder the sprite folder; Skirt is the index of the layer
            /// that fades together with layer 1 while zoomed.
            /// </summary>
            public string Data, Folder;
            public int Skirt;
            /// <summary>
            /// Category button index (counting from 1) to the zoom it pans to; categories not
            /// listed stay zoomed out.
            /// </summary>
            public Dictionary<int, Zoom> Pans;
            /// <summary>
            /// Passed to the manager as DressIndexToHideOnShoes and FustaIndexToHideOnShoes.
            /// </summary>
            public int[] DressesOverShoes, SkirtsOverShoes;
        }

        /// <summary>
        /// Keyed by build index; Build with any index other than 2, 3 or 4 throws, because the
        /// dictionary indexer finds no key.
        /// </summary>
        static readonly Dictionary<int, Look> Looks = new Dictionary<int, Look>
        {
            [2] = new Look
            {
                Data = "BrideDressupNew", Folder = "Bride", Skirt = 2,
                Pans = new Dictionary<int, Zoom> { [1] = Zoom.ZoomedInHead, [5] = Zoom.ZoomedInHead, [6] = Zoom.ZoomedInHead, [10] = Zoom.ZoomedInHead, [7] = Zoom.ZoomedInPantofi, [11] = Zoom.ZoomedInBuchet, [12] = Zoom.ZoomedInPoseta },
                DressesOverShoes = new[] { 0, 1, 2, 3 }, SkirtsOverShoes = new[] { 0, 1 },
            },
            [3] = new Look
            {
                Data = "GroomDressupNew", Folder = "Groom", Skirt = 3,
                Pans = new Dictionary<int, Zoom> { [1] = Zoom.ZoomedInHead, [7] = Zoom.ZoomedInPantofi },
                DressesOverShoes = new int[0], SkirtsOverShoes = new int[0],
            },
            [4] = new Look
            {
                Data = "BridesMaidDressupNew", Folder = "Bridesmaid", Skirt = 3,
                Pans = new Dictionary<int, Zoom> { [1] = Zoom.ZoomedInHead, [5] = Zoom.ZoomedInHead, [6] = Zoom.ZoomedInPosetaBrideMaid, [7] = Zoom.ZoomedInPantofi, [8] = Zoom.ZoomedInBuchet },
                DressesOverShoes = new[] { 0, 2, 4 }, SkirtsOverShoes = new[] { 1 },
            },
        };

        // Where the camera looks when zoomed on each part (world units), and its size there.
        static readonly Dictionary<string, (Vector3 at, float size)> Shots = new Dictionary<string, (Vector3, float)>
        {
            // z is -10 for every shot, as at rest, so only x, y and the size change.
            // "PantofiPers2" has no entry in Parts, so it only gets camera clips.
            ["Head"] = (new Vector3(0, 3.4f, -10), 2),
            ["Buchet"] = (new Vector3(-1.2f, -0.2f, -10), 2.5f),
            ["Poseta"] = (new Vector3(1.2f, -0.2f, -10), 2.5f),
            ["PosetaBrideMaid"] = (new Vector3(1, -0.6f, -10), 2.5f),
            ["Pantofi"] = (new Vector3(0, -3.4f, -10), 2),
            ["PantofiPers2"] = (new Vector3(0, -3.2f, -10), 2.2f),
        };

        /// <summary>
        /// Maps each zoom state to its Shots key; every state used in the Pans tables is listed, so
        /// Parts[state] below always finds a key.
        /// </summary>
        static readonly Dictionary<Zoom, string> Parts = new Dictionary<Zoom, string>
        {
            [Zoom.ZoomedInHead] = "Head", [Zoom.ZoomedInBuchet] = "Buchet", [Zoom.ZoomedInPoseta] = "Poseta",
            [Zoom.ZoomedInPosetaBrideMaid] = "PosetaBrideMaid", [Zoom.ZoomedInPantofi] = "Pantofi",
        };

        public static void Build(int buildIndex)
        {
            var look = Looks[buildIndex];
            var data = Assets.Load<_data_new_string>(look.Data);
            // The first decal gets no layer: for example 13 decals give 12 categories.
            int categories = data.Decals.Count - 1;
            var canvas = Shared.Begin();
            var camera = Camera.main;

            // The character: the body, the bride's makeup or the groom's overlays, and a layer a category.
            var character = Ui.Node("Character", canvas, 0, 40, 600, 1100);
            Ui.Image("Body", character.transform, look.Folder + "/Body", 0, 0, 600, 1100).raycastTarget = false;
            var statics = new List<Image>();
            // The bride's eight makeup layers are created before the category layers and the
            // groom's overlays after them, so they come earlier or later among the character's
            // children.
            if (buildIndex == 2)
                for (int i = 0; i < 8; i++) statics.Add(Layer("Makeup" + i, character.transform, false));
            var layers = Enumerable.Range(0, categories).Select(i => Layer("Layer" + i, character.transform)).ToList();
            if (buildIndex == 3)
                statics.AddRange(new[] { Layer("Overlay1", character.transform, false), Layer("Overlay4", character.transform, false) });

            var mainController = new GameObject("MainButtonController").Add<MainButtonControllerDressup>(c => c.OnMaterial = new Material { name = "Selected" });

            // The item list, in from the right: its scroll holds a viewport whose children are the glow and the content.
            var items = Ui.Image("Items", canvas, "Dressup/ItemsPanel", 560, 40, 180, 800);
            var list = Ui.Node("List", items.transform, 0, 0, 160, 600).Add<ScrollRect>(r => r.horizontal = false);
            var viewport = Ui.Node("Viewport", list.transform, 0, 0, 160, 600);
            viewport.Add<RectMask2D>();
            var glow = Ui.Image("Glow", viewport.transform, "Dressup/Glow", 0, 225, 150, 150, false);
            glow.raycastTarget = false;
            // One 150-unit row per item: with four items the content is 600 high and the items sit
            // at y 225, 75, -75 and -225, the first at the top of the 600-unit viewport.
            var content = (RectTransform)Ui.Node("Content", viewport.transform, 0, 0, 160, 150 * data.CategoryNo).transform;
            list.content = content;
            var itemButtons = new List<SecondaryButtonsDelegateDressup>();
            for (int i = 0; i < data.CategoryNo; i++)
            {
                var button = Ui.Button("Item" + i, content, 0, 225 - 150 * i, 140, 140);
                Ui.Image("Lock", button.transform, null, 45, 45, 64, 64, false);
                itemButtons.Add(button.gameObject.Add<SecondaryButtonsDelegateDressup>());
            }
            var itemsAnimator = items.gameObject.Add<Animator>(a =>
            {
                // The list slides from x 560 to 280 in 0.4 s when shown and back when hidden.
                a.clips["SecOn"] = Ui.Move(items.transform, new Vector3(560, 40, 0), new Vector3(280, 40, 0), 0.4f);
                a.clips["SecOff"] = Ui.Move(items.transform, new Vector3(280, 40, 0), new Vector3(560, 40, 0), 0.4f);
            });
            items.gameObject.Add<SecondaryButtonsControllerDressup>(c =>
            {
                c.SecondaryButtons = itemButtons;
                c.SecondaryButtonsAnimator = itemsAnimator;
                c.SecondaryButtonsScrollRect = list;
                c.SceneData = data;
                c.Glow = glow.transform;
            });
            var up = Ui.Button("Up", items.transform, 0, 350, 100, 60);
            var down = Ui.Button("Down", items.transform, 0, -350, 100, 60);
            items.gameObject.Add<SecondaryButtonsNavigation>(n =>
            {
                n.DirectionOfTravel = SecondaryButtonsNavigation.DirectionsOfTravel.Vertical;
                n.UpOrLeft = up;
                n.DownOrRight = down;
                n.content = content;
                n.Scroll = list;
                // One arrow press moves 300 units, two item rows.
                n.AmountToMove = 300;
                n.ViewportError = 10;
            });

            // The zoom buttons: the toggle, and zoom in and out that come in beside it.
            var zoom = Ui.Node("Zoom", canvas);
            var toggle = Ui.Button("Toggle", zoom.transform, -290, 300);
            // The zoom toggle starts not interactable.
            toggle.interactable = false;
            var zoomPair = Ui.Node("Buttons", zoom.transform, -520, 0);
            var zoomIn = Ui.Button("In", zoomPair.transform, 0, 170);
            var zoomOut = Ui.Button("Out", zoomPair.transform, 0, 40);
            var zoomAnimator = zoom.Add<Animator>(a =>
            {
                // The zoom pair slides from x -520 to -290; the bool states play Show when isOn
                // turns true and Hide when it turns false.
                a.clips["Show"] = Ui.Move(zoomPair.transform, new Vector3(-520, 0, 0), new Vector3(-290, 0, 0), 0.5f);
                a.clips["Hide"] = Ui.Move(zoomPair.transform, new Vector3(-290, 0, 0), new Vector3(-520, 0, 0), 0.5f);
                a.boolStates["isOn=True"] = "Show";
                a.boolStates["isOn=False"] = "Hide";
            });
            zoom.Add<ZoomButtonsController>(z =>
            {
                z.ZoomToggleAnimationButton = toggle;
                z.ZoomInBtn = zoomIn;
                z.ZoomOutBtn = zoomOut;
                z.ZoomButtonsAnim = zoomAnimator;
            });

            // The categories in pages of four; a category's button index counts from 1.
            var bar = Ui.Image("Categories", canvas, "Dressup/CategoriesBar", 0, -560, 720, 160);
            // The page count is rounded up: 13 categories give (13 + 3) / 4 = 4 pages and a
            // content 2880 wide.
            var pages = (RectTransform)Ui.Node("Content", bar.transform, 0, 0, 720 * ((categories + 3) / 4), 160).transform;
            bar.gameObject.Add<ScrollRect>(r => { r.content = pages; r.vertical = false; });
            bar.gameObject.Add<RectMask2D>();
            var scroll = bar.gameObject.Add<HorizontalScrollSnap>();
            var mainButtons = new List<MainButtonDelegateDressup>();
            for (int i = 0; i < categories; i++)
            {
                // A new page starts at each fourth category; the others reuse page i / 4, which is
                // the content's child at that index because only pages are added to it. Buttons
                // sit at x -270, -90, 90 and 270.
                var page = i % 4 == 0 ? Ui.Node("Page" + i / 4, pages, 720 * (i / 4), 0, 720, 160).transform : pages.GetChild(i / 4);
                var button = Ui.Button("Category" + i, page, -270 + 180 * (i % 4), 0, 160, 140, sprite: look.Folder + "/Categories/" + i);
                // Looked up by i + 1 because button indices count from 1: for the bride, i = 5 is
                // button 6, which pans to the head.
                bool pan = look.Pans.TryGetValue(i + 1, out var state);
                mainButtons.Add(button.gameObject.Add<MainButtonDelegateDressup>(b =>
                {
                    b.ButtonIndex = i + 1;
                    b.hasPan = pan;
                    b.AnimationState = pan ? state : Zoom.ZoomedOut;
                }));
            }
            mainController.MainButtons = mainButtons;

            var reset = Ui.Button("Reset", canvas, -280, 580, 100, 100);
            var manager = new GameObject("DressupManager").Add<DressupManager>(m =>
            {
                m.DressupData = data;
                // Only the bride's scene gets the makeup data.
                m.MakeupData = buildIndex == 2 ? Assets.Load<_data_new_string>("BrideMakeupBigNew") : null;
                m.ModifImages = layers;
                m.StaticImages = statics;
                m.Reset = reset;
                m.Scroll = scroll;
                m.DressIndexToHideOnShoes = look.DressesOverShoes.ToList();
                m.FustaIndexToHideOnShoes = look.SkirtsOverShoes.ToList();
            });
            var shuffle = Ui.Button("Shuffle", canvas, -160, 580, 100, 100, manager.Shuffle);
            var done = Shared.Done(canvas);

            // The camera zooms with its own clips; the universal buttons and the dress and skirt fade with theirs.
            var universal = Ui.Node("UniversalButtons", canvas).Add<Animator>(a =>
            {
                var images = new[] { reset, shuffle, done }.Select(b => b.GetComponent<Image>()).ToArray();
                a.clips["UnivButtonFadeOut"] = Ui.Fade(1, 0, 0.5f, images);
                a.clips["UnivButtonFadeIn"] = Ui.Fade(0, 1, 0.5f, images);
            });
            var fade = character.Add<Animator>(a =>
            {
                // Clip names give the alpha of each state: Off is 1, HOn 0.5 and On 0.2, so
                // "HOn-On" fades from 0.5 to 0.2.
                var images = new[] { layers[1], layers[look.Skirt] };
                foreach (var (name, from, to) in new[] { ("Off-HOn", 1f, 0.5f), ("HOn-On", 0.5f, 0.2f), ("On-HOn", 0.2f, 0.5f), ("On-Off", 0.2f, 1f), ("HOn-Off", 0.5f, 1f) })
                    a.clips[name] = Ui.Fade(from, to, 0.5f, images);
            });
            var cameraAnimator = camera.gameObject.Add<Animator>(a =>
            {
                foreach (var shot in Shots)
                {
                    // The rest view is at (0, 0, -10) with size 5, ten world units tall, matching
                    // the 1280-unit canvas at 1/128.
                    a.clips["ZoomIn" + shot.Key] = CameraMove(camera, (new Vector3(0, 0, -10), 5), shot.Value);
                    a.clips["ZoomOut" + shot.Key] = CameraMove(camera, shot.Value, (new Vector3(0, 0, -10), 5));
                }
            });
            camera.gameObject.Add<CameraController>(c =>
            {
                c.UniversalButtonsAnimator = universal;
                c.RochiiFusteAnimator = fade;
                // Inverts the pans for one zoom state: for the bride, ZoomedInHead gives buttons
                // 1, 5, 6 and 10.
                List<int> Pans(Zoom state) => look.Pans.Where(p => p.Value == state).Select(p => p.Key).ToList();
                c.ZoomHeadIndexes = Pans(Zoom.ZoomedInHead);
                c.ZoomBuchetIndexes = Pans(Zoom.ZoomedInBuchet);
                c.ZoomPosetaIndexes = Pans(Zoom.ZoomedInPoseta);
                c.ZoomPosetaBrideMaidIndexes = Pans(Zoom.ZoomedInPosetaBrideMaid);
                c.ZoomPantofiIndexes = Pans(Zoom.ZoomedInPantofi);
            });

            // Particles over the part of the body that a category dresses.
            var particles = GameObject.Find("Particles").GetComponent<ParticleManager>();
            // One position per button 1..categories: the shot's point without z when the category
            // pans, else (0, 0.5). For the bride, button 7 gives (0, -3.4).
            particles.SpawnPositions = Enumerable.Range(1, categories).Select(b =>
                look.Pans.TryGetValue(b, out var state) ? (Vector2)Shots[Parts[state]].at : new Vector2(0, 0.5f)).ToList();
            particles.SpawnSizes = Enumerable.Repeat(1f, categories).ToList();

            // Only the bridesmaid scene gets the scene lock.
            if (buildIndex == 4) Shared.SceneLock(canvas);
            Shared.End(canvas);
        }

        static Image Layer(string name, Transform character, bool active = true)
        {
            var image = Ui.Image(name, character, null, 0, 0, 600, 1100, active);
            image.raycastTarget = false;
            return image;
        }

        /// <summary>
        /// Position and size move linearly over 0.5 s: halfway into "Head" the camera is at (0,
        /// 1.7, -10) with size 3.5.
        /// </summary>
        static Animator.Clip CameraMove(Camera camera, (Vector3 at, float size) from, (Vector3 at, float size) to) => new Animator.Clip
        {
            length = 0.5f,
            sample = t =>
            {
                camera.transform.position = Vector3.Lerp(from.at, to.at, t);
                camera.orthographicSize = from.size + (to.size - from.size) * t;
            }
        };
    }
}
