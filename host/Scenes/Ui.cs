/*
 * Helpers that build UI objects and animation clips in canvas units. Node makes a positioned,
 * sized object under a parent; Image, Panel, Button, Text, Toggle and Slider layer a component on
 * top of it. Add attaches a component and runs an optional setup on it. Move and Fade return clips
 * that set position or alpha from a sample value.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host.Scenes
{
    // Builds scene objects as the scene files would hold them. Positions and sizes are canvas units: the canvas
    // is 720 by 1280 units with its centre at 0,0.
    static class Ui
    {
        /// <summary>
        /// SetParent with false keeps the given values as local ones, so x and y are measured from
        /// the parent's centre. Passing false for active gives a hidden object.
        /// </summary>
        public static GameObject Node(string name, Transform parent, float x = 0, float y = 0, float w = 100, float h = 100, bool active = true)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, 0);
            ((RectTransform)go.transform).sizeDelta = new Vector2(w, h);
            go.SetActive(active);
            return go;
        }

        /// <summary>
        /// Setup runs on the new component before it is returned, so callers can fill in its fields
        /// in one expression.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> setup = null) where T : Component, new()
        {
            var c = go.AddComponent<T>();
            setup?.Invoke(c);
            return c;
        }

        public static Sprite Sprite(string path) => Resources.Load<Sprite>(path);

        /// <summary>
        /// A null sprite path gives an image with no sprite, as for the unlock panel's item image.
        /// </summary>
        public static Image Image(string name, Transform parent, string sprite, float x, float y, float w, float h, bool active = true) =>
            Node(name, parent, x, y, w, h, active).Add<Image>(i => i.sprite = sprite == null ? null : Sprite(sprite));

        // A full-screen image that takes every tap under it.
        public static Image Panel(string name, Transform parent, string sprite = "UI/Panel", bool active = true) =>
            Image(name, parent, sprite, 0, 0, 720, 1280, active);

        /// <summary>
        /// With no sprite given, the path comes from the name, so "Close" loads "UI/Buttons/Close".
        /// </summary>
        public static Button Button(string name, Transform parent, float x, float y, float w = 120, float h = 120, UnityAction onClick = null, string sprite = null)
        {
            var image = Image(name, parent, sprite ?? "UI/Buttons/" + name, x, y, w, h);
            var button = image.gameObject.Add<Button>();
            if (onClick != null) button.onClick.AddListener(onClick);
            return button;
        }

        /// <summary>
        /// The text ignores taps, so a tap on Price or Bought reaches the button underneath.
        /// </summary>
        public static Text Text(string name, Transform parent, string text, float x, float y, float w = 300, float h = 60) =>
            Node(name, parent, x, y, w, h).Add<Text>(t => { t.text = text; t.raycastTarget = false; });

        public static Toggle Toggle(string name, Transform parent, float x, float y)
        {
            var image = Image(name, parent, "UI/Toggle", x, y, 200, 80);
            return image.gameObject.Add<Toggle>();
        }

        public static Slider Slider(string name, Transform parent, float x, float y, float w = 256)
        {
            var image = Image(name, parent, "UI/Slider", x, y, w, 40);
            return image.gameObject.Add<Slider>();
        }

        // A clip that moves an object's local position from one point to another.
        public static Animator.Clip Move(Transform target, Vector3 from, Vector3 to, float length) =>
            new Animator.Clip { length = length, sample = t => target.localPosition = from + (to - from) * t };

        // A clip that fades images between two alphas.
        public static Animator.Clip Fade(float from, float to, float length, params Image[] images) => new Animator.Clip
        {
            length = length,
            sample = t =>
            {
                // Only alpha changes, and the colour channels are kept. For Fade(0, 1, ...) at t
                // 0.25, alpha is 0 + 1 × 0.25 = 0.25.
                foreach (var image in images)
                    image.color = new Color(image.color.r, image.color.g, image.color.b, from + (to - from) * t);
            }
        };
    }
}
