// Stand-in for Unity's engine (assets): Texture2D (RGBA pixels, rows bottom-up; LoadImage via StbImageSharp),
// Sprite, SpriteRenderer, GUITexture, TextAsset, Font, Resources, AssetBundle, WWW (HTTP GET).
// Asset folders:
// - Resources: Application.dataPath + "/Resources/"; Load("a/b") reads "a/b.png"; LoadAll<T>("a") reads every
//   PNG directly in folder "a", ordered by file name (ordinal).
// - AssetBundle.LoadFromFile(path): path is a folder of PNGs (null when the folder is missing); an asset's name
//   is its file name with or without ".png" (case-insensitive); LoadAllAssets<T> takes the PNGs by file name.
// - A PNG gives the type asked for: Texture2D (also for Texture/Object), Sprite (the whole texture, pivot at the
//   centre), or a prefab-like asset GameObject named after the file that holds a SpriteRenderer (its sprite) and
//   a GUITexture (its texture); asking for a component type gives that GameObject's component.
// Loading the same file as the same type again gives the same object.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using StbImageSharp;

namespace UnityEngine
{
    public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
    public enum FilterMode { Point = 0, Bilinear = 1, Trilinear = 2 }
    public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

    public class Texture : Object
    {
        internal int m_Width, m_Height;
        public int width { get { return m_Width; } }
        public int height { get { return m_Height; } }
        public FilterMode filterMode { get; set; }
        public TextureWrapMode wrapMode { get; set; }
        public int anisoLevel { get; set; }
    }

