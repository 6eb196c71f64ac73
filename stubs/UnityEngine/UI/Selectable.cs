// Stand-in for UnityEngine.UI's controls: ColorBlock, Selectable, Button, Toggle, ToggleGroup and
// Slider. Plain state and events: a Button invokes onClick on a pointer click while it is active and
// interactable; a Toggle fires onValueChanged when isOn changes (as Unity does, also when set from
// code). A Toggle's group, while both are active, works as Unity's with allowSwitchOff false (its
// default): a toggle switched on switches the group's others off (as NotifyToggleOn does), and the one
// toggle on cannot be switched off, so a click on it does nothing.
// Pointer events come from the host through EventSystems.PointerInput.
using System.Collections.Generic;
using System.Linq;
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
        public ToggleGroup group { get; set; }

        public bool isOn
        {
            get => m_isOn;
            set
            {
                if (m_isOn == value) return;
                bool grouped = group != null && group.IsActive() && IsActive();
                if (grouped && !value && !group.AnyOtherOn(this)) return;
                m_isOn = value;
                if (grouped && value) group.NotifyToggleOn(this);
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
        // Its toggles: the active ones that name it (Unity registers a toggle while it is enabled).
        IEnumerable<Toggle> Toggles() => FindObjectsOfType<Toggle>().Where(t => t.group == this && t.IsActive());

        /// <summary>Switches the group's other toggles off.</summary>
        public void NotifyToggleOn(Toggle toggle)
        {
            foreach (Toggle t in Toggles()) if (t != toggle) t.isOn = false;
        }

        internal bool AnyOtherOn(Toggle toggle) => Toggles().Any(t => t != toggle && t.isOn);
    }

    public class Slider : Selectable
    {
        float m_value;
        public virtual float value { get => m_value; set => m_value = Mathf.Clamp01(value); }
    }
}
