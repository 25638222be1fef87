// Stand-in for Unity's asset classes (Unity is not on this machine): ScriptableObject, TextAsset, Texture2D
// (size from a PNG header; pixels kept in memory, blank white until set), Sprite, Font, AudioClip (length
// from a WAV header), Mesh, Material (its texture and texture offsets), Shader, RenderSettings
// and Graphics.
// Nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            return so;
        }
    }

    public class TextAsset : Object
    {
        byte[] m_Bytes;
        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }
        // UTF-8, without a byte-order mark.
        public string text { get { return new UTF8Encoding(false).GetString(m_Bytes).TrimStart('\uFEFF'); } }
    }

    public enum TextureFormat { RGBA32 = 4 }
    public enum SpriteMeshType { Tight = 1 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
    }

    public class Texture2D : Texture
    {
        Color[] m_Pixels;   // row by row from the bottom; made on first use (white)

        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            m_Width = width;
            m_Height = height;
        }

        // A texture of the size a PNG header gives (8 x 8 when the bytes are no PNG, as Unity's
        // "missing" texture).
        internal static Texture2D FromPng(byte[] data, string name)
        {
            bool png = data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G';
            var tex = new Texture2D(png ? BigEndian(data, 16) : 8, png ? BigEndian(data, 20) : 8, TextureFormat.RGBA32, true);
            tex.name = name ?? "";
            return tex;
        }

        static int BigEndian(byte[] d, int i) { return d[i] << 24 | d[i + 1] << 16 | d[i + 2] << 8 | d[i + 3]; }

        Color[] Pixels
        {
            get
            {
                if (m_Pixels == null)
                {
                    m_Pixels = new Color[m_Width * m_Height];
                    for (int i = 0; i < m_Pixels.Length; i++) m_Pixels[i] = Color.white;
                }
                return m_Pixels;
            }
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            var result = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                Array.Copy(Pixels, (y + j) * m_Width + x, result, j * blockWidth, blockWidth);
            return result;
        }

        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (colors == null || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Array size must be at least width*height");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++)
                    if (x + i >= 0 && x + i < m_Width && y + j >= 0 && y + j < m_Height)
                        Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
        }

        // Uploads to the GPU in Unity; nothing to do here.
        public void Apply() { }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        // Nothing is drawn: of the cut, only the rect and the pixels per unit are kept (Image.SetNativeSize).
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit, uint extrude, SpriteMeshType meshType, Vector4 border)
        {
            if (texture == null)
                return null;
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit, name = texture.name };
        }
    }

    public sealed class Font : Object
    {
        internal Font(string name) { this.name = name; }
        public string[] fontNames { get { return new[] { name }; } }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        // Length from a WAV file's fmt and data chunks (0 when the bytes are no WAV).
        internal static AudioClip FromWav(byte[] d, string name)
        {
            var clip = new AudioClip { name = name ?? "" };
            if (d == null || d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF" || Encoding.ASCII.GetString(d, 8, 4) != "WAVE")
                return clip;
            int blockAlign = 0, frequency = 0;
            for (int i = 12; i + 8 <= d.Length;)
            {
                string id = Encoding.ASCII.GetString(d, i, 4);
                int size = BitConverter.ToInt32(d, i + 4);
                if (id == "fmt " && i + 24 <= d.Length)
                {
                    frequency = BitConverter.ToInt32(d, i + 12);
                    blockAlign = BitConverter.ToInt16(d, i + 20);
                }
                // A placeholder may declare more data than it holds: the header is what counts.
                else if (id == "data" && blockAlign > 0 && frequency > 0)
                    clip.length = size / blockAlign / (float)frequency;
                if (size < 0) break;
                i += 8 + size + (size & 1);
            }
            return clip;
        }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector2[] m_UV = new Vector2[0];
        Color[] m_Colors = new Color[0];
        int[] m_Triangles = new int[0];

        public Vector3[] vertices { get { return (Vector3[])m_Vertices.Clone(); } set { m_Vertices = (Vector3[])value.Clone(); } }
        public Vector2[] uv { get { return (Vector2[])m_UV.Clone(); } set { m_UV = (Vector2[])value.Clone(); } }
        public Color[] colors { get { return (Color[])m_Colors.Clone(); } set { m_Colors = (Color[])value.Clone(); } }
        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                foreach (int i in value)
                    if (i < 0 || i >= m_Vertices.Length)
                        throw new ArgumentException("Mesh.triangles: some indices are referencing out of bounds vertices.");
                m_Triangles = (int[])value.Clone();
            }
        }

        public void Clear()
        {
            m_Vertices = new Vector3[0];
            m_UV = new Vector2[0];
            m_Colors = new Color[0];
            m_Triangles = new int[0];
        }
    }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        // Every shader name is known here (there are no shader files to miss).
        public static Shader Find(string name)
        {
            Shader s;
            if (name == null) return null;
            if (!s_Shaders.TryGetValue(name, out s))
                s_Shaders[name] = s = new Shader { name = name };
            return s;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();

        [NonSerialized] internal Renderer m_Owner;     // the renderer whose own copy this is

        public Material(Shader shader) { this.shader = shader; name = shader == null ? "" : shader.name; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
        }

        public Shader shader { get; set; }

        // Nothing is drawn and nothing reads them back: colours and texture scales are not kept.
        public void SetColor(string name, Color value) { }
        public void SetTextureScale(string name, Vector2 value) { }

        // Unset properties read as Unity's defaults: no texture, offset 0.
        public Texture mainTexture
        {
            get { Texture t; return m_Textures.TryGetValue("_MainTex", out t) ? t : null; }
            set { m_Textures["_MainTex"] = value; }
        }

        public Vector2 mainTextureOffset { get { Vector2 v; return m_Offsets.TryGetValue("_MainTex", out v) ? v : Vector2.zero; } }
        public void SetTextureOffset(string name, Vector2 value) { m_Offsets[name] = value; }

        // Instantiate's copy must not share the property tables.
        internal override void OnCloned(Object original)
        {
            var m = new Material((Material)original);
            m_Textures = m.m_Textures; m_Offsets = m.m_Offsets;
            m_Owner = null;
        }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }

    public static class Graphics
    {
        // Draws in the editor's scene view; nothing is drawn here.
        public static void DrawMeshNow(Mesh mesh, Matrix4x4 matrix) { }
    }
}
