// Stand-in for UnityEngine.UI's controls: ColorBlock, Selectable, Button, Toggle, ToggleGroup and
// Slider. Plain state and events: a Button invokes onClick on a pointer click while it is active and
// interactable; a Toggle fires onValueChanged when isOn changes (as Unity does, also when set from
// code). No toggle names a group here (the scenes set none), so a ToggleGroup has nothing to switch.
// Pointer events come from the host through EventSystems.PointerInput.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; }

        public virtual bool IsInteractable() => interactable;

        /// <summary>A press selects the control, as in Unity.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool> { }

        bool m_isOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn == value) return;
                m_isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public void NotifyToggleOn(Toggle toggle) { }
    }

    public class Slider : Selectable
    {
        float m_value;
        public virtual float value { get => m_value; set => m_value = Mathf.Clamp01(value); }
    }
}
