/*
 * Builds an annular sector, a thick arc in the XZ plane, bounded by two radii and two angles given
 * in degrees. Build first makes a strip of inner/outer vertex pairs along the arc. It then maps
 * those pairs into a texture square centred at (0.5,0.5) and stitches each neighbouring pair of
 * pairs with two triangles. Finally it names the mesh from all five fields.
 */
using UnityEngine;

namespace Assets.QuaneRio.Geometries
{
    public class CircleSectorMeshBuilder : IMeshBuilder
    {
        public float InnerRadius = 1.0f; //내부반지름
        public float OuterRadius = 2.0f; // 외부 반지름
        /// <summary>
        /// Angles are in degrees, measured from +X toward +Z.
        /// </summary>
        public float StartAngle = 10.0f; //시작각
        public float FinishAngle = 170.0f; // 종료각
        /// <summary>
        /// Must be positive, because it divides the angle span and sets the array sizes.
        /// </summary>
        public int Slices = 4; // 각도 분할수 , 자를수 있는 최대 각도 수

        #region IMeshBuilder 멤버

        public Mesh Build()
        {
            // 메시생성 
            Mesh mesh = new Mesh();

            //몇도를 잘라내야 하는지 갯수 구하기
            float angle = FinishAngle - StartAngle;
            //잘라내야 하는 각도 갯수
            float deltaAngle = angle / Slices;
            //라디안 값구하기
            float toRadian = 0.0174532925f;


            //////////////////////////
            //Create Position Vector
            //자른 갯수만큼 안쪽원과 바깥원 위치정보를 설정한다.
            Vector3[] vertices = new Vector3[(Slices + 1) * 2];
            //Fan 형태로 분할하므로 +1 을 해준다. 

            for(int i=0; i<= Slices; i++ )
            {
                // Slices+1 sample angles include both ends of the arc. With the defaults (10 to
                // 170, 4 slices), deltaAngle is 40 and the samples are 10, 50, 90, 130 and 170.
                float angle2 = deltaAngle * i + StartAngle;
                // toRadian is π/180, which converts degrees to radians.
                float radian = toRadian * angle2;

                float sin = Mathf.Sin( radian );
                float cos = Mathf.Cos( radian );

                float xPositionInner = cos * InnerRadius;
                float yPositionInner = sin * InnerRadius;

                float xPositionOuter = cos * OuterRadius;
                float yPositionOuter = sin * OuterRadius;

                Vector3 vInner = new Vector3(xPositionInner, 0, yPositionInner );
                Vector3 vOuter = new Vector3(xPositionOuter, 0, yPositionOuter );

                // Even indices hold inner points and odd indices hold outer points; the triangle
                // loop relies on this interleaving.
                vertices[i * 2] = vInner;
                vertices[i * 2 + 1] = vOuter;

            }
            

            mesh.vertices = vertices;

            ///////////////////////
            //Create UV 정보 생성
            //내부 원은 0.25 , 0.25 , 외부원은 0.5, 0.5
            Vector2[] uvs = new Vector2[(Slices + 1) * 2];
            Vector2 uvOffset = new Vector2(0.5f, 0.5f);

            for (int i = 0; i <= Slices; i++)
            {
                float angle2 = deltaAngle * i + StartAngle;
                float radian = toRadian * angle2;

                float sin = Mathf.Sin(radian);
                float cos = Mathf.Cos(radian);


                // UVs ignore the real radii. Inner points always land on a circle of radius 0.25
                // and outer points on radius 0.5, both around (0.5,0.5).
                Vector2 uvInner = ( new Vector2(cos, sin) * 0.5f * 0.5f) + uvOffset;
                Vector2 uvOuter = ( new Vector2(cos, sin) * 0.5f ) + uvOffset;

                uvs[i * 2] = uvInner;
                uvs[i * 2 + 1] = uvOuter;

            }

            mesh.uv = uvs;
         
            ////////////////////////
            // Create Triangle 만들기
            int[] indices = new int[6 * Slices];
            for(int i=0; i < Slices; i++)
            {
                // Slice i joins pair 2i/2i+1 to pair 2i+2/2i+3; for example, i=1 uses vertices 2,
                // 3, 4 and 5. There is no wrap, because the arc is open.
                int indexCount = 2 * i; 
                int indexInner1 = indexCount + 0;
                int indexOuter1 = indexCount + 1;
                int indexInner2 = 2 * (1 + i) ;
                int indexOuter2 = indexInner2 + 1;

                int offset = i * 6;
                // Triangles (inner1, inner2, outer1) and (inner2, outer2, outer1) are clockwise
                // from +Y only while deltaAngle is positive and OuterRadius exceeds InnerRadius.
                // Swapping either pair flips which side faces up.
                indices[offset + 0] = indexInner1;
                indices[offset + 1] = indexInner2;
                indices[offset + 2] = indexOuter1;

                indices[offset + 3] = indexInner2;
                indices[offset + 4] = indexOuter2;
                indices[offset + 5] = indexOuter1;
            }

            mesh.triangles = indices;

            //////////////////////////
            //  메시 공동 정보 설정
            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            //이름 만들기 형식:ScalableArc_(Inner,Outer,Start,Finish,Slice)
            //ScalableArc_(0.5,1,0,90,10) 는 0.5 ~ 1.0 반지름을 가지고 0 ~ 90 각도를 10으로 나눈 아크를 나타낸다.  
            string meshName = GetMeshName();

            mesh.name = meshName;

            //메시 반환
            return mesh;
        }


        /// <summary>
        /// The name encodes all five fields, so builders with equal fields give equal names.
        /// </summary>
        public string GetMeshName()
        {
            return string.Format("ScalableArc_({0},{1},{2},{3},{4})", InnerRadius, OuterRadius, StartAngle, FinishAngle, Slices);
        }
        #endregion
    }
}
