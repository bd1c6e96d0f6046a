// Stand-in for Unity UI (UnityEngine.UI, UnityEngine.EventSystems): graphics with a colour, images,
// the scroll and layout parts that Util builds, and the pointer handlers that buttons implement.
// Nothing is laid out or drawn; the host delivers clicks by calling OnPointerClick.
namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        Material _material;
        public Color color { get; set; } = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public Material material { get { return _material ?? (_material = new Material()); } }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class RectMask2D : MonoBehaviour { }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public bool horizontal = true, vertical = true;
    }

    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        public FitMode horizontalFit, verticalFit;
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public bool childControlHeight = true, childControlWidth = true;
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }

    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
}
