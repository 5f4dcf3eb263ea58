/*
 * Turns axis and signed-direction enums into unit Vector3 values through arrays indexed by the
 * enum's integer value, each filled once in its class's static constructor.
 */
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    public class Axis3DExtensions : EnumExtensions<Axis3D>
    {
        // constructor
        static Axis3DExtensions()
        {
            EnumExtensions<Axis3D>.Initialize();
            vecs = new Vector3[EnumExtensions<Axis3D>.TotalCount];
            vecs[(int)Axis3D.X] = Vector3.right;
            vecs[(int)Axis3D.Y] = Vector3.up;
            vecs[(int)Axis3D.Z] = Vector3.forward;
        }

        private static readonly Vector3[] vecs;

        /// <summary>
        /// A plain table lookup: Axis3D.Y gives (0, 1, 0). A value outside 0 to TotalCount - 1
        /// throws IndexOutOfRangeException.
        /// </summary>
        public static Vector3 ToVector3(Axis3D val)
        {
            var i = (int)val;
            return vecs[i];
        }
    }

    public class DirectionAxis3DExtensions : EnumExtensions<DirectionAxis3D>
    {
        // constructor
        static DirectionAxis3DExtensions()
        {
            EnumExtensions<DirectionAxis3D>.Initialize();
            vecs = new Vector3[EnumExtensions<DirectionAxis3D>.TotalCount];
            // Each opposite pair maps to negated vectors, so Left is (-1, 0, 0).
            vecs[(int)DirectionAxis3D.Right]    = Vector3.right;
            vecs[(int)DirectionAxis3D.Left]     = Vector3.left;
            vecs[(int)DirectionAxis3D.Up]       = Vector3.up;
            vecs[(int)DirectionAxis3D.Down]     = Vector3.down;
            vecs[(int)DirectionAxis3D.Forward]  = Vector3.forward;
            vecs[(int)DirectionAxis3D.Back]     = Vector3.back;
        }

        private static readonly Vector3[] vecs;

        public static Vector3 ToVector3(DirectionAxis3D val)
        {
            var i = (int)val;
            return vecs[i];
        }
    }
}
