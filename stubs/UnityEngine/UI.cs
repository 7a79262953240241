// Stand-in for Unity's UI (UnityEngine.UI): images, texts, buttons, toggles, sliders, scroll views, canvases.
// Written for this game; the events come from the stand-in's input (Engine.cs).
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine
{
    public class Canvas : Behaviour { public bool overrideSorting; }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public Material material;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour, IPointerDownHandler
    {
        public bool interactable = true;
        public virtual void OnPointerDown(PointerEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged = new ToggleEvent();
        bool on;

        public bool isOn
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                onValueChanged.Invoke(value);
            }
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (interactable) isOn = !isOn;
        }
    }

    // The value follows the pointer along the slider's width while it is pressed or dragged.
    public class Slider : Selectable, IDragHandler
    {
        public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged = new SliderEvent();
        public float minValue = 0, maxValue = 1;
        float current;

        public float value
        {
            get => current;
            set
            {
                value = Mathf.Clamp(value, minValue, maxValue);
                if (current == value) return;
                current = value;
                onValueChanged.Invoke(value);
            }
        }

        public override void OnPointerDown(PointerEventData eventData) => Follow(eventData);
        public void OnDrag(PointerEventData eventData) => Follow(eventData);

        void Follow(PointerEventData eventData)
        {
            if (!interactable) return;
            var local = transform.InverseTransformPoint(Camera.main.ScreenToWorldPoint(eventData.position));
            float width = ((RectTransform)transform).sizeDelta.x;
            value = minValue + Mathf.Clamp01(local.x / width + 0.5f) * (maxValue - minValue);
        }
    }

    // Dragging moves the content along the allowed axes.
    public class ScrollRect : Behaviour, IDragHandler
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
        internal bool dragging;

        /// <summary>
        /// An empty body: content here stops as soon as a drag ends, unlike Unity, where
        /// StopMovement zeroes the scroll's inertia velocity.
        /// </summary>
        public void StopMovement() { }

        /// <summary>
        /// Moves the content without bounds or elastic pull-back, unlike Unity's ScrollRect, whose
        /// default elastic movement draws the content back inside its viewport.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            dragging = true;
            var camera = Camera.main;
            Vector3 now = camera.ScreenToWorldPoint(eventData.position), before = camera.ScreenToWorldPoint(eventData.position - eventData.delta);
            var parent = content.parent;
            Vector3 delta = parent == null ? now - before : parent.InverseTransformPoint(now) - parent.InverseTransformPoint(before);
            content.localPosition += new Vector3(horizontal ? delta.x : 0, vertical ? delta.y : 0, 0);
        }

        void Update()
        {
            if (dragging && !Input.GetMouseButton(0)) dragging = false;
        }
    }

    public class GraphicRaycaster : Behaviour { }

    // Clips its children to its rectangle: outside it they take no raycasts.
    public class RectMask2D : Behaviour { }
    /// <summary>
    /// Empty bodies: these do no layout or sizing, unlike Unity, where layout groups arrange their
    /// children and ContentSizeFitter resizes the rect.
    /// </summary>
    public class VerticalLayoutGroup : Behaviour { }
    public class ContentSizeFitter : Behaviour { }
    public class ToggleGroup : Behaviour { }
}
