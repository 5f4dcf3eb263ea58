/*
 * Models a pie-slice region centred at the local origin, given by a radius and two radian angles.
 * Intersect first rejects points beyond the radius, then compares the point's angle from the
 * bisector with half the central angle using cosines. CreateMesh turns the same angles into a
 * degree start and finish for CircleSectorMeshBuilder. RandomPosition draws a distance and an
 * angle from the generator returned by RandomGeneratorLocator. The two static helpers compare
 * direction vectors and do not read the struct's fields.
 */
using System;
using UnityEngine;
using Assets.QuaneRio.Geometries;
using Assets.QuaneRio.Service;

namespace Assets.QuaneRio.MathLib
{
    [Serializable]
    public struct CircleSector : IPrimitive2D
    {
        [SerializeField]
        public float radius;

        [SerializeField]
        public float centralAngle;

        [SerializeField]
        public float directionAngle; 

        /// <summary> radian </summary>
        public float LeftAngle
        {
            // The edges sit half the central angle on each side of directionAngle; with
            // directionAngle 0 and centralAngle π/2, LeftAngle is π/4 and RightAngle is -π/4.
            get { return directionAngle + centralAngle / 2.0f; }
        }

        /// <summary> radian </summary>
        public float RightAngle
        {
            get { return directionAngle - centralAngle / 2.0f; }
        }

        public Vector2 LeftDirectionVec2 
        { 
            get { return new Vector2(Mathf.Cos(LeftAngle), Mathf.Sin(LeftAngle)); }
        }

        public Vector2 RightDirectionVec2
        {
            get { return new Vector2(Mathf.Cos(RightAngle), Mathf.Sin(RightAngle)); }
        }

        public bool Intersect(float x, float y)
        {
            // Squared lengths are compared so no square root is needed; a point exactly on the arc
            // passes this check.
            float distSq = x * x + y * y;
            
            if(distSq > radius * radius)
            {
                return false;
            }
            
            // Both vectors have unit length, so their dot product is the cosine of the angle
            // between the point and the bisector.
            Vector2 dirVec2 = new Vector2(Mathf.Cos(directionAngle), Mathf.Sin(directionAngle));
            Vector2 posVec2 = new Vector2(x, y).normalized;
            float cosTheta = Vector2.Dot(dirVec2, posVec2);

            // Cosine falls steadily from 0 to π, so cosTheta >= cos(half) means the angle is at
            // most half the central angle; for centralAngle π/2 the limit is about 0.707, and
            // (1,1) with directionAngle 0 lies exactly on that edge and counts as inside.
            float cosHalfCentral = Mathf.Cos(centralAngle / 2);
            
            return cosTheta >= cosHalfCentral;
        }

        public Mesh CreateMesh()
        {
            // from radian to degree
            float centralAngleDeg = centralAngle * Mathf.Rad2Deg;
            float directionAngleDeg = directionAngle * Mathf.Rad2Deg;
            // The start is the right edge and the finish the left edge, in degrees; directionAngle
            // π/2 with centralAngle π/3 gives 60 to 120.
            float startAngleDeg = directionAngleDeg - centralAngleDeg * 0.5f;
            float finshAngleDeg = directionAngleDeg + centralAngleDeg * 0.5f;
            
            // An inner radius of 0 gives a solid slice; the slice count is fixed at 16 whatever
            // the angle.
            var meshBuilder = new CircleSectorMeshBuilder()
            {
                InnerRadius = 0.0f,
                OuterRadius = radius,
                StartAngle = startAngleDeg,
                FinishAngle = finshAngleDeg,
                Slices = 16,
            };
            
            Mesh mesh = meshBuilder.Build();
            return mesh;
        }

        public Vector2 RandomPosition()
        {
            // The generator is looked up again on every call.
            IRandomGenerator rand = RandomGeneratorLocator.GetService();

            // 0 ~ radius    
            float distance = rand.NextFloat(0, radius);

            // [-1,1] * centraAngle/2 + directionAngle
            float angle = rand.NextFloat(-1, 1);
            // A factor in [-1,1] times half the central angle, offset by the bisector, keeps the
            // angle between RightAngle and LeftAngle.
            angle = centralAngle * 0.5f * angle + directionAngle;
            
            float posX = Mathf.Cos(angle) * distance;
            float posY = Mathf.Sin(angle) * distance;
            return new Vector2( posX, posY);
        }

        /// <summary>
        /// Both vectors are crossed with dir in 3D, and only the y components are compared.
        /// </summary>
        public static bool IsInsideAngle(Vector2 v1, Vector2 v2, Vector2 dir)
        {
            // 2d to 3d
            Vector3 _dir = VectorUtil.ConvertVec2ToVec3(dir);
            Vector3 _v1 = VectorUtil.ConvertVec2ToVec3(v1);
            Vector3 _v2 = VectorUtil.ConvertVec2ToVec3(v2);

            Vector3 using_cross1 = Vector3.Cross(_dir, _v1);
            Vector3 using_cross2 = Vector3.Cross(_dir, _v2);

            // The result is true only when the two y components have strictly opposite signs; a
            // zero on either side gives false.
            return (using_cross1.y * using_cross2.y < 0.0f);
        }

        /// <summary>
        /// The dot products are not normalised, so a longer vector can win; a tie returns v2.
        /// </summary>
        public static Vector2 SelectClosestDirection(Vector2 v1, Vector2 v2, Vector2 dir)
        {
            float dot1 = Vector2.Dot(dir, v1);
            float dot2 = Vector2.Dot(dir, v2);
            if (dot1 > dot2) return v1;
            return v2;
        }
    }
}
