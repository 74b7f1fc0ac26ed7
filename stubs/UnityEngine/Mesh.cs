// Part of the Unity engine stand-in: Mesh (vertex data kept in memory; CombineMeshes really concatenates), MeshFilter, MeshCollider, CombineInstance, BoneWeight, StaticBatchingUtility.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Mesh keeps its vertex attributes and one index list per submesh in memory, copying arrays in
    /// and out. CombineMeshes appends the instances' data with rebased indices, and MeshFilter
    /// hands out its own clone the first time mesh is read. BoneWeight has no fields here, unlike
    /// Unity's, which carries four bone indices and four weights.
    /// </summary>
    public struct BoneWeight
    {
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public int subMeshIndex { get; set; }
        public Matrix4x4 transform { get; set; }
    }

    public enum MeshTopology
    {
        Triangles = 0,
        Quads = 2,
        Lines = 3,
        LineStrip = 4,
        Points = 5,
    }

    /// <summary>A mesh whose arrays are stored as given (getters return copies, as in Unity).</summary>
    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector4[] m_Tangents = new Vector4[0];
        Vector2[] m_UV = new Vector2[0];
        Vector2[] m_UV2 = new Vector2[0];
        Color[] m_Colors = new Color[0];
        BoneWeight[] m_BoneWeights = new BoneWeight[0];
        List<int[]> m_SubMeshes = new List<int[]> { new int[0] };
        Bounds m_Bounds;

        public Mesh() { name = ""; }

        public bool isReadable { get; internal set; } = true;
        public int vertexCount => m_Vertices.Length;

        public int subMeshCount
        {
            get => m_SubMeshes.Count;
            set
            {
                if (value < 0) return;
                while (m_SubMeshes.Count < value) m_SubMeshes.Add(new int[0]);
                if (m_SubMeshes.Count > value) m_SubMeshes.RemoveRange(value, m_SubMeshes.Count - value);
            }
        }

        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        public Vector3[] vertices
        {
            get => (Vector3[])m_Vertices.Clone();
            set { m_Vertices = value != null ? (Vector3[])value.Clone() : new Vector3[0]; RecalculateBounds(); }
        }

        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
        public Vector4[] tangents { get => (Vector4[])m_Tangents.Clone(); set => m_Tangents = Copy(value); }
        public Vector2[] uv { get => (Vector2[])m_UV.Clone(); set => m_UV = Copy(value); }
        public Color[] colors { get => (Color[])m_Colors.Clone(); set => m_Colors = Copy(value); }

        public Color32[] colors32
        {
            get
            {
                var r = new Color32[m_Colors.Length];
                for (int i = 0; i < r.Length; i++) r[i] = m_Colors[i];
                return r;
            }
            set
            {
                if (value == null) { m_Colors = new Color[0]; return; }
                m_Colors = new Color[value.Length];
                for (int i = 0; i < value.Length; i++) m_Colors[i] = value[i];
            }
        }

        static T[] Copy<T>(T[] a) => a != null ? (T[])a.Clone() : new T[0];

        /// <summary>All submeshes' indices together.</summary>
        public int[] triangles
        {
            get
            {
                var all = new List<int>();
                foreach (int[] s in m_SubMeshes) all.AddRange(s);
                return all.ToArray();
            }
            set
            {
                m_SubMeshes = new List<int[]> { Copy(value) };
            }
        }

        public void SetTriangles(int[] triangles, int submesh) => SetIndices(triangles, MeshTopology.Triangles, submesh);

        /// <summary>
        /// The topology argument is ignored and only the indices are kept. Unity records a topology
        /// for each submesh and rejects a submesh index at or past subMeshCount; here the submesh
        /// list grows to hold that index.
        /// </summary>
        public void SetIndices(int[] indices, MeshTopology topology, int submesh)
        {
            if (submesh < 0) throw new IndexOutOfRangeException("Failed setting triangles. Submesh index is out of bounds.");
            subMeshCount = Math.Max(subMeshCount, submesh + 1);
            m_SubMeshes[submesh] = Copy(indices);
        }

        public void Clear() => Clear(true);

        public void Clear(bool keepVertexLayout)
        {
            m_Vertices = new Vector3[0];
            m_Normals = new Vector3[0];
            m_Tangents = new Vector4[0];
            m_UV = new Vector2[0];
            m_UV2 = new Vector2[0];
            m_Colors = new Color[0];
            m_BoneWeights = new BoneWeight[0];
            m_SubMeshes = new List<int[]> { new int[0] };
            m_Bounds = new Bounds();
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (Vector3 v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        public void CombineMeshes(CombineInstance[] combine) => CombineMeshes(combine, true, true);
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes) => CombineMeshes(combine, mergeSubMeshes, true);

        /// <summary>
        /// Replaces this mesh with the instances' meshes one after another (vertices moved by each transform when
        /// useMatrices), taking each instance's subMeshIndex as one submesh, or all of them as a single submesh.
        /// </summary>
        public void CombineMeshes(CombineInstance[] combine, bool mergeSubMeshes, bool useMatrices)
        {
            if (combine == null) throw new ArgumentNullException(nameof(combine));
            var verts = new List<Vector3>();
            var norms = new List<Vector3>();
            var tans = new List<Vector4>();
            var uvs = new List<Vector2>();
            var uv2s = new List<Vector2>();
            var cols = new List<Color>();
            var weights = new List<BoneWeight>();
            var subs = new List<int[]>();
            var merged = new List<int>();
            bool anyNormals = false, anyTangents = false, anyUV = false, anyUV2 = false, anyColors = false, anyWeights = false;
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (IsNull(m))
                {
                    Debug.LogError("Combine mesh instance is null!");
                    continue;
                }
                if (ci.subMeshIndex < 0 || ci.subMeshIndex >= m.subMeshCount)
                {
                    Debug.LogError("Submesh index " + ci.subMeshIndex + " is invalid for mesh " + m.name + ".");
                    continue;
                }
                int baseIndex = verts.Count, n = m.m_Vertices.Length;
                Matrix4x4 mat = ci.transform;
                // A zero or identity transform is skipped here. Unity applies every instance's
                // matrix when useMatrices is true, so a default CombineInstance, whose transform
                // is all zeros, collapses its vertices to the origin in Unity but keeps them in
                // place here.
                bool apply = useMatrices && mat != Matrix4x4.zero && mat != Matrix4x4.identity;
                for (int i = 0; i < n; i++)
                {
                    verts.Add(apply ? mat.MultiplyPoint3x4(m.m_Vertices[i]) : m.m_Vertices[i]);
                    norms.Add(i < m.m_Normals.Length ? (apply ? mat.MultiplyVector(m.m_Normals[i]).normalized : m.m_Normals[i]) : Vector3.zero);
                    tans.Add(i < m.m_Tangents.Length ? m.m_Tangents[i] : Vector4.zero);
                    uvs.Add(i < m.m_UV.Length ? m.m_UV[i] : Vector2.zero);
                    uv2s.Add(i < m.m_UV2.Length ? m.m_UV2[i] : Vector2.zero);
                    cols.Add(i < m.m_Colors.Length ? m.m_Colors[i] : Color.white);
                    weights.Add(i < m.m_BoneWeights.Length ? m.m_BoneWeights[i] : default(BoneWeight));
                }
                anyNormals |= m.m_Normals.Length > 0;
                anyTangents |= m.m_Tangents.Length > 0;
                anyUV |= m.m_UV.Length > 0;
                anyUV2 |= m.m_UV2.Length > 0;
                anyColors |= m.m_Colors.Length > 0;
                anyWeights |= m.m_BoneWeights.Length > 0;
                int[] src = m.m_SubMeshes[ci.subMeshIndex];
                var idx = new int[src.Length];
                for (int i = 0; i < src.Length; i++) idx[i] = src[i] + baseIndex;
                if (mergeSubMeshes) merged.AddRange(idx);
                else subs.Add(idx);
            }
            m_Vertices = verts.ToArray();
            m_Normals = anyNormals ? norms.ToArray() : new Vector3[0];
            m_Tangents = anyTangents ? tans.ToArray() : new Vector4[0];
            m_UV = anyUV ? uvs.ToArray() : new Vector2[0];
            m_UV2 = anyUV2 ? uv2s.ToArray() : new Vector2[0];
            m_Colors = anyColors ? cols.ToArray() : new Color[0];
            m_BoneWeights = anyWeights ? weights.ToArray() : new BoneWeight[0];
            m_SubMeshes = mergeSubMeshes ? new List<int[]> { merged.ToArray() } : (subs.Count > 0 ? subs : new List<int[]> { new int[0] });
            RecalculateBounds();
        }

        internal override Object InternalClone()
        {
            var copy = (Mesh)base.InternalClone();
            copy.m_SubMeshes = new List<int[]>();
            foreach (int[] s in m_SubMeshes) copy.m_SubMeshes.Add((int[])s.Clone());
            return copy;
        }

        /// <summary>
        /// For the asset loaders: a mesh from text lines `v x y z`, `n x y z`, `uv u v`, `sub` (starts the next
        /// submesh) and `f a b c` (a triangle of 0-based vertex indices in the current submesh).
        /// </summary>
        internal static Mesh FromText(string name, string text)
        {
            var mesh = new Mesh { name = name ?? "" };
            var v = new List<Vector3>();
            var n = new List<Vector3>();
            var uv = new List<Vector2>();
            var subs = new List<List<int>> { new List<int>() };
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            foreach (string raw in text.Replace("\r", "").Split('\n'))
            {
                string[] p = raw.Trim().Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (p.Length == 0 || p[0].StartsWith("#", StringComparison.Ordinal)) continue;
                switch (p[0])
                {
                    case "v" when p.Length >= 4: v.Add(new Vector3(float.Parse(p[1], inv), float.Parse(p[2], inv), float.Parse(p[3], inv))); break;
                    case "n" when p.Length >= 4: n.Add(new Vector3(float.Parse(p[1], inv), float.Parse(p[2], inv), float.Parse(p[3], inv))); break;
                    case "uv" when p.Length >= 3: uv.Add(new Vector2(float.Parse(p[1], inv), float.Parse(p[2], inv))); break;
                    case "sub": if (subs[subs.Count - 1].Count > 0 || subs.Count == 1 && v.Count > 0) subs.Add(new List<int>()); break;
                    case "f" when p.Length >= 4:
                        for (int i = 1; i <= 3; i++) subs[subs.Count - 1].Add(int.Parse(p[i], inv));
                        break;
                }
            }
            if (subs.Count > 1 && subs[0].Count == 0) subs.RemoveAt(0);
            mesh.vertices = v.ToArray();
            mesh.normals = n.ToArray();
            mesh.uv = uv.ToArray();
            mesh.subMeshCount = subs.Count;
            for (int i = 0; i < subs.Count; i++) mesh.SetTriangles(subs[i].ToArray(), i);
            return mesh;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Owned;

        public Mesh sharedMesh
        {
            get => m_Mesh;
            set { m_Mesh = value; m_Owned = false; }
        }

        /// <summary>This filter's own copy of the shared mesh (made the first time).</summary>
        public Mesh mesh
        {
            get
            {
                if (IsNull(m_Mesh)) { m_Mesh = new Mesh(); m_Owned = true; }
                else if (!m_Owned)
                {
                    var copy = (Mesh)m_Mesh.InternalClone();
                    copy.name = m_Mesh.name + " Instance";
                    m_Mesh = copy;
                    m_Owned = true;
                }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Owned = true; }
        }

        internal override void OnInstantiated(Component original) => m_Owned = false;
    }

    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }

        internal override Bounds GetWorldBounds()
        {
            if (!IsNull(sharedMesh) && sharedMesh.vertexCount > 0)
            {
                Bounds b = sharedMesh.bounds;
                return LocalBoxToWorld(b.center, b.size);
            }
            return base.GetWorldBounds();
        }
    }

    /// <summary>Nothing is batched; the objects stay as they are.</summary>
    public sealed class StaticBatchingUtility
    {
        public static void Combine(GameObject staticBatchRoot) { }
        public static void Combine(GameObject[] gos, GameObject staticBatchRoot) { }
    }
}
