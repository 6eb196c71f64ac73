// Stand-in only, not Unity API: the host's pointer (one finger or the mouse). Unity's input module
// raycasts the screen to find the object under the pointer; here the host names that object, and
// PointerInput sends the events as the module then does, for a click (press and release) or a swipe
// (press, one move, release):
//   press    PointerDown to the first object from the target up its parents that handles it (the
//            selection is cleared first; a Selectable selects itself);
//   move     BeginDrag, then Drag, to the drag handler found at the press; when that is another
//            object, the pressed one gets PointerUp and no click;
//   release  PointerUp, then PointerClick when the pressed object is the click handler, then EndDrag
//            after a drag.
// Only enabled components on active objects receive events.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public static class PointerInput
    {
        /// <summary>A press and release on the object (a tap, or a button click).</summary>
        public static void Click(GameObject target, Vector2 position = default) => Press(target, position, null);

        /// <summary>Press at from, move to to, release there.</summary>
        public static void Swipe(GameObject target, Vector2 from, Vector2 to) => Press(target, from, to);

        static void Press(GameObject target, Vector2 from, Vector2? to)
        {
            var data = new PointerEventData(EventSystem.current) { position = from };
            if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(null);
            GameObject pressed = Handler<IPointerDownHandler>(target);
            Execute<IPointerDownHandler>(pressed, h => h.OnPointerDown(data));
            if (pressed == null) pressed = Handler<IPointerClickHandler>(target);
            GameObject dragged = to.HasValue ? Handler<IDragHandler>(target) : null;
            if (to.HasValue)
            {
                data.delta = to.Value - from;
                data.position = to.Value;
            }
            if (dragged != null)
            {
                Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(data));
                if (pressed != dragged)
                {
                    Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
                    pressed = null;
                }
                Execute<IDragHandler>(dragged, h => h.OnDrag(data));
            }
            data.delta = new Vector2(0f, 0f);
            Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(data));
            if (pressed != null && pressed == Handler<IPointerClickHandler>(target))
                Execute<IPointerClickHandler>(pressed, h => h.OnPointerClick(data));
            if (dragged != null)
                Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(data));
        }

        static List<T> Handlers<T>(GameObject go) where T : class, IEventSystemHandler
        {
            var list = new List<T>();
            if (go == null || !go.activeInHierarchy) return list;
            foreach (MonoBehaviour b in go.GetComponents<MonoBehaviour>())
                if (b is T h && b.enabled) list.Add(h);
            return list;
        }

        // The first object from go up its parents with an enabled handler of T.
        static GameObject Handler<T>(GameObject go) where T : class, IEventSystemHandler
        {
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        static void Execute<T>(GameObject go, System.Action<T> send) where T : class, IEventSystemHandler
        {
            foreach (T h in Handlers<T>(go)) send(h);
        }
    }
}
