/*
 * Builds one flat quad of Width × Height in the XZ plane, centred on the origin. Its UVs stretch a
 * single copy of the texture across it, and its two triangles share the diagonal from corner 0 to
 * corner 3.
 */
using UnityEngine;
using System;

namespace Assets.QuaneRio.Geometries
{
    /// <summary>
    /// 사각형 정점과 주어진 가로 세로 정점을 이어서 메시를 만드는 빌더
    /// </summary>
    public class QuadMeshBuilder : IMeshBuilder
    {
        // [가로]
        public float Width;
        // [세로]
        public float Height;


        #region IMeshBuilder 멤버

        public Mesh Build()
        {
            // Debug.Assert only logs when assertions are enabled; it does not stop the build that
            // follows.
            Debug.Assert( Width > 0 );
            Debug.Assert( Height > 0 );

            Mesh mesh = new Mesh();

            float w = Width * 0.5f;
            float h = Height * 0.5f;

            // Corners are ordered (-x,-z), (+x,-z), (-x,+z), (+x,+z), matching the UV order below.
            mesh.vertices =  new Vector3[]
            {
                new Vector3(-w, 0, -h),
                new Vector3(w, 0, -h),
                new Vector3(-w, 0, h),
                new Vector3(w, 0, h)
            };

            mesh.uv =  new Vector2[]
             {
                 new Vector2(0, 0),
                 new Vector2(1, 0),
                 new Vector2(0, 1),
                 new Vector2(1, 1),
             };

            // Both triangles are clockwise seen from +Y while Width and Height are positive.
            mesh.triangles = new int[]
             {
                 0, 3, 1,
                 0, 2, 3,
             };

            mesh.RecalculateBounds();

            mesh.RecalculateNormals();

            return mesh;
        }


        public string GetMeshName()
        {
            return String.Format("Quad_{0}x{1}", Width, Height);
        }

        #endregion
    }
}
