/*
 * Builds a flat disc in the XZ plane as a triangle fan: a ring of rim vertices around one centre
 * vertex. The static CreateMeshVertices does the geometry without needing an instance. Build
 * passes the Radius and Slices fields to it, fills a Unity Mesh and names it with GetMeshName.
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    /// <summary>
    /// 원 메시를 생성한다.
    /// </summary>
    class CircleMeshBuilder : IMeshBuilder
    {
        public float Radius; // 반지름
        public int Slices; // 분할수

        public CircleMeshBuilder()
        {
        }

        /// <summary>
        /// Rim vertices 0..slices-1 sit at angles 2π·i/slices, and index slices is the centre. For
        /// example, slices=4 gives rim points at 0°, 90°, 180° and 270° plus the centre, five
        /// vertices in all.
        /// </summary>
        public static void CreateMeshVertices(float radius, int slices, out Vector3[] vertices, out int[] indices)
        {
            float step = Mathf.PI * 2 / slices;

            vertices = new Vector3[slices + 1];
            for (int i = 0; i < slices; ++i) {
                float sin = Mathf.Sin(step * i);
                float cos = Mathf.Cos(step * i);

                float x = cos * radius;
                float z = sin * radius;

                Vector3 v = new Vector3(x, 0, z);
                vertices[i] = v;
            }

            vertices[slices] = Vector3.zero;

            // create triangle              
            indices = new int[3 * slices];
            for (int i = 0; i < slices; ++i) {
                int a = i;
                // The modulo sends the last triangle's second rim point back to vertex 0, which
                // closes the fan.
                int b = (i + 1) % slices;
                int c = slices;

                // Each triangle is stored as (rim i, centre, rim i+1). This order is clockwise
                // when seen from +Y, so the face shows from above.
                indices[i * 3 + 0] = a;
                indices[i * 3 + 2] = b;
                indices[i * 3 + 1] = c;
            }
        }

        public Mesh Build()
        {
            Mesh mesh = new Mesh();

            Vector3[] vertices;
            int[] indices;
            CreateMeshVertices(Radius, Slices, out vertices, out indices);

            mesh.vertices = vertices;
            mesh.triangles = indices;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            mesh.name = GetMeshName();

            return mesh;
        }

        public string GetMeshName()
        {
            return string.Format("Circle_({0},{1})", Radius, Slices);
        }
    }
}
