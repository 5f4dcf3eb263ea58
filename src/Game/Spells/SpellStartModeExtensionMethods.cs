/*
 * Two pass-through extension methods that add no logic of their own, so any change to mover or
 * start-position behaviour belongs in SpellStartModeExtensions.
 */
using Assets.QuaneRio.MathLib;
using UnityEngine;

namespace Assets.Game.Spells
{
    /// <summary>
    /// Instance-syntax forms (startMode.CreateMover(g)) of the SpellStartModeExtensions helpers.
    /// </summary>
    public static class SpellStartModeExtensionMethods
    {
        public static TrajectoryMover CreateMover(this SpellStartMode startmode, float gravity)
        {
            return SpellStartModeExtensions.CreateMover(startmode, gravity);
        }

        /// <summary>
        /// Returns whatever start point SpellStartModeExtensions derives from targetPos for this
        /// mode, unchanged.
        /// </summary>
        public static Vector3 CreateStartPosition(this SpellStartMode startmode, Vector3 targetPos)
        {
            return SpellStartModeExtensions.CreateStartPosition(startmode, targetPos);
        }
    }
}
