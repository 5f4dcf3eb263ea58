using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Conversions between the ground plane (XZ) in 3D and 2D, where 2D y is 3D z.
    /// </summary>
    public static class VectorUtil
    {
        public static Vector2 ConvertVec3ToVec2(this Vector3 v)
        {
            return new Vector2(v.x, v.z);
        }

        public static Vector3 ConvertVec2ToVec3(Vector2 v)
        {
            return new Vector3(v.x, 0, v.y);
        }

        /// <summary>
        /// True when v's direction on the XZ plane lies within the narrower angle spanned by a and
        /// b (edges included).
        /// </summary>
        public static bool IsBetween(this Vector3 v, Vector3 a, Vector3 b)
        {
            float ab = Cross2D(a, b);
            float av = Cross2D(a, v);
            float ba = -ab;
            float bv = Cross2D(b, v);
            return av * ab >= 0 && bv * ba >= 0;
        }

        private static float Cross2D(Vector3 p, Vector3 q)
        {
            return p.x * q.z - p.z * q.x;
        }
    }
}
