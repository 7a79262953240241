// Stand-in for the UI Extensions HorizontalScrollSnap (not served), a small working replacement: the pages are
// the children of the ScrollRect's content, one viewport width apart; after a drag the content snaps to the
// nearest page.
using System;

namespace UnityEngine.UI.Extensions
{
    public class HorizontalScrollSnap : MonoBehaviour
    {
        public float SnapSpeed = 2880;
        public int CurrentPage { get; private set; }
        bool wasDragging;

        ScrollRect Scroll => GetComponent<ScrollRect>();
        float PageWidth => ((RectTransform)transform).sizeDelta.x;

        public void GoToScreen(int screenIndex) => CurrentPage = Mathf.Clamp(screenIndex, 0, Math.Max(0, Scroll.content.childCount - 1));

        public void AddChild(GameObject child)
        {
            child.transform.SetParent(Scroll.content, false);
            Layout();
        }

        public void RemoveChild(int index, out GameObject child)
        {
            child = Scroll.content.GetChild(index).gameObject;
            child.transform.SetParent(null, false);
            Layout();
            GoToScreen(CurrentPage);
        }

        void Layout()
        {
            for (int i = 0; i < Scroll.content.childCount; i++)
                Scroll.content.GetChild(i).localPosition = new Vector3(i * PageWidth, 0, 0);
        }

        void Update()
        {
            var content = Scroll.content;
            if (Scroll.dragging) { wasDragging = true; return; }
            if (wasDragging)
            {
                wasDragging = false;
                GoToScreen(Mathf.RoundToInt(-content.localPosition.x / PageWidth));
            }
            float target = -CurrentPage * PageWidth, x = content.localPosition.x, step = SnapSpeed * Time.deltaTime;
            float next = Mathf.Abs(target - x) <= step ? target : x + Math.Sign(target - x) * step;
            content.localPosition = new Vector3(next, content.localPosition.y, content.localPosition.z);
        }
    }
}
