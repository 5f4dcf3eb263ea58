using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Instance-syntax forms (axis.ToVector3()) of the Axis3DExtensions lookups.
    /// </summary>
    public static class Axis3DExtensionMethods
    {
        public static Vector3 ToVector3(this Axis3D val)
        {
            return Axis3DExtensions.ToVector3(val);
        }
    }
}
