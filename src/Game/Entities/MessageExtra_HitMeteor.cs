using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Payload of a HitMeteor telegram: the meteor's ground centre, its two splash radii and which
    /// circle the receiver was hit by.
    /// </summary>
    public class MessageExtra_HitMeteor
    {
        public enum Circles
        {
            Inner,
            Outer,
        }

        public Team team;
        public Vector3 center;
        public float innerRadius;
        public float outerRadius;
        public Circles circle;
    }
}
