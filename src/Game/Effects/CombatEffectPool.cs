/*
 * Resolves the pools for a fixed set of combat effect prefabs from an injected EffectPoolGroup and
 * exposes them through a single static Instance, along with per-background lookup of build fog
 * prefabs. Every pool is found under its prefab's name, so each prefab must share its name with a
 * pool registered in the group. Instance is set at the end of Construct and cleared in OnDestroy;
 * the assertions expect only one live instance at a time.
 */
using Assets.Game.Stages;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Effects
{
    public class BaseEffectPool : BaseBehaviour
    {
        /// <summary>
        /// Shared by pool holders: asserts that the prefab field was assigned, then asks the group
        /// for the pool registered under the prefab's name; the name argument only labels the
        /// assertion messages.
        /// </summary>
        protected EffectPool FindPool(EffectPoolGroup poolgroup, GameObject prefab, string name)
        {
            Debug.Assert(prefab != null, "{0} not connected", name);

            var id = prefab.name;
            var pool = poolgroup.GetPool(id);
            // When the group has no such pool, GetPool returns null, and that null is what gets
            // stored.
            Debug.Assert(pool != null, "{0} not included in group", name);

            return pool;
        }
    }

    public class CombatEffectPool : BaseEffectPool
    {
        public static CombatEffectPool Instance { get; private set; }

        [Comment("유닛이 죽을때는 연기와 함꼐 사라진다"), SerializeField] GameObject troopDeadSmoke;
        EffectPool _troopDeadSmokePool;
        public EffectPool TroopDeadSmokePool
        {
            get { return _troopDeadSmokePool; }
        }

        [Comment("모든 공격을 받은 대상에서 공통적으로 나오는 별 이펙트"), SerializeField] GameObject actorHit;
        EffectPool _actorHitPool;
        public EffectPool ActorHitPool
        {
            get { return _actorHitPool; }
        }

        [Comment("적 죽이면 뜨는 돈 이펙트"), SerializeField] GameObject killReward;
        EffectPool _killRewardPool;
        public EffectPool KillRewardPool
        {
            get { return _killRewardPool; }
        }

        [Comment("체력바 피격시 뜨는 이펙트"), SerializeField] GameObject healthBarHit;
        EffectPool _healthBarHitPool;
        public EffectPool HealthBarHitPool
        {
            get { return _healthBarHitPool; }
        }

        [Comment("유닛 선반 실린더 닫힐 때 뿡하는 이펙트"), SerializeField] GameObject cylinderCloseEffect;
        EffectPool _cylinderCloseEffectPool;
        public EffectPool CylinderCloseEffectPool
        {
            get { return _cylinderCloseEffectPool; }
        }

        [Comment("유닛 선반 철판 터지는 이펙트"), SerializeField] GameObject resourceUpgradeEffect;
        EffectPool _resourceUpgradeEffectPool;
        public EffectPool ResourceUpgradeEffectPool
        {
            get { return _resourceUpgradeEffectPool; }
        }

        [Comment("결산 별 박히는 순간에 나오는 이펙트"), SerializeField] GameObject starEffect;
        EffectPool _starEffectPool;
        public EffectPool StarEffectPool
        {
            get { return _starEffectPool; }
        }

        [SerializeField] GameObject[] towerBuildFogEffects;
        public GameObject GetTowerBuildFogPrefab(BackgroundType bg)
        {
            // The enum value is used directly as the array index, e.g. a BackgroundType member
            // with value 2 picks the third element, so the array must be filled in the enum's
            // value order; a value past the end throws IndexOutOfRangeException.
            var index = (int)bg;
            return towerBuildFogEffects[index];
        }

        [SerializeField] GameObject[] shelfBuildFogEffects;
        public GameObject GetShelfBuildFogPrefab(BackgroundType bg)
        {
            // Indexed the same way as GetTowerBuildFogPrefab, so this array must follow the same
            // order.
            var index = (int)bg;
            return shelfBuildFogEffects[index];
        }

        [Inject]
        public void Construct(EffectPoolGroup poolgroup)
        {
            // Each call needs its prefab field assigned and a matching pool already in the group,
            // which is why these lookups run at injection time.
            _troopDeadSmokePool = FindPool(poolgroup, troopDeadSmoke, "troop dead smoke");
            _actorHitPool = FindPool(poolgroup, actorHit, "actor hit");
            _killRewardPool = FindPool(poolgroup, killReward, "kill reward");
            _healthBarHitPool = FindPool(poolgroup, healthBarHit, "health bar hit");
            _cylinderCloseEffectPool = FindPool(poolgroup, cylinderCloseEffect, "cylinder close");
            _resourceUpgradeEffectPool = FindPool(poolgroup, resourceUpgradeEffect, "resource upgrade boom");
            _starEffectPool = FindPool(poolgroup, starEffect, "result ui star effect");

            // Debug.Assert reports a second instance but does not stop execution, so the later
            // instance would still replace the first.
            Debug.Assert(Instance == null);
            Instance = this;
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            // Clearing the reference lets a later instance pass the assertion in Construct.
            Instance = null;
        }
    }
}
