/*
 * Bundles Unity's five pointer handler interfaces into one, so a single implementer receives
 * enter, down, click, up and exit events from the EventSystem.
 */
using UnityEngine.EventSystems;

namespace uTools
{
	public interface uIPointHandler : IPointerEnterHandler, IEventSystemHandler, IPointerDownHandler, IPointerClickHandler, IPointerUpHandler, IPointerExitHandler
	{
		void OnPointerEnter(PointerEventData eventData);

		void OnPointerDown(PointerEventData eventData);

		void OnPointerClick(PointerEventData eventData);

		void OnPointerUp(PointerEventData eventData);

		void OnPointerExit(PointerEventData eventData);
	}
}
