/*
 * Builds a closed ring (annulus) in the XZ plane from an inner radius, an outer radius and Slices
 * angular steps. The static CreateMeshVertices produces interleaved inner/outer vertices and UVs
 * that place the ring inside a unit texture square. It also adds two triangles per step and wraps
 * the last step back to the first pair. Build copies the three arrays into a Unity Mesh and names
 * it.
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    /// <summary>
    /// 반지름과 잘라내야 할 갯수를 전달하는 도넛형 메시가 생성
    /// </summary>
    public class RingMeshBuilder : IMeshBuilder
    {
        public float InnerRadius; //내부반지름
        public float OuterRadius; // 외부 반지름
        public int Slices; // 각도 분할수 , 자를수 있는 최대 각도 수

        public static void CreateMeshVertices(float innerRadius, float outerRadius, int slices, out Vector3[] vertices, out Vector2[] uvs, out int[] indices)
        {
            // 메쉬는 정점들을 선의 그룹화에 따라 배치해서 다각형을 만듦(도형)


            float step = (float)(System.Math.PI * 2.0 / slices);
            // There is no duplicated seam vertex: only slices pairs, with even indices inner and
            // odd indices outer.
            vertices = new Vector3[slices * 2];
            for (int i = 0; i < slices; ++i) {

                float sin = Mathf.Sin(step * i);
                float cos = Mathf.Cos(step * i);

                float innerX = cos * innerRadius;
                float innerZ = sin * innerRadius;

                float outerX = cos * outerRadius;
                float outerZ = sin * outerRadius;

                Vector3 vi = new Vector3(innerX, 0, innerZ);
                Vector3 vo = new Vector3(outerX, 0, outerZ);

                vertices[i * 2] = vi;
                vertices[i * 2 + 1] = vo;
            }

            //uv 만들기 각각의 정점에 대한 uv
            uvs = new Vector2[slices * 2];
            for(int i=0; i < slices; ++i)
            {
                float radian = step * i;

                float sin = Mathf.Sin(radian);
                float cos = Mathf.Cos(radian);


                Vector2 offset = new Vector2(0.5f, 0.5f);
                // Inner points map to radius 0.25 and outer points to radius 0.5 around UV
                // (0.5,0.5), whatever the real radii are.
                Vector2 ui = ( new Vector2(cos, sin) * 0.5f * 0.5f) + offset;
                Vector2 uo = ( new Vector2(cos, sin) * 0.5f ) + offset;

                uvs[i * 2] = ui;
                uvs[i * 2 + 1] = uo;
                       
            }

            // create triangle

            indices = new int[6 * slices]; // 3 x 2 = 6
            for(int i=0; i < slices; ++i)
            {
                int indexInner1 = i * 2;
                int indexOuter1 = i * 2 + 1;

                // The modulo closes the ring. With slices=4 the array length is 8, so step i=3
                // joins vertices 6 and 7 to vertices 0 and 1.
                int indexInner2 = (indexInner1 + 2) % vertices.Length;
                int indexOuter2 = (indexOuter1 + 2) % vertices.Length;


            

                // Triangles (inner1, outer2, outer1) and (inner1, inner2, outer2) are clockwise
                // from +Y while OuterRadius exceeds InnerRadius.
                indices[i * 6 + 0 ] = indexInner1;
                indices[i * 6 + 1 ] = indexOuter2;
                indices[i * 6 + 2 ] = indexOuter1;

                indices[i * 6 + 3 ] = indexInner1;
                indices[i * 6 + 4 ] = indexInner2;
                indices[i * 6 + 5 ] = indexOuter2;

            }

         
        }

        #region IMeshBuilder 멤버

        public Mesh Build()
        {
            Mesh mesh = new Mesh();
            Vector3[] vertices;
            Vector2[] uvs;
            int[] indices;
            CreateMeshVertices(InnerRadius, OuterRadius, Slices, out vertices, out uvs, out indices);

            mesh.vertices = vertices;
            mesh.uv = uvs;
            mesh.triangles = indices;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            // Donut_(Inner,Outer,Slice)
            // Donut_(0.5,1,Slice)
            mesh.name = GetMeshName();

            return mesh;
        }


        /// <summary>
        /// The name has the form Donut_(inner,outer,slices), built from the three fields.
        /// </summary>
        public string GetMeshName()
        {
            return string.Format("Donut_({0},{1},{2})", InnerRadius, OuterRadius, Slices);
        }

        #endregion
    }
}
