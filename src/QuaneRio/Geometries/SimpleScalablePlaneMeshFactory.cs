using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    public class SimpleScalablePlaneMeshFactory : IScalablePlaneMeshFactory 
    {
        /// <summary>
        /// Builds one cell per unit, so (w+1)·(h+1) vertices: a 16×16 plane has 289. The UVs repeat
        /// every 1/TexGridSize units.
        /// </summary>
        public UnityEngine.Mesh CreateMesh(int w, int h)
        {
            Mesh mesh = new Mesh();


            //(w + 1) x (h + 1)  정점 만들기 
            //동적 배열 쓰기 전에는 2차원 배열을 쓰기 위에선 2차원 배열을 1차원 공간으로 매핑하는 공식이있다.
            Vector3[] vertices = new Vector3[(w + 1) * (h + 1)];

            // UV 정보를 만든다.
            Vector2[] uvs = new Vector2[(w + 1) * (h + 1)]; //uv 정보를 Vertices 갯수로 만들어 둔다.

            for (int z = 0; z <= h; z++) // z 높이만큼
            {
                for (int x = 0; x <= w; x++) //  x 넓이 만큼
                {
                    // Z 매핑 정보에 따라 너비 Length인 배열을 하나 만든다.
                    int index = (z) * (w + 1) + x;

                    // The offsets centre the grid on the origin. With w = 4, x runs from -2 to 2.
                    float halfW = -w / 2.0f + x;
                    float halfH = -h / 2.0f + z;

                    vertices[index] = new Vector3(halfW, 0, halfH); // 배열안에 넣을 정점의 위치
                    float u = TexGridSize * x;
                    float v = TexGridSize *  z;

                    uvs[index] = new Vector2(u, v); // 0.125
                }
            }
            mesh.vertices = vertices; // 원본 정점정보를 담음
            mesh.uv = uvs; // 정점에 대응되는 uv정보를 담음



            // 삼각형만들기 [(w x h) * 2]
            // 사각형 1개당 삼각형이 2개가 필요하고
            int[] triangles = new int[(w * h) * 2 * 3]; // 어떤 삼각형인지 정보를 숫자로 남김

            int index2 = 0;

            for (int z = 0; z < h; z++)
            {
                for (int x = 0; x < w; x++)
                {

                    // 폴리곤 추가
                    // 2차 배열에서 1 차 배열로 바꾸는 공식에 따라서 만든다.
                    int index = x + z * (w + 1);
                    int nextColumnIndex = index + 1;

                    // Row-major indexing: the vertex at (x, z) sits at x + z·(w+1), so one row up
                    // is w+1 further on.
                    int nextRowIndex = x + (z + 1) * (w + 1);
                    int diagnoalIndex = nextRowIndex + 1;

                    // index번째 삼각형 배열에 넣을 인덱스 정보 어떤 정점에서 시작해서 어느 정점으로 끝나는지 남김
                    triangles[index2++] = index;
                    triangles[index2++] = diagnoalIndex;
                    triangles[index2++] = nextColumnIndex;

                    triangles[index2++] = index;
                    triangles[index2++] = nextRowIndex;
                    triangles[index2++] = diagnoalIndex;
                }
            }

            //위에서 만든 triangles 이라는 삼각형 인덱스 배열을 할당
            mesh.triangles = triangles;

            mesh.RecalculateNormals();

            mesh.RecalculateBounds();

            mesh.name = GetMeshName(w,h);
            return mesh;
        }

        public string GetMeshName(int w, int h)
        {
            return string.Format( "ScalablePlane_Simple({0}x{1})", w, h );
        }

        #region IScalablePlaneMeshFactory 멤버


        public float TexGridSize { get; set; }


        public int TexSize { get; set; }

        #endregion
    }
}
