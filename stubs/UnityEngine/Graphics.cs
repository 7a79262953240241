// Stand-in for the Unity engine (UnityEngine): textures with real PNG files (through BigGustave), sprites,
// materials, animators, audio sources and particle systems. Nothing is rendered or played aloud.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps texture pixels in a bottom-up array that can round-trip through PNG bytes, and mimics
    /// audio, particle and animation playback with stop times or clip time measured against
    /// Time.time.
    /// </summary>
    public enum TextureFormat { ARGB32, RGBA32, BGRA32 }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        internal const int PlaceholderSize = 64;
        Color32[] pixels;

        /// <summary>
        /// The format and mipChain arguments are ignored, and pixels are always stored as Color32.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            Resize(width, height);
        }

        void Resize(int w, int h)
        {
            width = w;
            height = h;
            pixels = new Color32[w * h];
        }

        internal void Fill(Color color) => pixels = Enumerable.Repeat((Color32)color, width * height).ToArray();

        public Color GetPixel(int x, int y) =>
            pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];

        public void SetPixel(int x, int y, Color color)
        {
            if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color;
        }

        public Color32[] GetPixels32() => (Color32[])pixels.Clone();

        public void SetPixels32(Color32[] colors)
        {
            if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            pixels = (Color32[])colors.Clone();
        }

        /// <summary>
        /// Empty in this stub, whereas Unity uploads the pixels to the GPU; here only the array
        /// exists.
        /// </summary>
        public void Apply() { }

        // Rows run from the bottom, as in Unity; a PNG's rows run from the top.
        public bool LoadImage(byte[] data)
        {
            // Only PNG is read, and the result is always true; data the PNG reader cannot open
            // throws, whereas Unity returns false.
            var png = BigGustave.Png.Open(data);
            Resize(png.Width, png.Height);
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var p = png.GetPixel(x, height - 1 - y);
                    pixels[y * width + x] = new Color32(p.R, p.G, p.B, png.HasAlphaChannel ? p.A : (byte)255);
                }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            var rgba = new byte[width * height * 4];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    var c = pixels[(height - 1 - y) * width + x];
                    int i = (y * width + x) * 4;
                    // FromBgra32Pixels keeps the bytes in the order given, and the PNG reads them as RGBA.
                    rgba[i] = c.r; rgba[i + 1] = c.g; rgba[i + 2] = c.b; rgba[i + 3] = c.a;
                }
            return BigGustave.PngBuilder.FromBgra32Pixels(rgba, width, height, true).Save(new BigGustave.PngBuilder.SaveOptions());
        }
    }

    public class Sprite : Object
    {
        internal Sprite(Texture2D texture) { this.texture = texture; }
        public Texture2D texture { get; }
        /// <summary>
        /// Rect and pivot are ignored, and the sprite keeps only the texture and its name.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite(texture) { name = texture.name };
    }

    public class Material : Object { }
    public class AudioClip : Object { public float length = 0.5f; }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        float stopsAt = -1;
        public bool isPlaying => stopsAt > Time.time;
        public void Play() => stopsAt = Time.time + (clip == null ? 0 : clip.length);
    }

    public class ParticleSystem : Component
    {
        public float duration = 1;
        float stopsAt = -1;
        public bool isPlaying => stopsAt > Time.time;
        public void Play() => stopsAt = Time.time + duration;
        public void Stop() => stopsAt = -1;
        public void Clear() { }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    // Plays named states. The scene (the start) describes each clip: its length, whether it loops, what it
    // moves (called with the clip's time, 0 to 1) and what its events call; SetBool moves to the state that the
    // scene names for that value.
    public class Animator : Behaviour
    {
        public class Clip
        {
            public float length = 1;
            public bool loop;
            public Action<float> sample;
            public Action atEnd;
        }

        public Dictionary<string, Clip> clips = new Dictionary<string, Clip>();
        public Dictionary<string, string> boolStates = new Dictionary<string, string>();
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        string state = "";
        float time;

        /// <summary>
        /// The layer argument is ignored.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0)
        {
            state = stateName;
            time = normalizedTime * Length;
        }

        float Length => clips.TryGetValue(state, out var c) ? c.length : 1;

        public void SetBool(string name, bool value)
        {
            bool old = GetBool(name);
            bools[name] = value;
            if (old != value && boolStates.TryGetValue(name + "=" + value, out var next)) Play(next);
        }

        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { length = Length, normalizedTime = time / Length };

        internal void Tick(float dt)
        {
            float before = time;
            string current = state;
            time += dt;
            if (!clips.TryGetValue(state, out var clip)) return;
            float len = clip.length;
            if (clip.loop)
            {
                clip.sample?.Invoke(time % len / len);
                for (int cycle = (int)(before / len) + 1; cycle * len <= time + 1e-5f && state == current; cycle++) clip.atEnd?.Invoke();
            }
            else
            {
                clip.sample?.Invoke(Mathf.Min(time, len) / len);
                if (before < len && time >= len - 1e-5f) clip.atEnd?.Invoke();
            }
        }
    }
}
