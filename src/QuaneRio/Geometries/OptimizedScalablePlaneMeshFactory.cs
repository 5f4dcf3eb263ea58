/*
 * Builds a w × h plane in the XZ plane, centred on the origin, using as few grid cells as the
 * texture tile size allows. Cells are TexSize units wide, and the last row and column are trimmed
 * to the exact w and h. UVs grow by TexGridSize per unit, so the texture repeats once per full
 * cell. Vertices and UVs are computed together, then shifted, triangulated and named.
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    public class OptimizedScalablePlaneMeshFactory : IScalablePlaneMeshFactory
    {
        public OptimizedScalablePlaneMeshFactory()
        {
            // These are the same values ScalablePlaneMeshBuilder.CreateFactory assigns again after
            // construction.
            TexSize = 8; // 이거 갯수보다 크게는 잘라낼수 없다.
            TexGridSize = 1.0f / TexSize; // 1/8은 이제 0.125
        }

        #region IScalablePlaneMeshFactory 멤버

        public UnityEngine.Mesh CreateMesh(int w, int h)
        {
            Mesh mesh = new Mesh();

            // 분할 갯수
            
            // 랩도차례 필요한분할갯수
            int wSegmentCount = CalcRequiredSegmentCount(w); // 2
            // A 20-unit side with TexSize 8 gives 20/8 = 2 with remainder 4, so 3 segments.
            int hSegmentCount = CalcRequiredSegmentCount(h); // 2

            // 정점 만들기

            //(wSegment + 1 ) * (hSegment + 1 )
            // 3x3 = 9개
            Vector3[] vertices = new Vector3[(wSegmentCount + 1) * (hSegmentCount + 1)];
      
            // uv 만들기 UV는 정점 갯수만큼 있어야 한다.
            Vector2[] uvs = new Vector2[(wSegmentCount + 1) * (hSegmentCount + 1)]; // 9개


            for (int i = 0; i <= hSegmentCount; i++)
            {
                for(int j = 0; j <= wSegmentCount; j++)
                {
                    int index = i * (wSegmentCount + 1) + j;

                    // 원점으로부터 Z 위치 구하기
                    float z;
                    // The last row and column take the exact size rather than TexSize·i. For h=20
                    // the z values are 0, 8, 16 and 20, so the final cell is 4 deep. When h is
                    // divisible by TexSize, the two values agree.
                    if (i == hSegmentCount)
                        z = h;
                    else
                        z = TexSize * i;

                    float x;
                    if (j == wSegmentCount)
                        x = w;
                    else
                        x = TexSize * j;

                    vertices[index] = new Vector3(x, 0, z);//0,8,16 // 0,0,0 / 0,0,8,/ 0,0,16

                    // UV정보도 세팅해 주기
                    float u = TexGridSize * x;
                    float v = TexGridSize * z;
                    uvs[index] = new Vector2(u, v);
                }
            }

            // The centring shift happens after the UVs are computed, so the texture stays anchored
            // to the corner while the geometry is centred.
            float halfW = w / 2.0f;
            float halfH = h / 2.0f;
            for (int i = 0; i < vertices.Length; i++)
            {
                Vector3 p = vertices[i];
                vertices[i] = new Vector3(p.x - halfW, p.y, p.z - halfH);
            }

            mesh.vertices = vertices;
            mesh.uv = uvs;

            // 삼각형만들기 = 분할할수 있는 사각형 * 삼각형 개수
            int[] triangle = new int[wSegmentCount * hSegmentCount * 2 * 3];


            int index2 = 0;
            for (int i = 0; i < hSegmentCount; i++)
            {
                for(int j = 0; j < wSegmentCount; j++)
                {
                    // The grid is stored row by row with stride wSegmentCount+1. With a stride of
                    // 3, cell (0,0) uses vertices 0, 1, 3 and 4.
                    int index = j + i * (wSegmentCount + 1);

                    int nextColumnIndex =  index + 1;

                    int nextRowIndex = j + (i + 1) * (wSegmentCount + 1);
                    int diagnoalIndex = nextRowIndex + 1;

                    // Both triangles, (index, diagonal, nextColumn) and (index, nextRow,
                    // diagonal), are clockwise from +Y, so the plane faces up.
                    triangle[index2++] = index;
                    triangle[index2++] = diagnoalIndex;
                    triangle[index2++] = nextColumnIndex;

                    triangle[index2++] = index;
                    triangle[index2++] = nextRowIndex;
                    triangle[index2++] = diagnoalIndex;
                }
            }

            mesh.triangles = triangle;

            // 바운드 : 영역을 계산한다. 이 계산이 정확하지 않으면 충돌 영역 등을 확인하는 함수에서 문제가 발생할 수 있다. 컬링도
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            mesh.name = GetMeshName(w,h);
            return mesh;
        }

        public string GetMeshName(int w , int h )
        {
            return string.Format( "ScalablePlane_Optimize({0}x{1})", w, h );
        }

        #endregion


        public float TexGridSize { get; set; }


        /// <summary>
        /// Cell size in world units, also used as the divisor in CalcRequiredSegmentCount, so it
        /// must be non-zero.
        /// </summary>
        public int TexSize { get; set; }


        /// <summary>
        /// 필요한 조각 수를 구한다.
        /// </summary>
        /// <param name="x"></param>
        /// <returns></returns>
        public int CalcRequiredSegmentCount( int x )
        {
            // 8로 나누어서 나머지가 없다면 16 % 8 == 0
            if (x % TexSize == 0)
                return x / TexSize;

            //만약 나머지가 있다면? 20 % 8 == 4   20 / 8 == 2 + 1
            return x / TexSize + 1;
        }
    }
}
