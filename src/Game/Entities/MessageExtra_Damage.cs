using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Payload of a Damage telegram. A negative damage heals. Towers take towerDamage instead of
    /// damage; only receivers of targetTeam are affected.
    /// </summary>
    public class MessageExtra_Damage
    {
        public Vector3 center;
        public int damage;
        public int towerDamage;
        public float radius;
        public Team targetTeam;
    }
}
