/*
 * Builds the main menu scene between Shared.Begin and Shared.End. It makes a level-select panel
 * with one button per entry in Levels, the cover with its buttons, and the region prompt. The
 * transition component is handed both the cover and the level-select panel. The menu's start is
 * hooked to GameManager.instance.VerifyforArea through a SceneStart object.
 */
using CustomIAP;
using UnityEngine;

namespace Host.Scenes
{
    // Build index 0: the cover, then the level select ("LS"), with the region prompt.
    static class Menu
    {
        /// <summary>
        /// The order sets the build index: entry i loads scene i + 1, so "Makeup" is 1 and "Nails"
        /// is 5.
        /// </summary>
        public static readonly string[] Levels = { "Makeup", "Bride", "Groom", "Bridesmaid", "Nails", "Ring", "Photoroom", "Album" };

        public static void Build()
        {
            var canvas = Shared.Begin();
            var ls = Ui.Panel("LS", canvas, "Menu/LevelSelect").transform;
            for (int i = 0; i < Levels.Length; i++)
            {
                // A fresh copy for each pass. The lambda captures it, and capturing i itself would
                // make every button load index 9.
                int buildIndex = i + 1;
                // Two columns at x ±170 with rows 240 apart from y 420. For example, i = 5
                // ("Ring") gives x 170, y 420 - 2 * 240 = -60.
                Ui.Button(Levels[i], ls, i % 2 == 0 ? -170 : 170, 420 - i / 2 * 240, 300, 200, () => LoadSceneManager.instance.LoadScene(buildIndex, true));
            }
            canvas.Find("UnlockPanels").GetComponent<UnlockItemPanelManager>().LSShopButton = Ui.Button("Shop", ls, 280, 580, 100, 100);

            var cover = Ui.Panel("Cover", canvas, "Menu/Cover").transform;
            Ui.Button("Play", cover, 0, -200, 300, 150);
            Ui.Button("MoreApps", cover, -100, -500, 150, 100);
            Ui.Button("Rate", cover, 100, -500, 150, 100);
            Ui.Text("Version", cover, "", 200, -600, 300, 50);
            Ui.Button("Settings", canvas, -280, 580, 100, 100);
            var transition = canvas.Find("Transition").GetComponent<TranzitieScript>();
            transition.Cover = cover.gameObject;
            transition.LS = ls.gameObject;

            var ask = Ui.Node("AskLocationPanel", canvas, 0, 0, 720, 1280).Add<AskLocationScript>();
            ask.BG = Ui.Panel("BG", ask.transform, "UI/AskLocationPanel", false).gameObject;
            ask.EU = Ui.Toggle("EU", ask.BG.transform, -150, 0);
            ask.NonEU = Ui.Toggle("NonEU", ask.BG.transform, 150, 0);
            ask.Confirm = Ui.Button("Confirm", ask.BG.transform, 0, -250, 240, 100);
            // The prompt is built with Confirm non-interactable.
            ask.Confirm.interactable = false;

            new GameObject("MenuStart").Add<SceneStart>(s => s.OnStart = () => GameManager.instance.VerifyforArea());
            Shared.End(canvas);
        }
    }
}
