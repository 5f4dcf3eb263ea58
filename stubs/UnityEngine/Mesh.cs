// Stand-in for the Unity engine (UnityEngine): Mesh and CombineInstance. Nothing is uploaded to a GPU, but the geometry is kept:
// arrays are copied in and out as in Unity, bounds come from the vertices, normals from the triangles, CombineMeshes merges.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        private Vector3[] m_Vertices = new Vector3[0];
        private Vector3[] m_Normals = new Vector3[0];
        private Vector2[] m_Uv = new Vector2[0];
        private Vector2[] m_Uv2 = new Vector2[0];
        private int[] m_Triangles = new int[0];
        private Bounds m_Bounds;

        public Mesh() { }

        public Vector3[] vertices { get => (Vector3[])m_Vertices.Clone(); set => m_Vertices = Copy(value); }
        /// <summary>
        /// The normals, uv and uv2 setters keep an array of any length, unlike Unity, which logs an
        /// error and rejects one whose length differs from the vertex count; CombineMeshes below
        /// drops any such channel from the merged mesh.
        /// </summary>
        public Vector3[] normals { get => (Vector3[])m_Normals.Clone(); set => m_Normals = Copy(value); }
        public Vector2[] uv { get => (Vector2[])m_Uv.Clone(); set => m_Uv = Copy(value); }
        public Vector2[] uv2 { get => (Vector2[])m_Uv2.Clone(); set => m_Uv2 = Copy(value); }
        public int vertexCount => m_Vertices.Length;
        public Bounds bounds { get => m_Bounds; set => m_Bounds = value; }

        // As in Unity, assigning triangles recalculates the bounds.
        public int[] triangles
        {
            get => (int[])m_Triangles.Clone();
            set
            {
                int[] tris = Copy(value);
                // Only the index range is checked: a length that is not a multiple of 3 is taken
                // here, unlike Unity, which logs an error and keeps the old triangles;
                // RecalculateNormals then skips the 1 or 2 trailing indices.
                foreach (int index in tris)
                    if (index < 0 || index >= m_Vertices.Length)
                    {
                        Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices.");
                        return;
                    }
                m_Triangles = tris;
                RecalculateBounds();
            }
        }

        internal Mesh Duplicate(string newName) => new Mesh
        {
            name = newName, m_Vertices = m_Vertices, m_Normals = m_Normals, m_Uv = m_Uv, m_Uv2 = m_Uv2,
            m_Triangles = m_Triangles, m_Bounds = m_Bounds
        };

        static T[] Copy<T>(T[] source) => source == null ? new T[0] : (T[])source.Clone();

        public void Clear()
        {
            m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Uv2 = new Vector2[0];
            m_Triangles = new int[0]; m_Bounds = default(Bounds);
        }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = default(Bounds); return; }
            Vector3 min = m_Vertices[0], max = m_Vertices[0];
            foreach (Vector3 v in m_Vertices) { min = Vector3.Min(min, v); max = Vector3.Max(max, v); }
            m_Bounds = new Bounds((min + max) * 0.5f, max - min);
        }

        public void RecalculateNormals()
        {
            var sums = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 face = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                sums[a] += face; sums[b] += face; sums[c] += face;
            }
            for (int i = 0; i < sums.Length; i++) sums[i] = sums[i].normalized;
            m_Normals = sums;
        }

        public void CombineMeshes(CombineInstance[] combine)
        {
            var verts = new List<Vector3>(); var norms = new List<Vector3>(); var uvs = new List<Vector2>(); var uvs2 = new List<Vector2>();
            var tris = new List<int>();
            bool hasNormals = true, hasUv = true, hasUv2 = true;
            foreach (CombineInstance ci in combine)
            {
                Mesh m = ci.mesh;
                if (m == null) continue;
                int offset = verts.Count;
                foreach (Vector3 v in m.m_Vertices) verts.Add(ci.transform.MultiplyPoint3x4(v));
                hasNormals &= m.m_Normals.Length == m.m_Vertices.Length;
                hasUv &= m.m_Uv.Length == m.m_Vertices.Length;
                hasUv2 &= m.m_Uv2.Length == m.m_Vertices.Length;
                foreach (Vector3 n in m.m_Normals) norms.Add(ci.transform.MultiplyVector(n).normalized);
                uvs.AddRange(m.m_Uv); uvs2.AddRange(m.m_Uv2);
                foreach (int t in m.m_Triangles) tris.Add(t + offset);
            }
            Clear();
            m_Vertices = verts.ToArray();
            if (hasNormals) m_Normals = norms.ToArray();
            if (hasUv) m_Uv = uvs.ToArray();
            if (hasUv2) m_Uv2 = uvs2.ToArray();
            m_Triangles = tris.ToArray();
            RecalculateBounds();
        }
    }

    public struct CombineInstance
    {
        public Mesh mesh { get; set; }
        public Matrix4x4 transform { get; set; }
    }
}
