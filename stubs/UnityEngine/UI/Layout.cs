// Stands in for UnityEngine.UI's RawImage, ScrollRect and layout groups: state holders (nothing is
// drawn or laid out). Called members only.
namespace UnityEngine.UI
{
    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class ScrollRect : UnityEngine.EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }
        public float verticalNormalizedPosition { get; set; } = 1f;
        public float horizontalNormalizedPosition { get; set; }
        /// <summary>Set in the Inspector: a field, so a placeholder gets one.</summary>
        public Scrollbar verticalScrollbar;
    }

    public abstract class LayoutGroup : UnityEngine.EventSystems.UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }
}
