// Stand-in for UnityEngine.UI's scrolling and layout components: ScrollRect, GridLayoutGroup and
// LayoutElement. A ScrollRect moves its content by a drag's delta (horizontally, and vertically unless
// vertical is off; no elasticity or inertia) and, as Unity's, raises onValueChanged with the normalized
// position in LateUpdate when the content has moved (by a drag or by code); its own rect is the view.
// The layout components hold their settings; nothing is laid out.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        Vector2 m_prevPosition;

        public RectTransform content { get; set; }
        public bool vertical { get; set; } = true;
        public float decelerationRate { get; set; } = 0.135f;
        public ScrollRectEvent onValueChanged { get; } = new ScrollRectEvent();

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (IsActive() && content != null)
                content.anchoredPosition += new Vector2(eventData.delta.x, vertical ? eventData.delta.y : 0f);
        }

        void LateUpdate()
        {
            if (content == null || (Vector3)content.anchoredPosition == m_prevPosition) return;
            m_prevPosition = content.anchoredPosition;
            Rect view = ((RectTransform)transform).rect, c = content.rect;
            onValueChanged.Invoke(new Vector2(Normalized(view.x, view.width, m_prevPosition.x + c.x, c.width),
                Normalized(view.y, view.height, m_prevPosition.y + c.y, c.height)));
        }

        // Where the view stands in the content's scrollable range, 0 to 1 (Unity's normalizedPosition).
        static float Normalized(float viewMin, float viewSize, float min, float size) =>
            size > viewSize ? (viewMin - min) / (size - viewSize) : viewMin > min ? 1f : 0f;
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
