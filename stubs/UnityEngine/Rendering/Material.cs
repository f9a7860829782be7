// Stand-in for the Unity engine: UnityEngine.Shader and UnityEngine.Material (they keep their properties;
// nothing is drawn).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        #region Members

        private static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        #endregion

        #region Public Methods

        /// <summary>Every shader a build includes can be found by name; the stand-in makes one per name on first use.</summary>
        public static Shader Find(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }

            Shader shader;
            if (!s_Shaders.TryGetValue(name, out shader) || shader == null)
            {
                shader = new Shader();
                shader.name = name;
                s_Shaders[name] = shader;
            }
            return shader;
        }

        #endregion
    }

    public class Material : Object
    {
        #region Members

        private const string COLOR = "_Color";
        private const string MAIN_TEX = "_MainTex";

        private Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        private Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        private Dictionary<string, Vector2> m_TextureOffsets = new Dictionary<string, Vector2>();

        #endregion

        #region Constructors

        public Material(Shader shader)
        {
            name = shader != null ? shader.name : string.Empty;
            // The usual shader default: an opaque white tint.
            m_Colors[COLOR] = Color.white;
            renderQueue = -1;
        }

        public Material(Material source)
        {
            name = source.name;
            CopyPropertiesFromMaterial(source);
        }

        #endregion

        #region Properties

        public Color color
        {
            get { return GetColor(COLOR); }
            set { SetColor(COLOR, value); }
        }

        public Texture mainTexture
        {
            get { return GetTexture(MAIN_TEX); }
            set { SetTexture(MAIN_TEX, value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset(MAIN_TEX); }
            set { SetTextureOffset(MAIN_TEX, value); }
        }

        public int renderQueue { get; set; }

        #endregion

        #region Public Methods

        /// <summary>True for the standard colour and texture, and for every property the material holds a value for.</summary>
        public bool HasProperty(string name)
        {
            // Unity answers from the material's shader, so setting a value does not add a
            // property; in this stub, _Color and _MainTex count whatever the shader is, and so
            // does any name that has been given a colour, float or texture.
            return name == COLOR || name == MAIN_TEX || m_Colors.ContainsKey(name) || m_Floats.ContainsKey(name)
                || m_Textures.ContainsKey(name);
        }

        public void SetColor(string name, Color value) { m_Colors[name] = value; }

        public Color GetColor(string name)
        {
            Color value;
            return m_Colors.TryGetValue(name, out value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetFloat(string name, float value) { m_Floats[name] = value; }

        public float GetFloat(string name)
        {
            float value;
            return m_Floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetTexture(string name, Texture value) { m_Textures[name] = value; }

        public Texture GetTexture(string name)
        {
            Texture value;
            return m_Textures.TryGetValue(name, out value) ? value : null;
        }

        public void SetTextureOffset(string name, Vector2 value) { m_TextureOffsets[name] = value; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 value;
            return m_TextureOffsets.TryGetValue(name, out value) ? value : Vector2.zero;
        }

        /// <summary>
        /// Empty in this stub, as is DisableKeyword: no keyword is recorded, whereas Unity turns
        /// the shader keyword on or off for this material.
        /// </summary>
        public void EnableKeyword(string keyword)
        {
        }

        public void DisableKeyword(string keyword)
        {
        }

        public void CopyPropertiesFromMaterial(Material source)
        {
            renderQueue = source.renderQueue;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_TextureOffsets = new Dictionary<string, Vector2>(source.m_TextureOffsets);
        }

        #endregion
    }
}
