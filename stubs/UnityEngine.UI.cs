// Stand-in for the engine's UI library (namespace UnityEngine.UI): graphics, texts, images, buttons, toggles,
// scroll rects and layout groups keep their state only; nothing is drawn or laid out.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;

        // One line per line break; no wrapping is measured.
        public float preferredHeight => string.IsNullOrEmpty(text) ? 0f : (text.Count(c => c == '\n') + 1) * fontSize;
    }

    public class Image : Graphic
    {
        public Sprite sprite;

        // Blank placeholder sprites have no size of their own, so the rect keeps its size.
        public void SetNativeSize() { }
    }

    public class Button : Behaviour { }

    public class Toggle : Behaviour
    {
        public bool isOn;
    }

    // A drag moves the content by the drag's distance.
    public class ScrollRect : Behaviour, IDragHandler
    {
        public RectTransform content;
        public void OnDrag(PointerEventData eventData) => content.anchoredPosition = content.anchoredPosition + eventData.delta;
    }

    public class GridLayoutGroup : Behaviour { }

    public class VerticalLayoutGroup : Behaviour { }
}
