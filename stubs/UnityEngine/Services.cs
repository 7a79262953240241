// Stand-in for the Unity engine (UnityEngine): application, time, input, screen, camera, logging, PlayerPrefs,
// Resources, WWW and the yield instructions of coroutines. Written for this game, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }
    public enum KeyCode { Backspace, Space, Escape, KeypadEnter }
    public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

    public static class Application
    {
        public static string persistentDataPath => Engine.PersistentDataPath;
        /// <summary>
        /// A fixed value: the stub always reports Android, unlike Unity, which reports the platform
        /// the game is running on.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static string version => Engine.Version;
        public static NetworkReachability internetReachability =>
            Engine.Offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        /// <summary>
        /// Only records the URL in Engine.Notes and opens nothing, unlike Unity, which hands the
        /// URL to the system to open.
        /// </summary>
        public static void OpenURL(string url) => Engine.Notes.Add("opened URL " + url);
        public static void Quit() => Engine.RequestQuit();
    }

    public static class Time
    {
        public static float deltaTime, time;
        public static int frameCount;
    }

    public static class Input
    {
        internal static bool down, up, held;
        internal static List<KeyCode> keys = new List<KeyCode>();
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get; internal set; }
        /// <summary>
        /// Only button 0 can ever read as held here, while Unity also reports the right and middle
        /// buttons.
        /// </summary>
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 720 by 1280 whatever the window, unlike Unity, where Screen gives the current
        /// resolution.
        /// </summary>
        public static int width => 720;
        public static int height => 1280;
    }

    public static class Debug
    {
        public static List<string> Messages = new List<string>();

        public static void Log(object message)
        {
            if (Messages.Count > 2000) Messages.RemoveRange(0, 1000);
            Messages.Add(message?.ToString());
        }

        public static void LogError(object message) => Engine.Errors.Add("error: " + message);
        public static void LogException(Exception e) => Engine.Errors.Add("exception: " + e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n').FirstOrDefault()?.Trim());
    }

    public static class GUI
    {
        // Nothing is drawn: the stand-in has no renderer.
        public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { }
    }

    // PlayerPrefs kept in a file under persistentDataPath, written on every change.
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, int>();
            if (File.Exists(FilePath))
                foreach (var line in File.ReadAllLines(FilePath))
                {
                    int eq = line.LastIndexOf('=');
                    if (eq > 0) values[line.Substring(0, eq)] = int.Parse(line.Substring(eq + 1));
                }
            return values;
        }

        public static int GetInt(string key) => Values().TryGetValue(key, out var v) ? v : 0;

        public static void SetInt(string key, int value)
        {
            Values()[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public class TextAsset : Object
    {
        public byte[] bytes { get; internal set; }
        public string text => System.Text.Encoding.UTF8.GetString(bytes);
    }

    // Resources from the game's resource folder; a sprite that has no image there is a blank placeholder named
    // after its path.
    public static class Resources
    {
        static Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (loaded.TryGetValue(typeof(T).Name + ":" + path, out var cached)) return cached as T;
            Object asset = null;
            string file = Path.Combine(Engine.ResourcesPath, path);
            if (typeof(T) == typeof(TextAsset))
            {
                var found = new[] { ".txt", ".json", ".bytes" }.Select(e => file + e).FirstOrDefault(File.Exists);
                if (found != null) asset = new TextAsset { bytes = File.ReadAllBytes(found), name = Path.GetFileName(path) };
            }
            else if (typeof(T) == typeof(Sprite) || typeof(T) == typeof(Texture2D))
            {
                var texture = new Texture2D(Texture2D.PlaceholderSize, Texture2D.PlaceholderSize) { name = path };
                if (File.Exists(file + ".png")) texture.LoadImage(File.ReadAllBytes(file + ".png"));
                else texture.Fill(Color.white);
                asset = typeof(T) == typeof(Sprite)
                    ? new Sprite(texture) { name = path }
                    : (Object)texture;
            }
            if (asset != null) loaded[typeof(T).Name + ":" + path] = asset;
            return asset as T;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object =>
            new ResourceRequest { asset = Load<T>(path), startFrame = Engine.frame };

        /// <summary>
        /// Unloads nothing and is done at once, and Load's cache keeps every asset, unlike Unity,
        /// which frees assets that nothing references.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { done = true, progress = 1 };
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<System.Collections.IEnumerator> stack = new Stack<System.Collections.IEnumerator>();
        internal object wait;
        internal long waitFrame;
        internal int waitPhase;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        internal int buildIndex;
        internal bool sync, done;
        public float progress { get; internal set; }
        public virtual bool isDone => done;
        public bool allowSceneActivation { get; set; } = true;
    }

    // Finishes on the frame after it was asked for, as an asynchronous load does.
    public class ResourceRequest : AsyncOperation
    {
        internal long startFrame;
        public Object asset { get; internal set; }
        public override bool isDone => Engine.frame > startFrame;
    }

    // A web request that never leaves the machine: it fails when the device is offline and succeeds otherwise.
    public class WWW : YieldInstruction
    {
        public WWW(string url) { this.url = url; }
        public string url { get; }
        public bool isDone => true;
        public string error => Application.internetReachability == NetworkReachability.NotReachable ? "Cannot resolve destination host" : null;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect => (float)Screen.width / Screen.height;

        public static Camera main => Engine.FindObjectsOfType<Camera>().FirstOrDefault(c => c.go.tag == "MainCamera" && c.enabled);

        /// <summary>
        /// Treats the camera as orthographic, facing along z, and ignores its rotation, unlike
        /// Unity, which applies the camera's full projection and orientation.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 screen)
        {
            var p = transform.position;
            return new Vector3(p.x + (screen.x / Screen.width - 0.5f) * 2 * orthographicSize * aspect,
                p.y + (screen.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z + screen.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 world)
        {
            var p = transform.position;
            return new Vector3(((world.x - p.x) / (2 * orthographicSize * aspect) + 0.5f) * Screen.width,
                ((world.y - p.y) / (2 * orthographicSize) + 0.5f) * Screen.height, world.z - p.z);
        }
    }
}
