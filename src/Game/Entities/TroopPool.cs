/*
 * Actor pool for one troop type. At construction it reads the troop's data entry and the current
 * stage's stat override, then applies both with the level to every actor it hands out.
 */
using Assets.Game.Core;
using Assets.Game.Stages;
using UnityEngine;
using Zenject;

namespace Assets.Game.Entities
{
    internal class TroopPool : AbstractActorPool
    {
        private readonly TroopDataEntry entry;
        private readonly TroopStatsOverride troopOverride;

        public TroopPool(DiContainer container, EntityType unittype, int capacity,
            GameObject parent, bool inflatable)
            : base(container, unittype, capacity, parent, inflatable)
        {
            Debug.Assert(EntityTypeExtensions.TroopUnitTypeSet.Contains(unittype));

            this.entry = EntityDataTable.Instance.GetTroop(unittype);

            // Stage에서 유닛 스탯 override 정보를 가져옴.
            LaunchableStage current = LaunchableStageRegistry.Current;
            // The override is read only once, so the stage registered as current when the pool is
            // built decides it for the pool's whole life. LaunchableStageRegistry.Current must be
            // set before this constructor runs.
            troopOverride = current.GetTroopStatsOverride(unittype);
        }

        protected override void ResetEntry(Actor actor, int lv)
        {
            actor.Reset(entry, troopOverride, lv);
        }
    }
}
