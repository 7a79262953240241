/*
 * Builds the album scene: the background, one page template made into a prefab for the photos, a
 * horizontally snapping scroll that shows one page at a time, the delete confirmation panel, the
 * message dialog, and the manager that takes all of these. The panels and dialog are added after
 * the Done button, so they come later among the canvas's children.
 */
using CaptureAndSaveLib;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

namespace Host.Scenes
{
    // Build index 8: the photo album. The photos are pages of "Scroll/Content", newest first, each named after
    // its file, with its own delete button; SaveToGallery copies the shown page to the device's gallery.
    static class Album
    {
        const float PageWidth = 560, PageHeight = 900;

        public static void Build()
        {
            var canvas = Shared.Begin(unlockPanels: false);
            Ui.Panel("Background", canvas, "Album/Background");

            // The page is built with no parent and then made into a prefab, so MyAlbumManager gets
            // a template to copy for each photo.
            var page = Ui.Node("Poza", null, 0, 0, PageWidth, PageHeight);
            var foto = Ui.Image("Foto", page.transform, null, 0, 0, 480, 853);
            var delete = Ui.Button("Delete", page.transform, 220, 400, 90, 90);
            page.Add<AlbumFotoScript>(a =>
            {
                a.AlbumFoto = foto;
                a.DeleteBtn = delete;
            });
            var prefab = Engine.MakePrefab(page);

            // The scroll matches one page's size, so with the snap and the mask exactly one page
            // shows at a time.
            var scrollImage = Ui.Image("Scroll", canvas, "Album/Frame", 0, 60, PageWidth, PageHeight);
            var content = Ui.Node("Content", scrollImage.transform, 0, 0, PageWidth, PageHeight);
            var scroll = scrollImage.gameObject.Add<ScrollRect>(s =>
            {
                s.content = (RectTransform)content.transform;
                s.vertical = false;
            });
            var snap = scrollImage.gameObject.Add<HorizontalScrollSnap>();
            scrollImage.gameObject.Add<RectMask2D>();
            // AuxContent sits at the same position and size as the scroll.
            var auxContent = Ui.Node("AuxContent", canvas, 0, 60, PageWidth, PageHeight).transform;
            var saveToGallery = Ui.Button("SaveToGallery", canvas, 0, -520, 240, 120);
            Shared.Done(canvas);

            var panel = Ui.Node("DeletePhotoPanel", canvas, 0, 0, 720, 1280);
            var bg = Ui.Panel("BG", panel.transform, "UI/Dim", false);
            // The confirmation box starts inactive.
            var box = Ui.Image("Panel", panel.transform, "Album/DeletePanel", 0, 0, 600, 500, false).transform;
            panel.Add<DeletePhotoPanelScript>(d =>
            {
                d.BG = bg.gameObject;
                d.Panel = box.gameObject;
                d.YesBtn = Ui.Button("Yes", box, -150, -150, 200, 100);
                d.NoBtn = Ui.Button("No", box, 150, -150, 200, 100);
                d.CloseBtn = Ui.Button("Close", box, 260, 210, 80, 80);
            });

            var dialog = Ui.Node("AndroidDialog", canvas, 0, 0, 720, 1280);
            var dialogBg = Ui.Panel("BG", dialog.transform, "UI/Dim", false).transform;
            var dialogBox = Ui.Image("Dialog", dialogBg, "Album/Dialog", 0, 0, 600, 400).transform;
            dialog.Add<AndroidDialog>(d =>
            {
                d.BG = dialogBg.gameObject;
                d.Message = Ui.Text("Message", dialogBox, "", 0, 60, 520, 120);
                d.CloseBtn = Ui.Button("Close", dialogBox, 0, -120, 200, 100);
                // Text the dialog shows after a photo is saved to the gallery.
                d.PhotoMessage = "The photo is in your gallery.";
            });

            // The capture object and the manager are created after the canvas UI they refer to is
            // built.
            new GameObject("CaptureAndSave").Add<CaptureAndSave>();
            new GameObject("MyAlbumManager").Add<MyAlbumManager>(m =>
            {
                m.ScrollSnap = snap;
                m.PozaPrefab = prefab;
                m.auxContent = auxContent;
                m.SaveToGalleryBtn = saveToGallery;
                m.Scroll = scroll;
            });
            Shared.End(canvas);
        }
    }
}