    public sealed class Texture2D : Texture
    {
        Color32[] m_Pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height, textureFormat, mipChain, false) { }
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain, bool linear)
        {
            m_Width = width;
            m_Height = height;
            m_Pixels = new Color32[width * height];
        }

        public Color[] GetPixels() { return GetPixels(0, 0, m_Width, m_Height); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] r = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) r[j * blockWidth + i] = m_Pixels[(y + j) * m_Width + x + i];
            return r;
        }
        public void SetPixels(Color[] colors) { SetPixels(0, 0, m_Width, m_Height, colors); }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            if (x < 0 || y < 0 || x + blockWidth > m_Width || y + blockHeight > m_Height || colors.Length < blockWidth * blockHeight)
                throw new ArgumentException("Texture2D.SetPixels: block or array does not fit the texture");
            for (int j = 0; j < blockHeight; j++)
                for (int i = 0; i < blockWidth; i++) m_Pixels[(y + j) * m_Width + x + i] = colors[j * blockWidth + i];
        }
        // Nothing is uploaded anywhere: the pixels above are the texture.
        public void Apply() { }
        public byte[] GetRawTextureData()
        {
            byte[] b = new byte[m_Pixels.Length * 4];
            for (int i = 0; i < m_Pixels.Length; i++)
            {
                b[i * 4] = m_Pixels[i].r; b[i * 4 + 1] = m_Pixels[i].g; b[i * 4 + 2] = m_Pixels[i].b; b[i * 4 + 3] = m_Pixels[i].a;
            }
            return b;
        }
        // Decodes PNG/JPG bytes and takes their size; false (texture unchanged) when they don't decode.
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            m_Width = img.Width;
            m_Height = img.Height;
            m_Pixels = new Color32[m_Width * m_Height];
            for (int y = 0; y < m_Height; y++)
                for (int x = 0; x < m_Width; x++)
                {
                    int s = ((m_Height - 1 - y) * m_Width + x) * 4;
                    m_Pixels[y * m_Width + x] = new Color32(img.Data[s], img.Data[s + 1], img.Data[s + 2], img.Data[s + 3]);
                }
            return true;
        }
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            Sprite s = new Sprite();
            s.texture = texture;
            s.rect = rect;
            return s;
        }
    }

    public sealed class SpriteRenderer : Component
    {
        [SerializeField] Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        [field: SerializeField] public Color color { get; set; } = Color.white;
    }

    public sealed class GUITexture : Behaviour
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    public sealed class TextAsset : Object
    {
        readonly byte[] m_Bytes;
        public TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text); }
        public string text { get { return Encoding.UTF8.GetString(m_Bytes); } }
    }

    // No glyphs are rendered: a font is its name.
    public sealed class Font : Object
    {
        public static Font CreateDynamicFontFromOSFont(string fontname, int size)
        {
            Font f = new Font();
            f.name = fontname;
            return f;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static string Root { get { return Path.Combine(Application.dataPath, "Resources"); } }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return LoadPng(Path.Combine(Root, path + ".png"), systemTypeInstance, s_Cache);
        }
        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            return Directory.Exists(dir) ? LoadFiles<T>(dir, s_Cache) : new T[0];
        }
        // Every loaded asset stays referenced by the cache, so there is nothing unused to unload.
        public static void UnloadUnusedAssets() { }

        internal static T[] LoadFiles<T>(string dir, Dictionary<string, Object> cache) where T : Object
        {
            string[] files = Directory.GetFiles(dir, "*.png");
            Array.Sort(files, StringComparer.Ordinal);
            List<T> r = new List<T>();
            foreach (string f in files)
            {
                T o = LoadPng(f, typeof(T), cache) as T;
                if (o != null) r.Add(o);
            }
            return r.ToArray();
        }

        internal static Object LoadPng(string file, Type type, Dictionary<string, Object> cache)
        {
            string key = file + "|" + type.FullName;
            Object o;
            if (cache.TryGetValue(key, out o) && o) return o;
            if (!File.Exists(file)) return null;
            if (type == typeof(Sprite))
            {
                Texture2D tex = (Texture2D)LoadPng(file, typeof(Texture2D), cache);
                if (tex == null) return null;
                o = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
            }
            else if (type.IsAssignableFrom(typeof(Texture2D)))
            {
                Texture2D tex = new Texture2D(0, 0);
                if (!tex.LoadImage(File.ReadAllBytes(file))) return null;
                o = tex;
            }
            else if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
            {
                GameObject go = new GameObject(Path.GetFileNameWithoutExtension(file), true);
                go.AddComponent<SpriteRenderer>().sprite = (Sprite)LoadPng(file, typeof(Sprite), cache);
                go.AddComponent<GUITexture>().texture = (Texture2D)LoadPng(file, typeof(Texture2D), cache);
                cache[file + "|" + typeof(GameObject).FullName] = go;
                o = type == typeof(GameObject) ? (Object)go : go.GetComponent(type);
                if (o == null) return null;
            }
            else return null;
            o.name = Path.GetFileNameWithoutExtension(file);
            cache[key] = o;
            return o;
        }
    }

    public sealed class AssetBundle : Object
    {
        string m_Dir;
        readonly Dictionary<string, Object> m_Cache = new Dictionary<string, Object>();

        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            AssetBundle b = new AssetBundle();
            b.m_Dir = path;
            b.name = Path.GetFileName(path.TrimEnd('/', '\\'));
            return b;
        }

        public Object LoadAsset(string name, Type type)
        {
            string n = Path.GetFileName(name);
            foreach (string f in Directory.GetFiles(m_Dir, "*.png"))
                if (string.Equals(Path.GetFileNameWithoutExtension(f), n, StringComparison.OrdinalIgnoreCase)
                    || string.Equals(Path.GetFileName(f), n, StringComparison.OrdinalIgnoreCase))
                    return Resources.LoadPng(f, type, m_Cache);
            return null;
        }
        public T[] LoadAllAssets<T>() where T : Object { return Resources.LoadFiles<T>(m_Dir, m_Cache); }

        public void Unload(bool unloadAllLoadedObjects)
        {
            if (unloadAllLoadedObjects)
                foreach (Object o in m_Cache.Values) DestroyImmediate(o);
            m_Cache.Clear();
            m_Destroyed = true;
        }
    }

    // HTTP GET on a background task; isDone turns true when the answer (or the failure) is in.
    public sealed class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();
        volatile bool m_Done;
        byte[] m_Bytes = new byte[0];
        string m_Error;

        public WWW(string url)
        {
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage resp = await s_Client.GetAsync(url))
                    {
                        m_Bytes = await resp.Content.ReadAsByteArrayAsync();
                        if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                    }
                }
                catch (Exception e) { m_Error = e.Message; }
                m_Done = true;
            });
        }
        public bool isDone { get { return m_Done; } }
        public string error { get { return m_Done ? m_Error : null; } }
        public string text { get { return m_Done ? Encoding.UTF8.GetString(m_Bytes) : ""; } }
        // Nothing native is held: the answer is plain managed memory.
        public void Dispose() { }
    }
}
