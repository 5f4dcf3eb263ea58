using Assets.Game.Core;
using UnityEngine;
using Zenject;

namespace Assets.Game.Entities
{
    /// <summary>
    ///  Tower <-> TroopPool 공통 인터페이스를 만들려면 이렇게 나누는 수 밖에 없었다.
    ///  Tower도 Troop도 아닌 패턴을 생각해내기 어려우니까?
    /// </summary>
    internal class TowerPool : AbstractActorPool
    {
        /// <summary>
        /// Only tower types are accepted; EntityPoolGroup builds these as non-inflatable pools.
        /// </summary>
        public TowerPool(DiContainer container, EntityType unittype, int capacity,
            GameObject parent, bool inflatable)
            :
            base(container, unittype, capacity, parent, inflatable)
        {
            Debug.Assert(EntityTypeExtensions.TowerUnitTypeSet.Contains(unittype));
        }

        /// <summary>
        /// Towers only get their type stamped; the level is not used.
        /// </summary>
        protected override void ResetEntry(Actor actor, int lv)
        {
            actor.EntityType = unittype;
        }
    }
}
