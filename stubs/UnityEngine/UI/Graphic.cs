// Stand-in for the Unity engine's UI package: UnityEngine.UI.Graphic, Image and ColorBlock
// (they keep their content and colours; nothing is drawn). An Image reports its sprite's size to layouts.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor;
        public Color highlightedColor;
        public Color pressedColor;
        public Color disabledColor;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block;
                block.normalColor = new Color32(255, 255, 255, 255);
                block.highlightedColor = new Color32(245, 245, 245, 255);
                block.pressedColor = new Color32(200, 200, 200, 255);
                block.disabledColor = new Color32(200, 200, 200, 128);
                return block;
            }
        }
    }

    public abstract class Graphic : UIBehaviour
    {
    }

    public class Image : Graphic, ILayoutElement
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public virtual float minWidth { get { return 0f; } }

        /// <summary>The sprite's size at the UI's 100 reference pixels per unit.</summary>
        public virtual float preferredWidth { get { return m_Sprite != null ? m_Sprite.rect.width * 100f / m_Sprite.pixelsPerUnit : 0f; } }

        public virtual float flexibleWidth { get { return -1f; } }

        public virtual float minHeight { get { return 0f; } }

        public virtual float preferredHeight { get { return m_Sprite != null ? m_Sprite.rect.height * 100f / m_Sprite.pixelsPerUnit : 0f; } }

        public virtual float flexibleHeight { get { return -1f; } }

        public virtual int layoutPriority { get { return 0; } }

        public virtual void CalculateLayoutInputHorizontal()
        {
        }

        public virtual void CalculateLayoutInputVertical()
        {
        }
    }
}
