// Stand-in for UnityEngine.UI's graphics: Graphic, Text and Image. Nothing is drawn;
// they hold what the scripts set (a host reads Text.text to show the screen).
namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float m_fillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get => m_fillAmount; set => m_fillAmount = Mathf.Clamp01(value); }
    }
}
