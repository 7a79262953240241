using UnityEngine;

namespace Host.Scenes
{
    // The build settings: each build index with its scene name and the builder that stands in for its scene file.
    static class Build
    {
        public static void Register()
        {
            Engine.AddScene(0, "Menu", Menu.Build);
        }
    }
}
