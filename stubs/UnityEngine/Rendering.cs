// Stand-in for the Unity engine: renderers, materials, sprites, textures and the animator. There
// is no renderer: what would be drawn is kept, and the screen prints it as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        [SerializeField] Material m_Material;
        bool ownsMaterial;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public Material sharedMaterial
        {
            get { return m_Material; }
            set
            {
                m_Material = value;
                ownsMaterial = false;
            }
        }

        /// <summary>
        /// The renderer's own copy, made on first read.
        /// </summary>
        public Material material
        {
            get
            {
                if (!ownsMaterial && m_Material != null)
                {
                    // The copy keeps the source's name; Unity names its copy with an " (Instance)"
                    // suffix.
                    m_Material = new Material(m_Material);
                    ownsMaterial = true;
                }
                return m_Material;
            }
            set { sharedMaterial = value; }
        }
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer { }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public sealed class TrailRenderer : Renderer
    {
        [SerializeField] float m_Time = 0.2f;

        public float time
        {
            get { return m_Time; }
            set { m_Time = value; }
        }
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] string m_Text = "";
        [SerializeField] Color m_Color = Color.white;

        public string text
        {
            get { return m_Text; }
            set { m_Text = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }

    public sealed class Shader : Object
    {
        static readonly List<string> propertyNames = new List<string>();

        Shader(string name) { this.name = name; }

        /// <summary>
        /// Any name gives a new Shader, where Unity returns null for a shader it can't find.
        /// </summary>
        public static Shader Find(string name) { return new Shader(name); }

        /// <summary>
        /// The same name always gives the same id.
        /// </summary>
        public static int PropertyToID(string name)
        {
            int id = propertyNames.IndexOf(name);
            if (id < 0)
            {
                propertyNames.Add(name);
                id = propertyNames.Count - 1;
            }
            return id;
        }

        internal static string PropertyName(int id) { return id >= 0 && id < propertyNames.Count ? propertyNames[id] : id.ToString(); }
    }

    public sealed class Material : Object
    {
        internal readonly SortedDictionary<int, float> floats = new SortedDictionary<int, float>();
        readonly Dictionary<int, Color> colors = new Dictionary<int, Color>();

        public Material(Shader shader) { name = shader.name; }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
            foreach (var pair in source.floats) floats[pair.Key] = pair.Value;
            foreach (var pair in source.colors) colors[pair.Key] = pair.Value;
        }

        /// <summary>
        /// Kept apart from SetColor, so a colour set by property id never shows here; in Unity this
        /// property reads and writes the shader's main colour property.
        /// </summary>
        public Color color { get; set; } = Color.white;

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(int nameID)
        {
            float value;
            return floats.TryGetValue(nameID, out value) ? value : 0f;
        }

        public void SetColor(int nameID, Color value) { colors[nameID] = value; }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat
    {
        RGB24 = 3
    }

    public sealed class Texture2D : Texture
    {
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// The format and mip-chain arguments are ignored.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain) : this(width, height) { }

        /// <summary>
        /// Nothing is drawn, so the pixels read stay blank.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }

        /// <summary>
        /// A real PNG of the texture's size, every pixel black.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            WriteBigEndian(header, 0, (uint)width);
            WriteBigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 2;
            WriteChunk(png, "IHDR", header);

            MemoryStream raw = new MemoryStream();
            using (ZLibStream zlib = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                byte[] row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) zlib.Write(row, 0, row.Length);
            }
            WriteChunk(png, "IDAT", raw.ToArray());
            WriteChunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void WriteBigEndian(byte[] buffer, int offset, uint value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        static void WriteChunk(Stream png, string type, byte[] data)
        {
            byte[] word = new byte[4];
            WriteBigEndian(word, 0, (uint)data.Length);
            png.Write(word, 0, 4);
            byte[] body = new byte[4 + data.Length];
            for (int i = 0; i < 4; i++) body[i] = (byte)type[i];
            Array.Copy(data, 0, body, 4, data.Length);
            png.Write(body, 0, body.Length);
            WriteBigEndian(word, 0, Crc32(body));
            png.Write(word, 0, 4);
        }

        static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            return ~crc;
        }
    }

    public sealed class Sprite : Object
    {
        /// <summary>
        /// The texture, rect and pivot are dropped, so the sprite holds nothing of them.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    /// <summary>
    /// A clip of the animator's: its state is the clip's name; events fire when their time is
    /// passed.
    /// </summary>
    public sealed class AnimationClip : Object
    {
        public float length;
        public AnimationEvent[] events = new AnimationEvent[0];
    }

    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName;
    }

    /// <summary>
    /// Plays one state at a time. A trigger moves it to the state of that name; the played state's
    /// time runs with deltaTime * speed, sending its clip's events to the GameObject.
    /// </summary>
    public sealed class Animator : Behaviour
    {
        static readonly Dictionary<int, string> hashNames = new Dictionary<int, string>();

        public AnimationClip[] clips = new AnimationClip[0];
        [SerializeField] float m_Speed = 1f;
        int state;
        float stateTime;
        readonly List<int> triggers = new List<int>();

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        /// <summary>
        /// A stable hash (FNV-1a); the name is kept so the screen can show the state.
        /// </summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char c in name)
            {
                hash ^= c;
                hash *= 16777619;
            }
            hashNames[(int)hash] = name;
            return (int)hash;
        }

        internal string stateName
        {
            get
            {
                string name;
                return state == 0 ? "" : hashNames.TryGetValue(state, out name) ? name : state.ToString();
            }
        }

        public void Play(int stateNameHash) { Play(stateNameHash, 0, 0f); }
        public void Play(string stateName) { Play(StringToHash(stateName)); }

        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            // The layer argument is ignored.
            state = stateNameHash;
            AnimationClip clip = Clip();
            stateTime = clip == null ? 0f : normalizedTime * clip.length;
        }

        public void SetTrigger(int id)
        {
            if (!triggers.Contains(id)) triggers.Add(id);
        }

        public void ResetTrigger(int id) { triggers.Remove(id); }

        public void Rebind()
        {
            state = 0;
            stateTime = 0f;
            triggers.Clear();
        }

        AnimationClip Clip()
        {
            foreach (AnimationClip clip in clips)
            {
                if (clip != null && StringToHash(clip.name) == state) return clip;
            }
            return null;
        }

        internal void Step(float deltaTime)
        {
            // Any trigger moves straight to the state of the same hash, the last one set winning,
            // and all triggers clear; Unity moves only along a controller's transitions and keeps
            // an unused trigger set.
            if (triggers.Count > 0)
            {
                Play(triggers[triggers.Count - 1]);
                triggers.Clear();
            }
            AnimationClip clip = Clip();
            if (clip == null) return;
            float before = stateTime;
            // Time is held at the clip's length, so no clip loops here as a looping clip does in
            // Unity.
            stateTime = Mathf.Min(clip.length, stateTime + deltaTime * m_Speed);
            foreach (AnimationEvent e in clip.events)
            {
                if (e.time > before && e.time <= stateTime) gameObject.SendMessage(e.functionName);
            }
        }
    }
}
