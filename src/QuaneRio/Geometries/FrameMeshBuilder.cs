/*
 * Builds a flat rectangular frame in the XZ plane: an outer rectangle with a rectangular hole,
 * both centred on the origin. Eight corner vertices are joined by eight triangles, two for each
 * side band.
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    public class FrameMeshBuilder : IMeshBuilder
    {
        public float InnerWidth;
        public float InnerHeight;
        public float OuterWidth;
        public float OuterHeight;

        #region IMeshBuilder 멤버

        public Mesh Build()
        {
            Mesh mesh = new Mesh();

            float w1 = InnerWidth /2.0f;
            float h1 = InnerHeight / 2.0f;
            float w2 = OuterWidth / 2.0f;
            float h2 = OuterHeight / 2.0f;

            // Indices 0-3 are the inner corners and 4-7 the outer ones. Each set is ordered
            // (-x,-z), (+x,-z), (-x,+z), (+x,+z).
            Vector3[] vertices = new Vector3[]
            {
                new Vector3(-w1,0,-h1),new Vector3(w1,0,-h1),new Vector3(-w1,0,h1),new Vector3(w1,0,h1),
                new Vector3(-w2,0,-h2),new Vector3(w2,0,-h2),new Vector3(-w2,0,h2) ,new Vector3(w2,0,h2)
            };

            mesh.vertices = vertices;

            // Each pair of rows fills one band: first the +Z band, then -X, then -Z, then +X. A
            // hole only appears while the inner sizes are smaller than the outer ones.
            int[] triangles = new int[]
            {
                2,7,3,
                2,6,7,
                0,6,2,
                0,4,6,
                1,4,0,
                1,5,4,
                1,3,5,
                3,7,5
            };

            mesh.triangles = triangles;


            mesh.RecalculateBounds();
            mesh.RecalculateNormals();
            // 정보생성
            mesh.name = GetMeshName();

            return mesh;
        }


        public string GetMeshName()
        {
            return string.Format("Frame_({0},{1},{2},{3})", InnerWidth, InnerHeight, OuterWidth, OuterHeight);
        }

        #endregion
    }
}
