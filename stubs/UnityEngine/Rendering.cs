// Part of the Unity engine stand-in: Shader, Texture, Material and the renderers (plain data, nothing is drawn).
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, float> s_GlobalFloats = new Dictionary<string, float>();
        static readonly Dictionary<string, Vector4> s_GlobalVectors = new Dictionary<string, Vector4>();

        /// <summary>Property names the shader declares (filled by whoever builds the shader); HasProperty reads it.</summary>
        internal readonly HashSet<string> m_Properties = new HashSet<string>();

        static readonly Dictionary<string, Shader> s_Registry = new Dictionary<string, Shader>();

        internal Shader(string name) { this.name = name; }

        /// <summary>A shader from source text: the name in `Shader "name"`, else the whole text; the `_Name (` entries of
        /// its Properties block are the properties it declares.</summary>
        internal static Shader FromSource(string contents)
        {
            if (contents == null) return new Shader("");
            Match m = Regex.Match(contents, "Shader\\s*\"([^\"]*)\"");
            var shader = new Shader(m.Success ? m.Groups[1].Value : contents.Trim());
            Match block = Regex.Match(contents, "Properties\\s*\\{(.*)\\}", RegexOptions.Singleline);
            foreach (Match p in Regex.Matches(block.Groups[1].Value, "(_\\w+)\\s*\\(")) shader.m_Properties.Add(p.Groups[1].Value);
            return shader;
        }

        internal static void ForgetRegistry()
        {
            lock (s_Registry) s_Registry.Clear();
        }

        /// <summary>Makes a loaded shader the one Find returns for its name (the latest loaded wins).</summary>
        internal static void Register(Shader shader)
        {
            if (IsNull(shader) || string.IsNullOrEmpty(shader.name)) return;
            lock (s_Registry) s_Registry[shader.name] = shader;
        }

        /// <summary>The loaded shader of that name; otherwise a new one of that name (kept, so Find answers the same object again).</summary>
        public static Shader Find(string name)
        {
            if (name == null) return null;
            lock (s_Registry)
            {
                if (s_Registry.TryGetValue(name, out Shader s) && !IsNull(s)) return s;
                s = new Shader(name);
                s_Registry[name] = s;
                return s;
            }
        }

        public static void SetGlobalFloat(string propertyName, float value) => s_GlobalFloats[propertyName] = value;
        public static void SetGlobalVector(string propertyName, Vector4 vec) => s_GlobalVectors[propertyName] = vec;

        /// <summary>Not in Unity 4 (Unity 5's): what SetGlobalFloat stored (0 if nothing).</summary>
        public static float GetGlobalFloat(string propertyName) => s_GlobalFloats.TryGetValue(propertyName, out float v) ? v : 0f;

        /// <summary>Not in Unity 4 (Unity 5's): what SetGlobalVector or SetGlobalColor stored (zero if nothing).</summary>
        public static Vector4 GetGlobalVector(string propertyName) => s_GlobalVectors.TryGetValue(propertyName, out Vector4 v) ? v : Vector4.zero;
    }

    public enum TextureWrapMode
    {
        Repeat = 0,
        Clamp = 1,
    }

    public enum FilterMode
    {
        Point = 0,
        Bilinear = 1,
        Trilinear = 2,
    }

    public class Texture : Object
    {
        internal int m_Width;
        internal int m_Height;

        public virtual int width { get => m_Width; set => m_Width = value; }
        public virtual int height { get => m_Height; set => m_Height = value; }
        public TextureWrapMode wrapMode { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    /// <summary>A bag of named properties; unset colors read white, unset texture scales read (1, 1).</summary>
    public class Material : Object
    {
        Shader m_Shader;
        Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        Dictionary<string, Vector4> m_Vectors = new Dictionary<string, Vector4>();
        Dictionary<string, Texture> m_Textures = new Dictionary<string, Texture>();
        Dictionary<string, Vector2> m_Offsets = new Dictionary<string, Vector2>();
        Dictionary<string, Vector2> m_Scales = new Dictionary<string, Vector2>();
        Dictionary<string, Matrix4x4> m_Matrices = new Dictionary<string, Matrix4x4>();
        List<string> m_Keywords = new List<string>();
        int m_RenderQueue = -1;
        // The renderer whose .material getter made (or was given) this instance.
        internal Renderer m_InstanceOwner;

        public Material(Shader shader) { m_Shader = shader; }

        public Material(Material source)
        {
            if (IsNull(source)) return;
            CopyFrom(source);
            name = source.name;
        }

        /// <summary>Unity 4: a material from shader source text.</summary>
        public Material(string contents) { m_Shader = Shader.FromSource(contents); }

        void CopyFrom(Material source)
        {
            m_Shader = source.m_Shader;
            m_Floats = new Dictionary<string, float>(source.m_Floats);
            m_Vectors = new Dictionary<string, Vector4>(source.m_Vectors);
            m_Textures = new Dictionary<string, Texture>(source.m_Textures);
            m_Offsets = new Dictionary<string, Vector2>(source.m_Offsets);
            m_Scales = new Dictionary<string, Vector2>(source.m_Scales);
            m_Matrices = new Dictionary<string, Matrix4x4>(source.m_Matrices);
            m_Keywords = new List<string>(source.m_Keywords);
            m_RenderQueue = source.m_RenderQueue;
        }

        internal override Object InternalClone()
        {
            var copy = (Material)base.InternalClone();
            copy.CopyFrom(this);
            copy.m_InstanceOwner = null;
            return copy;
        }

        public Shader shader
        {
            get => m_Shader;
            set => m_Shader = value;
        }

        public Color color
        {
            get => GetColor("_Color");
            set => SetColor("_Color", value);
        }

        public Texture mainTexture
        {
            get => GetTexture("_MainTex");
            set => SetTexture("_MainTex", value);
        }

        public Vector2 mainTextureOffset
        {
            get => GetTextureOffset("_MainTex");
            set => SetTextureOffset("_MainTex", value);
        }

        public Vector2 mainTextureScale
        {
            get => GetTextureScale("_MainTex");
            set => SetTextureScale("_MainTex", value);
        }

        public bool HasProperty(string propertyName)
        {
            if (propertyName == null) return false;
            return m_Floats.ContainsKey(propertyName) || m_Vectors.ContainsKey(propertyName) || m_Textures.ContainsKey(propertyName)
                || (!IsNull(m_Shader) && m_Shader.m_Properties.Contains(propertyName));
        }

        public void SetFloat(string propertyName, float value) => m_Floats[propertyName] = value;
        public float GetFloat(string propertyName) => m_Floats.TryGetValue(propertyName, out float v) ? v : 0f;
        public void SetColor(string propertyName, Color color) => m_Vectors[propertyName] = color;
        public Color GetColor(string propertyName) => m_Vectors.TryGetValue(propertyName, out Vector4 v) ? (Color)v : Color.white;
        public void SetVector(string propertyName, Vector4 vector) => m_Vectors[propertyName] = vector;
        public void SetTexture(string propertyName, Texture texture) => m_Textures[propertyName] = texture;
        public Texture GetTexture(string propertyName) => m_Textures.TryGetValue(propertyName, out Texture t) ? t : null;
        public void SetTextureOffset(string propertyName, Vector2 offset) => m_Offsets[propertyName] = offset;
        public Vector2 GetTextureOffset(string propertyName) => m_Offsets.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.zero;
        public void SetTextureScale(string propertyName, Vector2 scale) => m_Scales[propertyName] = scale;
        public Vector2 GetTextureScale(string propertyName) => m_Scales.TryGetValue(propertyName, out Vector2 v) ? v : Vector2.one;
    }

    /// <summary>
    /// Holds materials like Unity: sharedMaterial(s) are the assets; the material(s) getters give this renderer
    /// its own copies (named "... (Instance)") the first time and the same copies afterwards.
    /// </summary>
    public class Renderer : Component
    {
        internal Material[] m_Materials = new Material[0];
        internal bool m_Enabled = true;

        public bool enabled
        {
            get => m_Enabled;
            set => m_Enabled = value;
        }

        public bool castShadows { get; set; } = true;
        public bool receiveShadows { get; set; } = true;
        public int lightmapIndex { get; set; } = -1;
        public Vector4 lightmapTilingOffset { get; set; } = new Vector4(1f, 1f, 0f, 0f);

        /// <summary>Nothing is drawn: a renderer counts as visible while it is enabled on an active object.</summary>
        public bool isVisible => m_Enabled && gameObject != null && gameObject.activeInHierarchy;

        /// <summary>World-space bounds; without a mesh, a point at the transform's position.</summary>
        public Bounds bounds => GetWorldBounds();

        internal virtual Bounds GetWorldBounds() => new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero);

        /// <summary>The axis-aligned box around a local box moved by m.</summary>
        internal static Bounds TransformBounds(Matrix4x4 m, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            var b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                Vector3 corner = new Vector3((i & 1) != 0 ? e.x : -e.x, (i & 2) != 0 ? e.y : -e.y, (i & 4) != 0 ? e.z : -e.z);
                b.Encapsulate(m.MultiplyPoint3x4(c + corner));
            }
            return b;
        }

        public Material sharedMaterial
        {
            get => m_Materials.Length > 0 ? m_Materials[0] : null;
            set
            {
                Material[] mats = m_Materials.Length > 0 ? (Material[])m_Materials.Clone() : new Material[1];
                mats[0] = value;
                m_Materials = mats;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])m_Materials.Clone();
            set => m_Materials = value != null ? (Material[])value.Clone() : new Material[0];
        }

        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) return null;
                return OwnedMaterial(0);
            }
            set
            {
                sharedMaterial = value;
                if (!IsNull(value)) value.m_InstanceOwner = this;
            }
        }

        public Material[] materials
        {
            get
            {
                for (int i = 0; i < m_Materials.Length; i++) OwnedMaterial(i);
                return (Material[])m_Materials.Clone();
            }
            set
            {
                sharedMaterials = value;
                foreach (Material m in m_Materials)
                    if (!IsNull(m)) m.m_InstanceOwner = this;
            }
        }

        Material OwnedMaterial(int index)
        {
            Material m = m_Materials[index];
            if (IsNull(m)) return null;
            if (ReferenceEquals(m.m_InstanceOwner, this)) return m;
            var copy = new Material(m) { name = m.name + " (Instance)", m_InstanceOwner = this };
            Material[] mats = (Material[])m_Materials.Clone();
            mats[index] = copy;
            m_Materials = mats;
            return copy;
        }
    }

    /// <summary>Bounds: its MeshFilter's mesh bounds under the transform (a point without a mesh).</summary>
    public class MeshRenderer : Renderer
    {
        internal override Bounds GetWorldBounds()
        {
            var mf = gameObject != null ? gameObject.GetComponent(typeof(MeshFilter)) as MeshFilter : null;
            if (IsNull(mf) || IsNull(mf.sharedMesh) || transform == null) return base.GetWorldBounds();
            return TransformBounds(transform.localToWorldMatrix, mf.sharedMesh.bounds);
        }
    }

    public enum SkinQuality
    {
        Auto = 0,
        Bone1 = 1,
        Bone2 = 2,
        Bone4 = 4,
        // Other names the game uses for the same values.
        Bones2 = 2,
        High = 4,
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh { get; set; }

        public Transform[] bones { get; set; } = new Transform[0];
        public Transform rootBone { get; set; }
        public SkinQuality quality { get; set; }
        Bounds? m_LocalBounds;

        /// <summary>The mesh's bounds until set.</summary>
        public Bounds localBounds
        {
            get => m_LocalBounds ?? (IsNull(sharedMesh) ? default(Bounds) : sharedMesh.bounds);
            set => m_LocalBounds = value;
        }

        /// <summary>localBounds under the root bone, else the transform.</summary>
        internal override Bounds GetWorldBounds()
        {
            Bounds local = localBounds;
            Transform t = !IsNull(rootBone) ? rootBone : transform;
            if (t == null) return local;
            return TransformBounds(t.localToWorldMatrix, local);
        }
    }
}
