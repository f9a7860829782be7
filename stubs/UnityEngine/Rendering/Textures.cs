// Stand-in for the Unity engine: UnityEngine.Texture, RenderTexture, RenderTextureFormat and Sprite
// (sizes only; no pixels are stored or drawn).
namespace UnityEngine
{
    public enum RenderTextureFormat
    {
        ARGB32 = 0,
        RGB565 = 4,
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }

        public virtual int height { get; set; }
    }

    public class RenderTexture : Texture
    {
        #region Constructors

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

        #endregion

        #region Public Methods

        public bool Create()
        {
            return true;
        }

        /// <summary>Frees the texture's memory on the graphics card; the stand-in holds none.</summary>
        public void Release()
        {
        }

        #endregion
    }

    public class Sprite : Object
    {
        #region Properties

        public Rect rect { get; }

        public Rect textureRect { get { return rect; } }

        #endregion
    }
}
