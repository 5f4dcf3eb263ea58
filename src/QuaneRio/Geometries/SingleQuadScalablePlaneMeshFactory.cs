/*
 * Builds a w × h plane as a single quad of four vertices centred on the origin in XZ. The texture
 * repeats through UVs that go past 1 instead of through extra vertices. TexGridSize must be set
 * before CreateMesh; if it stays 0, every UV collapses to (0,0).
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    public class SingleQuadScalablePlaneMeshFactory : IScalablePlaneMeshFactory
    {
        public UnityEngine.Mesh CreateMesh(int w, int h)
        {
            // 6 평면을 하나의 쿼드에서 처리할 수 있도록 만든 메시팩토리
            Mesh mesh = new Mesh();

            Vector3[] vertices = new Vector3[4];
            Vector2[] uvs = new Vector2[4];

            float hw = w/2.0f;
            float hh = h /2.0f;

            vertices[0] = new Vector3(-hw,0,-hh);
            vertices[1] = new Vector3(hw,0,-hh);
            vertices[2] = new Vector3(-hw,0,hh);
            vertices[3] = new Vector3(hw,0,hh);

            // For example, w=20 with TexGridSize 0.125 gives u up to 2.5 across the quad.
            float ch = TexGridSize * w;
            float cv = TexGridSize * h;
            uvs[0] = new Vector2(0,0);
            uvs[1] = new Vector2(ch,0);
            uvs[2] = new Vector2(0,cv);
            uvs[3] = new Vector2(ch,cv);

            mesh.vertices = vertices;
            mesh.uv = uvs;

            // Triangles (0,2,1) and (1,2,3) are clockwise seen from +Y.
            int[] triangles = new int[] { 0,2,1,1,2,3 };
            mesh.triangles = triangles;


            mesh.RecalculateBounds();
            mesh.RecalculateNormals();


            mesh.name = GetMeshName(w,h);

            return mesh;
        }

        public string GetMeshName(int w, int h)
        {
            return string.Format( "ScalablePlane_SingleQuad({0}x{1})", w, h ); 
        }

        #region IScalablePlaneMeshFactory 멤버


        public float TexGridSize { get; set; }


        public int TexSize { get; set; }

        #endregion
    }
}
