// Stands in for Unity's assets: Resources (a real file under the shipped Resources folder, else a blank
// placeholder of the asked type), TextAsset, and the plain data holders Sprite, Texture, Shader,
// Material and the renderers. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> loaded = new Dictionary<(string, Type), Object>();

        /// <summary>The folder of shipped resources (src/Resources, copied beside the program).</summary>
        public static string Root = Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static Object Load(string path, Type type)
        {
            if (loaded.TryGetValue((path, type), out Object cached) && cached) return cached;
            Object asset = null;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path)) : null;
            if (file is not null && (type == typeof(Object) || type == typeof(TextAsset)))
                asset = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            // A path with no matching file gives a blank placeholder in this stub, unlike Unity,
            // where Resources.Load returns null for an asset it cannot find; a file also loads as
            // data only when asked as Object or TextAsset.
            asset ??= Placeholders.Make(type == typeof(Object) ? typeof(GameObject) : type, Path.GetFileName(path), null);
            loaded[(path, type)] = asset;
            return asset;
        }

        /// <summary>
        /// Nothing is unloaded here, unlike Unity, which frees the assets no longer referenced; the
        /// operation comes back already done.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true, progress = 1f }; }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] data) { this.data = data; }
        public byte[] bytes => data;
        public string text => Encoding.UTF8.GetString(data);
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; internal set; }
        /// <summary>
        /// The border is always zero in this stub, where a Unity sprite gives the border set on it.
        /// </summary>
        public Vector4 border => new Vector4();
        public Texture2D texture { get; private set; }
        public Vector2 pivot { get; private set; }

        /// <summary>A blank sprite (a placeholder asset) still has a texture, as every Unity sprite has.</summary>
        Sprite() { texture = new Texture2D(2, 2); rect = new Rect(0, 0, 2, 2); }
        /// <summary>The sprite's box in world units (100 pixels a unit), around its pivot.</summary>
        public Bounds bounds => new Bounds(new Vector3((0.5f - pivot.x) * rect.width, (0.5f - pivot.y) * rect.height, 0f) / 100f, new Vector3(rect.width, rect.height, 0f) / 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite { texture = texture, rect = rect, pivot = pivot, name = texture.name };
        }
    }

    public sealed class Shader : Object
    {
        /// <summary>
        /// Every name gives a new shader in this stub, unlike Unity, whose Shader.Find returns null
        /// for a shader it does not know.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Material() { }
        public Material(Shader shader) { this.shader = shader; }
        /// <summary>
        /// Only the shader and name are copied here, where Unity's copy constructor also copies the
        /// source's property values.
        /// </summary>
        public Material(Material source) { shader = source?.shader; name = source?.name; }
        public Shader shader { get; set; }
        public Color color { get; set; } = Color.white;

        readonly System.Collections.Generic.Dictionary<string, float> floats = new System.Collections.Generic.Dictionary<string, float>();
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0f; }

        public int renderQueue { get; set; } = -1;
        readonly System.Collections.Generic.Dictionary<string, Color> colors = new System.Collections.Generic.Dictionary<string, Color>();
        public void SetColor(string name, Color value) { colors[name] = value; if (name == "_Color") color = value; }
    }

    public class Renderer : Component
    {
        Material shared;
        bool instanced;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }
        public Material sharedMaterial { get { return shared; } set { shared = value; instanced = false; } }

        /// <summary>Reading it gives this renderer its own copy, as Unity does.</summary>
        public Material material
        {
            get
            {
                if (!instanced) { shared = shared is null ? new Material { name = name } : new Material(shared); instanced = true; }
                return shared;
            }
            set { shared = value; instanced = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer { }
}
