using UnityEngine;

namespace Host.Scenes
{
    // The build settings: each build index with its scene name and the builder that stands in for its scene file.
    static class Build
    {
        public static void Register()
        {
            Engine.AddScene(0, "Menu", Menu.Build);
            Engine.AddScene(1, "Makeup", Makeup.Build);
            Engine.AddScene(2, "DressupMireasa", () => Dressup.Build(2));
            Engine.AddScene(3, "DressupMire", () => Dressup.Build(3));
            Engine.AddScene(4, "DressupBridesMaind", () => Dressup.Build(4));
            Engine.AddScene(5, "Nails", Nails.Build);
            Engine.AddScene(6, "Ring", Ring.Build);
            Engine.AddScene(7, "Photoroom", Photoroom.Build);
            Engine.AddScene(8, "MyAlbum", Album.Build);
        }
    }
}
