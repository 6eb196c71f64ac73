/// <summary>
/// Sounds the button click effect on a pointer click, unless the button was inactive or not
/// interactable at pointer down.
/// </summary>
public class ButtonSound : UnityEngine.MonoBehaviour, UnityEngine.EventSystems.IPointerDownHandler, UnityEngine.EventSystems.IPointerClickHandler
{
    UnityEngine.UI.Button m_btn;

    bool m_bInhibitClickSound;

    void Start()
    {
        m_btn = GetComponent<UnityEngine.UI.Button>();
    }

    public void OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
    {
        // Set only when a Button was found in Start; stays false on objects without one.
        m_bInhibitClickSound = m_btn != null && (!m_btn.IsActive() || !m_btn.interactable) ? true : false;
    }

    public void OnPointerClick(UnityEngine.EventSystems.PointerEventData eventData)
    {
        if (m_bInhibitClickSound) return;
        tangent.tomrun.sound.SoundManager.Instance.PlayEffect(tangent.tomrun.sound.SoundManager.EFFECT.Button);
    }
}
