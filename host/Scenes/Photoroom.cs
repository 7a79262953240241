using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host.Scenes
{
    // Build index 7: the photo room. The groom ("Mire"), the bride ("Mireasa", with her left hand, its nails
    // and the ring) and the bridesmaid ("Pers2") stand side by side under "Characters" and can be dragged; the
    // character button opens the list of toggles that show or hide them; SnapShot takes a photo for the album.
    static class Photoroom
    {
        // The photo room's ring is RingSize wide, so the small stones, placed in the ring scene's units, are
        // scaled down from its ring's width to fit it.
        const float RingSize = 80;

        public static void Build()
        {
            var canvas = Shared.Begin(unlockPanels: false);
            var fade = new List<Image> { Ui.Panel("Background", canvas, "Photoroom/Background") };

            var characters = Ui.Node("Characters", canvas, 0, 0, 720, 1280).transform;
            var groom = Character("Mire", characters, -240);
            var groomImages = Layers("Groom", groom, 8);
            groomImages.Add(Ui.Image("GroomOverlay8", groom, null, 0, 0, 240, 900, false));
            groomImages.Add(Ui.Image("GroomOverlay9", groom, null, 0, 0, 240, 900, false));
            var bride = Character("Mireasa", characters, 0);
            var brideDressup = Layers("Dressup", bride, 12);
            var brideMakeup = Layers("Makeup", bride, 8);
            var hand = Ui.Image("Hand", bride, "Photoroom/BrideHand", 60, -60, 120, 120).transform;
            var nails = Enumerable.Range(0, 3).Select(i => Ui.Image("Nail" + i, hand, null, -30 + i * 30, 40, 24, 36, false)).ToList();
            var ring = Ui.Image("Ring", bride, null, 60, -60, RingSize, RingSize);
            var bigStone = Ui.Image("BigStone", ring.transform, null, 0, 20, 32, 32, false);
            var smallStones = Ui.Node("SmallStones", ring.transform, 0, 0, RingSize, RingSize).transform;
            smallStones.localScale = Vector3.one * (RingSize / Ring.Width);
            var sparkle = Ui.Image("Stralucire", ring.transform, null, 10, 25, 40, 40, false);
            var bridesmaid = Character("Pers2", characters, 240);
            var bridesmaidImages = Layers("Pers2", bridesmaid, 8);
            // Zooming onto the ring fades the background, the other two characters and the character button.
            fade.Add(groom.GetComponent<Image>());
            fade.AddRange(groomImages);
            fade.Add(bridesmaid.GetComponent<Image>());
            fade.AddRange(bridesmaidImages);

            var stone = Ui.Image("SmallStone", null, null, 0, 0, 48, 48);
            stone.gameObject.Add<SmallStoneScript>();
            var stonePrefab = Engine.MakePrefab(stone.gameObject);

            ring.gameObject.Add<PhotoroomRingController>(r =>
            {
                r.Straluciri = Enumerable.Range(0, 3).Select(i => Ui.Sprite("Photoroom/Stralucire" + i)).ToList();
                r.Stralucire = sparkle;
                r.FadeObjects = fade;
            });

            // The character list slides in from the left edge: closed at x -180, open at x 183.
            var charBtn = Ui.Button("CharBtn", canvas, -290, 440, 110, 110);
            fade.Add(charBtn.GetComponent<Image>());
            var listHolder = Ui.Node("CharBtnsHolder", canvas, -360, 300, 0, 0).transform;
            var list = Ui.Image("CharBtns", listHolder, "Photoroom/CharBtns", -180, 0, 360, 140);
            var onMaterial = new Material { name = "Photoroom/OnMaterial" };
            Button Toggle(string name, float x)
            {
                var button = Ui.Button(name, list.transform, x, 0, 100, 100);
                button.GetComponent<Image>().material = onMaterial;
                return button;
            }
            var mireasaBtn = Toggle("MireasaBtn", -115);
            var mireBtn = Toggle("MireBtn", 0);
            var pers2Btn = Toggle("Pers2Btn", 115);
            var listAnimator = list.gameObject.Add<Animator>(a =>
            {
                a.clips["CharBtnsOn"] = Ui.Move(list.transform, new Vector3(-180, 0, 0), new Vector3(183, 0, 0), 0.5f);
                a.clips["CharBtnsOff"] = Ui.Move(list.transform, new Vector3(183, 0, 0), new Vector3(-180, 0, 0), 0.5f);
            });

            var reset = Ui.Button("Reset", canvas, -290, 580, 100, 100);
            Ui.Button("SnapShot", canvas, 0, -560, 140, 140);
            Shared.Done(canvas);

            var frame = Ui.Node("ScreenShotFrame", canvas, 0, 0, 720, 1280);
            var holder = Ui.Panel("Holder", frame.transform, "UI/Dim", false).transform;
            var photo = Ui.Image("Photo", holder, null, 0, 60, 540, 960);
            var keep = Ui.Button("Keep", holder, 150, -520, 200, 100);
            var close = Ui.Button("Close", holder, -150, -520, 200, 100);
            frame.Add<ScreenShotFrame>(f =>
            {
                f.Holder = holder.gameObject;
                f.Photo = photo;
                f.KeepBtn = keep;
                f.CloseBtn = close;
            });

            var manager = new GameObject("PhotoShootManager").Add<PhotoShootManager>(m =>
            {
                m.BrideDressup = Assets.Load<_data_new_string>("BrideDressupNew");
                m.BrideMakeup = Assets.Load<_data_new_string>("BrideMakeupBigNew");
                m.Ring = Assets.Load<_data_ring_string>("RingNew");
                m.NailsData = Assets.Load<_data_new_string>("NailsNew");
                m.GroomDressup = Assets.Load<_data_new_string>("GroomDressupNew");
                m.Pers2Dressup = Assets.Load<_data_new_string>("BridesMaidDressupNew");
                m.BrideDressupImages = brideDressup;
                m.BrideMakeupImages = brideMakeup;
                m.BrideRingImages = new List<Image> { ring, bigStone };
                m.BrideNailsImages = nails;
                m.GroomImages = groomImages;
                m.Pers2Images = bridesmaidImages;
                m.SmallStonePrefab = stonePrefab;
                m.RingStoneSmallParent = smallStones;
                m.CharBtnsAnim = listAnimator;
                m.CharBtn = charBtn;
                m.MireasaBtn = mireasaBtn;
                m.MireBtn = mireBtn;
                m.Pers2Btn = pers2Btn;
                m.Mireasa = bride.gameObject;
                m.Mire = groom.gameObject;
                m.Pers2 = bridesmaid.gameObject;
                m.OnMaterial = onMaterial;
                m.Reset = reset;
            });
            reset.onClick.AddListener(manager.GlobalReset);
            Shared.End(canvas);
        }

        // A character that the player drags about: a body with its layers drawn over it.
        static Transform Character(string name, Transform parent, float x)
        {
            var body = Ui.Image(name, parent, "Photoroom/" + name, x, -120, 240, 900);
            body.gameObject.Add<DragAndDrop>();
            return body.transform;
        }

        // Layers the size of the character, hidden until the saves say what they show.
        static List<Image> Layers(string name, Transform character, int count) =>
            Enumerable.Range(0, count).Select(i => Ui.Image(name + i, character, null, 0, 0, 240, 900, false)).ToList();
    }
}
