/*
 * Collects the entity types needed for play into one list, which is either created here or passed
 * in and filled in place, through chainable steps. Only RegisterTypesInScene skips duplicates, and
 * the other steps append as they are, so the list may repeat types. AddRelatedProjectiles reads
 * the list built so far, so it covers only the types added before it is called.
 */
using Assets.Game.Core;
using Assets.Game.Players;
using Assets.Game.Stages;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Entities
{
    class EntityTypeListBuilder
    {
        public readonly List<EntityType> Types;
        
        public EntityTypeListBuilder(List<EntityType> types)
        {
            Types = types;
        }

        public EntityTypeListBuilder()
            : this(new List<EntityType>()){}
        
        /// <summary>
        /// 투사체 정보 등록
        /// </summary>
        public EntityTypeListBuilder AddRelatedProjectiles()
        {
            EntityType[] projectileTypes = EntityDataTable.Instance.GetRelatedProjectileTypes(this.Types);
            Types.AddRange(projectileTypes);
            return this;
        }   

        /// <summary>
        /// 씬에 배치된(Inspector에 노출되어있는) 엔티티 정보 등록
        /// </summary>
        public EntityTypeListBuilder RegisterTypesInScene()
        {
            // FindObjectsOfType returns the active actors in the loaded scenes, so inactive actors
            // add no types.
            Actor[] entities = GameObject.FindObjectsOfType<Actor>();
            foreach (var entity in entities)
            {
                if (!Types.Contains(entity.EntityType))
                {
                    Types.Add(entity.EntityType);
                }
            }
            return this;
        }

        /// <summary>
        /// 플레이어 관련 정보 등록
        /// </summary>
        public EntityTypeListBuilder AddRelatedPlayer(PlayerConfig playerConfig, StageKey key)
        {            
            Types.AddRange(playerConfig.GetRelatedTypes(key));
            return this;
        }

        /// <summary>
        /// 스테이지 관련 정보 등록
        /// </summary>
        public EntityTypeListBuilder AddRelatedStage(StageModel stageModel, ConfigModel config)
        {
            // stage info.stage 에 있는 wave troop 들.
            EntityType[] stageTypes = stageModel.GetEntityTypes();
            Types.AddRange(stageTypes);
            // The enemy tower type is appended after the stage's own types.
            Types.Add(config.GetEnemyTowerType());
            return this;
        }
    }
}
