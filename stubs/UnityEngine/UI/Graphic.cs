// Stand-in for the Unity engine's UI package: UnityEngine.UI.Graphic, Image, RawImage, Text and ColorBlock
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
        public float colorMultiplier;
        public float fadeDuration;

        public static ColorBlock defaultColorBlock
        {
            get
            {
                ColorBlock block;
                block.normalColor = new Color32(255, 255, 255, 255);
                block.highlightedColor = new Color32(245, 245, 245, 255);
                block.pressedColor = new Color32(200, 200, 200, 255);
                block.disabledColor = new Color32(200, 200, 200, 128);
                block.colorMultiplier = 1f;
                block.fadeDuration = 0.1f;
                return block;
            }
        }
    }

    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] protected Material m_Material;
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        public virtual Material material { get { return m_Material; } set { m_Material = value; } }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual void SetAllDirty()
        {
        }

        public virtual void SetVerticesDirty()
        {
        }

        public virtual void SetMaterialDirty()
        {
        }
    }

    public class Image : Graphic, ILayoutElement
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private bool m_PreserveAspect;
        [SerializeField] private float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public bool preserveAspect { get { return m_PreserveAspect; } set { m_PreserveAspect = value; } }

        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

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

    public class RawImage : Graphic
    {
        [SerializeField] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }

        public Rect uvRect { get { return m_UVRect; } set { m_UVRect = value; } }
    }

    public class Text : Graphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }

        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

        public TextAnchor alignment { get { return m_Alignment; } set { m_Alignment = value; } }
    }
}
