// Stand-in for Unity's rendering parts (renderers, materials, shaders, textures, sprites, fonts, TextMesh, Canvas, Gizmos): state only, nothing is drawn, so the game runs under .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps renderer, material, texture and sprite state without drawing anything, unlike Unity;
    /// material properties live in a plain table keyed by PropertyToID numbers, which here count up
    /// from one in order of first use.
    /// </summary>
    public class Renderer : Component
    {
        // A renderer here stands in for one from a scene or prefab, which carries a material.
        Material[] mats = { new Material { name = "Default-Material" } };

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get => mats.Length > 0 ? mats[0] : null;
            set { var m = mats.Length > 0 ? (Material[])mats.Clone() : new Material[1]; m[0] = value; mats = m; }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])mats.Clone();
            set => mats = (Material[])value.Clone();
        }

        // Like Unity: the first read makes a copy of the shared material that belongs to this renderer alone.
        public Material material
        {
            get
            {
                Material m = sharedMaterial;
                if (m == null || m.owner != this)
                {
                    m = m == null ? new Material() : new Material(m);
                    m.name += " (Instance)";
                    m.owner = this;
                    sharedMaterial = m;
                }
                return m;
            }
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public class Material : Object
    {
        readonly Dictionary<int, object> properties = new Dictionary<int, object>();
        internal Renderer owner;

        internal Material() { }
        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            properties = new Dictionary<int, object>(source.properties);
        }

        public Color color { get; set; } = Color.white;

        public void SetFloat(string name, float value) => SetFloat(Shader.PropertyToID(name), value);
        public void SetFloat(int nameID, float value) => properties[nameID] = value;
        public float GetFloat(int nameID) => properties.TryGetValue(nameID, out var v) && v is float f ? f : 0f;
        public void SetVector(int nameID, Vector4 value) => properties[nameID] = value;
        public void SetTexture(string name, Texture value) => properties[Shader.PropertyToID(name)] = value;
        // Like Unity, a texture's offset is the z,w of its "<name>_ST" vector (x,y is the scale).
        public void SetTextureOffset(string name, Vector2 value) { var st = TextureST(name); properties[Shader.PropertyToID(name + "_ST")] = new Vector4(st.x, st.y, value.x, value.y); }
        Vector4 TextureST(string name) => properties.TryGetValue(Shader.PropertyToID(name + "_ST"), out var v) && v is Vector4 st ? st : new Vector4(1f, 1f, 0f, 0f);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        byte[] data;

        internal Texture2D() : this(2, 2) { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }

        // Takes PNG or JPG bytes: the texture takes the image's size and keeps the bytes for EncodeTo*.
        public bool LoadImage(byte[] bytes)
        {
            if (!ImageSize(bytes, out int w, out int h)) return false;
            width = w; height = h; data = (byte[])bytes.Clone();
            return true;
        }

        // No pixels are held here: encoding gives back the image bytes the texture was loaded from.
        public byte[] EncodeToPNG() => data == null ? new byte[0] : (byte[])data.Clone();
        /// <summary>
        /// Gives back the same bytes as EncodeToPNG, so a texture loaded from PNG bytes yields PNG
        /// bytes here, unlike Unity, which encodes the pixels to JPEG; a texture never given image
        /// bytes yields an empty array.
        /// </summary>
        public byte[] EncodeToJPG() => EncodeToPNG();

        static bool ImageSize(byte[] b, out int w, out int h)
        {
            w = h = 0;
            if (b == null || b.Length < 24) return false;
            if (b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G')
            {
                w = b[16] << 24 | b[17] << 16 | b[18] << 8 | b[19];
                h = b[20] << 24 | b[21] << 16 | b[22] << 8 | b[23];
                return w > 0 && h > 0;
            }
            if (b[0] != 0xFF || b[1] != 0xD8) return false;
            for (int i = 2; i + 8 < b.Length && b[i] == 0xFF;)
            {
                int marker = b[i + 1];
                if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                {
                    h = b[i + 5] << 8 | b[i + 6];
                    w = b[i + 7] << 8 | b[i + 8];
                    return w > 0 && h > 0;
                }
                i += 2 + (b[i + 2] << 8 | b[i + 3]);
            }
            return false;
        }
    }

    public class Sprite : Object
    {
        internal Sprite() { }

        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);
        /// <summary>
        /// The pivot and pixelsPerUnit are dropped here, unlike Unity, whose sprite keeps both and
        /// uses them for its size and placement.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) => new Sprite { texture = texture, rect = rect };
    }

    public class Font : Object
    {
        public Material material { get; set; } = new Material();
    }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Font font { get; set; }
        public Color color { get; set; } = Color.white;
        public float characterSize { get; set; } = 1f;
        public float lineSpacing { get; set; } = 1f;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        /// <summary>
        /// Both draw methods do nothing, where Unity draws the wire shape in the Scene view; the
        /// color is only stored.
        /// </summary>
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
