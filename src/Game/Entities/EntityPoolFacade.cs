using Assets.Game.AI.Actors;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Installers.Combat;
using Assets.Game.Players;
using Assets.Game.Stages;
using Assets.Game.Util;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Assets.Game.Entities
{
    /// <summary>
    /// 미리 레퍼런스를 갖고 있다가 필요할 때 if active = false; 상태로 초기화 하여 내준다.
    /// </summary>
    public class EntityPoolFacade : MonoBehaviour, IEntityPool
    {
        private IEntityPool pool;

        public EntityPoolFacade()
        {
        }

        /// <summary>
        /// The EntityPoolModel argument is only taken so that it is constructed before this facade.
        /// </summary>
        [Inject]
        public void Construct(
            EntityPoolModel m, // 강제 초기화 순서 (EntityPoolModel < EntityPoolFacade)

            CombatInstaller.Settings.StageConfig stageConfig, // player selection 정보. 튜토리얼인지 혹은 원래 게임인지 확인할 수 있다
            DiContainer container
            )
        {
            if (stageConfig.StageName == "STANDALONE") // 개발용, 검증용
            {
                List<EntityType> entTypeList = new EntityTypeListBuilder()
                    .RegisterTypesInScene()
                    .Types;
                EntityType[] array = EntityDataTable.Instance.GetRelatedProjectileTypes(entTypeList);
                var poolgroup = new EntityPoolGroup(container, gameObject, array);
                // The coroutine starts later, so the GetPool calls below run first and build those
                // pools synchronously with size 0.
                StartPoolInitCoroutine(poolgroup);


                // 실제 코루틴 wait가 매우 많아서, 미리 pool만들지 않고 open시점에 on demand로 생성한다.
                for (int i = 0; i < entTypeList.Count; i++)
                {
                    // Each call creates and registers a pool for a type not yet created, so
                    // BeginInitialize later skips nothing but overwrites these entries.
                    poolgroup.GetPool(entTypeList[i]);
                }
                pool = poolgroup;
            }
            else
            {
                List<EntityType> entTypeList = new List<EntityType>();
                GetEntityTypesForWorldStage(entTypeList, stageConfig.StageName);

                var poolgroup = new EntityPoolGroup(container, gameObject, entTypeList);
                StartPoolInitCoroutine(poolgroup);
                pool = poolgroup;
            }
        }

        // note
        //   만약 pooling이 실시간으로 run-time에 만들어져야 한다면, 아직 확인안된 타입에 대해서 로깅 해주는 방식으로 가야함
        //   이 코드는 한방에 미리 만들어지는 상황에서만 활용가능하다.
        private void StartPoolInitCoroutine(EntityPoolGroup poolgroup)
        {
            CoroutineRunner.Instance.StartCoroutine(BeginDelayedInitialize(poolgroup));
        }

        private IEnumerator BeginDelayedInitialize(EntityPoolGroup poolgroup)
        {
            // Waiting one frame keeps pool creation out of the injection call.
            yield return new WaitForEndOfFrame(); // 초기화 작업을 다음 Frame으로 미룬다, Android Crash방지
            yield return poolgroup.BeginInitialize();
        }

        private void GetEntityTypesForWorldStage(List<EntityType> entTypeList, string stageName)
        {
            EntityTypeListBuilder builder = new EntityTypeListBuilder(entTypeList);

            // The second check runs after one registration attempt and falls back to the default
            // stage if that attempt did not register anything.
            if (!LaunchableStageRegistry.IsRegistered())
            {
                LaunchableStageRegistry.Register(LaunchableStage.Create(stageName));
            }
            if (!LaunchableStageRegistry.IsRegistered())
            {
                Debug.Log("Cannot find Stage Model, use default stage when initialize entity pool");
                LaunchableStageRegistry.Register(LaunchableStage.DefaultValue);
            }

            StageModel stageModel = LaunchableStageRegistry.Current.Stage; // 실제 플레이 시작 정보.
            StageKey stageKey = LaunchableStageRegistry.Current.StageKey;
            PlayerConfig playerConfig = LaunchableStageRegistry.Current.PlayerConfig; // 실제 플레이 시작 정보.
            ConfigModel configModel = LaunchableStageRegistry.Current.Config;

            // Projectiles must come last because they are derived from the types already in the
            // list.
            builder.AddRelatedPlayer(playerConfig, stageKey)
            .AddRelatedStage(stageModel, configModel)
            .AddRelatedProjectiles()
            ;
        }

        public T Spawn<T>(EntityType type, int lv) where T : Entity
        {
            Entity entity = pool.Spawn<Entity>(type, lv);
            if (entity)
            {
                // Returns null when the entity is not a T.
                T ret = System.Convert.ChangeType(entity, entity.GetType()) as T;
                return ret;
            }
            return null;
        }

        public void ReturnToPool(Entity ent)
        {
            this.pool.ReturnToPool(ent);
        }

        public bool Available(EntityType type)
        {
            return pool.Available(type);
        }
    }
}
