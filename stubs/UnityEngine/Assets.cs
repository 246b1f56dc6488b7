// Stand-in for the Unity engine: assets and their loading (Resources, AsyncOperation, TextAsset,
// Sprite, Texture, AudioClip, AudioSource, Material, Shader) and rendering components kept as data
// (Renderer, LineRenderer, Camera, Canvas, CanvasGroup).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone { get { return done; } }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            done = true;
            progress = 1;
            if (completed != null) completed(this);
        }
    }

    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    /// <summary>Loads from &lt;dataPath&gt;/Resources/: a TextAsset from a file of any extension, a
    /// ScriptableObject from &lt;path&gt;.json (fields filled as JsonUtility does) or new, missing art as a
    /// blank asset named after the path.</summary>
    public static class Resources
    {
        static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
        internal static void Forget() { loaded.Clear(); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
        public static Object Load(string path, Type type)
        {
            string key = type.FullName + ":" + path;
            Object o;
            if (loaded.TryGetValue(key, out o) && o) return o;
            o = LoadAsset(path, type);
            if (o != null) loaded[key] = o;
            return o;
        }

        public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            // Loads at once and returns a request that is already done, so completed fires before
            // any caller can subscribe; Unity finishes the load on a later frame.
            var r = new ResourceRequest { asset = Load(path, type) };
            r.Finish();
            return r;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string dir = Path.Combine(Root, path);
            if (!Directory.Exists(dir)) return new T[0];
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta")).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => Load<T>(path + "/" + Path.GetFileNameWithoutExtension(f))).Where(x => x != null).ToArray();
        }

        static string Root { get { return Path.Combine(EngineHost.DataPath, "Resources"); } }

        static string FindFile(string path, string ext = null)
        {
            string full = Path.Combine(Root, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string file = Path.GetFileName(full);
            return Directory.GetFiles(dir).Where(f => !f.EndsWith(".meta") && Path.GetFileNameWithoutExtension(f) == file && (ext == null || Path.GetExtension(f) == ext))
                .OrderBy(f => f, StringComparer.Ordinal).FirstOrDefault();
        }

        static Object LoadAsset(string path, Type type)
        {
            string name = Path.GetFileName(path);
            if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                string file = FindFile(path, ".json");
                return ScriptableObject.Make(type, so =>
                {
                    if (file != null) JsonUtility.FromJsonOverwrite(File.ReadAllText(file), so);
                    so.name = name;
                });
            }
            // A request for Object reads any file as a TextAsset, whatever kind of asset it would
            // be in Unity.
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                string file = FindFile(path);
                return file == null ? null : new TextAsset(File.ReadAllBytes(file)) { name = name };
            }
            // Sprites, clips and textures never read a file: any path, even one with nothing
            // there, gives a blank asset, where Unity gives null for a missing one.
            if (type == typeof(Sprite)) return new Sprite { name = path };
            if (type == typeof(AudioClip)) return new AudioClip { name = path };
            if (type == typeof(Texture2D) || type == typeof(Texture)) return new Texture2D(2, 2) { name = path };
            return null;
        }
    }

    /// <summary>Fills public and [SerializeField] fields, as Unity's JsonUtility does.</summary>
    public static class JsonUtility
    {
        class FieldsOnly : DefaultContractResolver
        {
            protected override List<MemberInfo> GetSerializableMembers(Type t)
            {
                var list = new List<MemberInfo>();
                for (Type x = t; x != null && x != typeof(object) && x != typeof(Object); x = x.BaseType)
                    list.AddRange(x.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .Where(f => !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), true))));
                return list;
            }
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization ms)
            {
                JsonProperty p = base.CreateProperty(member, ms);
                p.Readable = p.Writable = true;
                return p;
            }
        }
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly(), ObjectCreationHandling = ObjectCreationHandling.Replace };
        public static void FromJsonOverwrite(string json, object target) { JsonConvert.PopulateObject(json, target, settings); }
    }

    public class TextAsset : Object
    {
        readonly byte[] data;
        internal TextAsset(byte[] data) { this.data = data; }
        public string text { get { return Encoding.UTF8.GetString(data); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; internal set; }
        public Rect rect { get; internal set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture != null ? texture.name : "" }; }
    }

    public class AudioClip : Object
    {
    }

    /// <summary>Plays nothing; what is played is recorded in Played.</summary>
    public class AudioSource : Behaviour
    {
        public static readonly List<AudioClip> Played = new List<AudioClip>();
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = clip != null; if (clip != null) Played.Add(clip); }
        public void PlayOneShot(AudioClip c) { if (c != null) Played.Add(c); }
        public void Stop() { isPlaying = false; }
        public void Pause() { isPlaying = false; }
        public void UnPause() { isPlaying = clip != null; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    /// <summary>Keeps the values set on it.</summary>
    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        readonly Dictionary<string, Vector2> offsets = new Dictionary<string, Vector2>();
        public Material() { }
        public Material(Material source) { name = source.name; color = source.color; floats = new Dictionary<int, float>(source.floats); offsets = new Dictionary<string, Vector2>(source.offsets); }
        public Color color { get; set; } = Color.white;
        public void SetFloat(int id, float value) { floats[id] = value; }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public void SetTextureOffset(string name, Vector2 offset) { offsets[name] = offset; }
        public Vector2 GetTextureOffset(string name) { Vector2 v; return offsets.TryGetValue(name, out v) ? v : Vector2.zero; }
    }

    public class Renderer : Component
    {
        [NonSerialized] Material materialField;
        public Material sharedMaterial { get; set; }
        /// <summary>The renderer's own copy of its shared material, made on first use.</summary>
        public Material material
        {
            get { if (materialField == null) materialField = sharedMaterial != null ? new Material(sharedMaterial) : new Material(); return materialField; }
            set { materialField = value; }
        }
    }

    /// <summary>Keeps its points.</summary>
    public class LineRenderer : Renderer
    {
        [NonSerialized] Vector3[] points = new Vector3[0];
        public bool useWorldSpace { get; set; } = true;
        public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
        public void SetPositions(Vector3[] positions) { Array.Copy(positions, points, Math.Min(positions.Length, points.Length)); }
        public Color startColor { get; set; } = Color.white;
        public Color endColor { get; set; } = Color.white;
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Camera : Behaviour
    {
        public float aspect { get; set; } = 16f / 9f;
        public float orthographicSize { get; set; } = 5;
    }

    public class Canvas : Behaviour
    {
        public Camera worldCamera { get; set; }
        /// <summary>
        /// Does nothing here; Unity recomputes the layout of its canvases.
        /// </summary>
        public static void ForceUpdateCanvases() { }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1;
        public bool interactable { get; set; } = true;
    }

    public static class GUILayout
    {
        public static void Space(float pixels) { }
    }
}
