/*
 * Names the five pointer events, one per pointer handler callback.
 */
namespace uTools
{
	public enum Trigger
	{
		OnPointerEnter,
		OnPointerDown,
		OnPointerClick,
		OnPointerUp,
		OnPointerExit
	}
}
