// Stand-in for the Unity engine's UI package: UnityEngine.UI.Graphic, Image and ColorBlock
// (they keep their content and colours; nothing is drawn).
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

    public class Image : Graphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } }
    }
}
