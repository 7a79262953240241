/*
 * Runs the game through text commands in place of a touch screen, with everything acting on the
 * static Engine state. Start resets that state, points it at the save and resource folders,
 * registers the scenes and loads the menu; call it before Execute. Execute splits a line into
 * words, dispatches on the first word, and turns any ArgumentException into the answer. Tap, Drag
 * and Key step the engine a frame at a time around each input, and Report adds the scene changes,
 * notes and errors gathered since the last answer.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    // The game as the player runs it: the engine stand-in with the scenes' builders, driven by typed commands
    // in place of the touch screen.
    public class Game
    {
        /// <summary>
        /// Number of pointer moves in a drag, so a drag takes 10 frames: one after the press, 8
        /// moves and one after the release.
        /// </summary>
        public const int DragFrames = 8;
        readonly string saveFolder;
        readonly bool offline;

        public Game(string saveFolder = "save", bool offline = false)
        {
            this.saveFolder = saveFolder;
            this.offline = offline;
        }

        public bool HasQuit => Engine.HasQuit;

        // Starts as a new process would: fresh statics, the scenes registered and the menu loaded.
        public string Start()
        {
            // Statics are reset before the paths and flags are set, so nothing from an earlier run
            // carries into this one.
            Engine.ResetStatics();
            Engine.PersistentDataPath = Path.GetFullPath(saveFolder);
            Directory.CreateDirectory(Engine.PersistentDataPath);
            Engine.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
            Engine.Offline = offline;
            Scenes.Build.Register();
            Engine.LoadNow(0);
            // The menu gets eight frames to start up before the first report is built.
            Frames(8);
            return Report(SceneLine());
        }

        public void Frames(int count)
        {
            // Stops early once the application quits, so no frame runs after quitting.
            for (int i = 0; i < count && !Engine.HasQuit; i++) Engine.Step();
        }

        /// <summary>
        /// The small subtraction keeps float rounding from adding a frame when seconds is an exact
        /// multiple of the frame time; zero or negative seconds run no frames.
        /// </summary>
        public void Wait(float seconds) => Frames((int)Math.Ceiling(seconds / Engine.FrameTime - 1e-4));

        public static GameObject Find(string path) => Engine.FindPath(path);

        public string Execute(string line)
        {
            // A null separator array splits on any whitespace, and runs of spaces give no empty
            // words.
            var words = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            if (Engine.HasQuit) return "the application has quit";
            string answer;
            try
            {
                switch (words[0])
                {
                    case "show": answer = Show(words.Length > 1 ? words[1] : null); break;
                    case "tap": answer = Tap(Arg(words, 1)); break;
                    case "drag": answer = Drag(Arg(words, 1), Number(words, 2), Number(words, 3)); break;
                    case "key": answer = Key(Arg(words, 1)); break;
                    case "wait":
                        Wait(Number(words, 1));
                        // Number has already checked that words[1] exists, so the value is echoed
                        // as typed.
                        answer = "waited " + words[1] + " s";
                        break;
                    case "scene": answer = SceneLine(); break;
                    case "quit":
                        Quit();
                        answer = "quit";
                        break;
                    default: answer = "unknown command " + words[0] + "; commands: show, tap, drag, key, wait, scene, quit"; break;
                }
            }
            catch (ArgumentException e)
            {
                // Only argument errors become the answer; any other exception leaves Execute.
                answer = e.Message;
            }
            return Report(answer);
        }

        static string Arg(string[] words, int i) =>
            words.Length > i ? words[i] : throw new ArgumentException("missing argument for " + words[0]);

        static float Number(string[] words, int i) =>
            float.TryParse(Arg(words, i), NumberStyles.Float, CultureInfo.InvariantCulture, out var n) ? n : throw new ArgumentException("not a number: " + words[i]);

        static GameObject Target(string path) =>
            Find(path) ?? throw new ArgumentException("no active object " + path);

        // A finger presses only on the screen, the camera's view at rest where the canvas lies (720 by 1280 at
        // 1/128 world unit): an object whose centre lies outside it is off the screen.
        static GameObject OnScreen(string path)
        {
            var target = Target(path);
            var p = target.transform.position;
            // Half the canvas in world units: 720 / 2 / 128 = 2.8125 across and 1280 / 2 / 128 = 5
            // up and down.
            if (Math.Abs(p.x) > 2.8125f || Math.Abs(p.y) > 5)
                throw new ArgumentException(path + " is off the screen");
            return target;
        }

        // Press and release on the object's centre; the UI takes the tap where the raycast lands.
        public string Tap(string path)
        {
            var target = OnScreen(path);
            Engine.PointerDown(target.transform.position);
            Frames(1);
            // Checked after one frame and before the release, while LastPressed still holds the
            // object the press landed on.
            var covered = Covered(target, Engine.LastPressed);
            Engine.PointerUp();
            Frames(1);
            return "tapped " + path + covered;
        }

        // Press on the object, move the pointer to the world point x,y over several frames, release there.
        public string Drag(string path, float x, float y)
        {
            var target = OnScreen(path);
            Vector3 from = target.transform.position, to = new Vector3(x, y, 0);
            Engine.PointerDown(from);
            Frames(1);
            var covered = Covered(target, Engine.LastPressed);
            for (int i = 1; i <= DragFrames; i++)
            {
                // Step i moves i/8 of the way, so the first move covers an eighth and the eighth
                // move lands exactly on the end point.
                Engine.PointerMove(Vector3.Lerp(from, to, (float)i / DragFrames));
                Frames(1);
            }
            Engine.PointerUp();
            Frames(1);
            return "dragged " + path + " to " + x.ToString(CultureInfo.InvariantCulture) + "," + y.ToString(CultureInfo.InvariantCulture) + covered;
        }

        /// <summary>
        /// The tap counts as reaching the target when the hit object is the target or a descendant
        /// of it; otherwise the answer names the object that took it.
        /// </summary>
        static string Covered(GameObject target, GameObject hit)
        {
            if (hit == null) return ": nothing there takes taps";
            for (var t = hit.transform; t != null; t = t.parent)
                if (t.gameObject == target) return "";
            return ": it went to " + Engine.PathOf(hit);
        }

        public string Key(string name)
        {
            // The key name is matched against KeyCode ignoring case.
            if (!Enum.TryParse<KeyCode>(name, true, out var key)) throw new ArgumentException("unknown key " + name);
            Engine.KeyDown(key);
            Frames(1);
            return "pressed " + key;
        }

        public void Quit()
        {
            Engine.Quit();
        }

        public static string SceneLine()
        {
            var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
            return "scene " + scene.buildIndex + " " + scene.name;
        }

        public static string Show(string path)
        {
            IEnumerable<GameObject> roots;
            // With no path every active root is listed; with a path Target throws when the object
            // is missing.
            if (path == null) roots = Engine.Roots().Where(r => r.activeInHierarchy);
            else roots = new[] { Target(path) };
            var lines = new List<string>();
            foreach (var root in roots) Describe(root, lines);
            return string.Join("\n", lines);
        }

        // A resource sprite is named after its path; a drawing or a photo has no name, only its size.
        static string SpriteName(Sprite sprite) =>
            sprite == null ? "none" : sprite.name != "" ? sprite.name : "picture " + sprite.texture.width + "x" + sprite.texture.height;

        static void Describe(GameObject go, List<string> lines)
        {
            // An inactive object is skipped together with all its children.
            if (!go.activeInHierarchy) return;
            var line = Engine.PathOf(go);
            var image = go.GetComponent<Image>();
            if (image != null) line += " sprite=" + SpriteName(image.sprite);
            var text = go.GetComponent<Text>();
            if (text != null) line += " text=\"" + text.text + "\"";
            var selectable = go.GetComponent<Selectable>();
            if (selectable is Toggle toggle) line += toggle.isOn ? " on" : " off";
            // The slider value is printed with at most two decimals, for example 0.5 or 0.33.
            if (selectable is Slider slider) line += " value=" + slider.value.ToString("0.##", CultureInfo.InvariantCulture);
            if (selectable != null && !selectable.interactable) line += " disabled";
            lines.Add(line);
            foreach (Transform child in go.transform) Describe(child.gameObject, lines);
        }

        // The answer, then what happened besides: a scene change, what the player saw outside the game, errors.
        string lastScene;

        string Report(string answer)
        {
            var lines = new List<string> { answer };
            var scene = SceneLine();
            // The first report only records the scene, so "now in" appears only after a later
            // change.
            if (lastScene != null && scene != lastScene) lines.Add("now in " + scene);
            lastScene = scene;
            lines.AddRange(Engine.Notes);
            lines.AddRange(Engine.Errors);
            Engine.Notes.Clear();
            Engine.Errors.Clear();
            // Empty lines are dropped, so an empty answer with no notes or errors yields "", which
            // Program does not print.
            return string.Join("\n", lines.Where(l => l != ""));
        }
    }
}
