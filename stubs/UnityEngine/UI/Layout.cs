// Stand-in for UnityEngine.UI's scrolling and layout components: ScrollRect, GridLayoutGroup and
// LayoutElement. They hold their settings; nothing is laid out or scrolled.
namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        public float decelerationRate { get; set; } = 0.135f;
    }

    public class GridLayoutGroup : EventSystems.UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; }
    }

    public class LayoutElement : EventSystems.UIBehaviour
    {
        public virtual bool ignoreLayout { get; set; }
    }
}
