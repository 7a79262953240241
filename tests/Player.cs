using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // The game started as the player starts it, on a new save folder, driven through the start's commands.
    public sealed class Player : IDisposable
    {
        public readonly string Save = Path.Combine(Path.GetTempPath(), "wedding-tests", Guid.NewGuid().ToString("N"));
        public Game Game { get; private set; }

        public Player(bool offline = false) => Start(offline);

        public string Start(bool offline = false)
        {
            Game = new Game(Save, offline);
            return Game.Start();
        }

        // Quits as the player does, which writes the save files, and starts again on the same folder.
        public string Restart(bool offline = false)
        {
            Game.Quit();
            return Start(offline);
        }

        public string Run(string command) => Game.Execute(command);

        // From the menu to a scene through the level select, and the scene's loading transition.
        public string Open(string level)
        {
            if (Find("Canvas/Cover") != null)
            {
                Run("tap Canvas/Cover/Play");
                Run("wait 2");
            }
            return Run("tap Canvas/LS/" + level) + "\n" + Run("wait 3");
        }

        // Plays a locked scene for free: the lock's offer, then the rewarded video to its end.
        public string PlayForFree()
        {
            Run("tap Canvas/UnlockPanels/BG/ShopPlayForFree/PlayForFree");
            return Run("tap Canvas/UnlockPanels/BG/SeeRewarded/Watch") + "\n" + Run("wait 1");
        }
        public static GameObject Find(string path) => Game.Find(path);
        public static T Get<T>(string path) where T : Component => Game.Find(path).GetComponent<T>();
        public string File(string name) => System.IO.File.ReadAllText(Path.Combine(Save, name));

        // Writes a save file, as a scene would have left it, while the game is not running.
        public void Write(string name, string text) => System.IO.File.WriteAllText(Path.Combine(Save, name), text);

        public void Dispose()
        {
            try { Directory.Delete(Save, true); } catch (IOException) { }
        }
    }
}
