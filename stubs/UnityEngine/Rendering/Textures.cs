// Stand-in for the Unity engine: UnityEngine.Texture, Texture2D, RenderTexture, RenderTextureFormat and Sprite
// (sizes only; no pixels are stored or drawn).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        Depth = 1,
        ARGBHalf = 2,
        RGB565 = 4,
        ARGB4444 = 5,
        Default = 7,
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        #region Members

        private bool m_IsCreated;

        #endregion

        #region Constructors

        public RenderTexture(int width, int height, int depth) : this(width, height, depth, RenderTextureFormat.Default)
        {
        }

        public RenderTexture(int width, int height, int depth, RenderTextureFormat format)
        {
            this.width = width;
            this.height = height;
            this.depth = depth;
            this.format = format;
        }

        #endregion

        #region Properties

        public int depth { get; set; }

        public RenderTextureFormat format { get; set; }

        public static RenderTexture active { get; set; }

        #endregion

        #region Public Methods

        public bool Create()
        {
            m_IsCreated = true;
            return true;
        }

        public void Release() { m_IsCreated = false; }

        public bool IsCreated() { return m_IsCreated; }

        #endregion
    }

    public class Sprite : Object
    {
        #region Properties

        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect { get { return rect; } }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        #endregion

        #region Public Methods

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return Create(texture, rect, pivot, 100f);
        }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            sprite.pixelsPerUnit = pixelsPerUnit;
            sprite.name = texture != null ? texture.name : string.Empty;
            return sprite;
        }

        #endregion
    }
}
