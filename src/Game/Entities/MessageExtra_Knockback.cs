using UnityEngine;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Payload of a Knockback telegram: the impact point and the direction of the push.
    /// </summary>
    public class MessageExtra_Knockback
    {
        public Vector3 dir;
        public Vector3 pos;
    }
}
