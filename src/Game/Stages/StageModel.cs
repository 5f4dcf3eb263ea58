/*
 * Defines the serializable data of one stage. It holds the title and description, the normal spawn
 * interval range, weighted normal spawns, special and boss waves, the opponent tower's stats and
 * extra reserved entity types. GetEntityTypes collects every entity type the stage refers to,
 * without duplicates or __NONE__. StageDifficulty reads the same fields to score the stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Vexe.Runtime.Types;
using Assets.Game.Core;

namespace Assets.Game.Stages
{
    [Serializable, XmlRoot("stage-model")]
    public class StageModel
    {
        public StageMetadata metadata;

        [Comment("Can't go below 0"), iMin(0)]
        public int TheUnitSpawnCooltimeMin;
        [Comment("Can't go below 0"), iMin(0)]
        public int TheUnitSpawnCooltimeMax;

        /// <summary>
        /// The ratios are relative weights; StageDifficulty divides each by their sum.
        /// </summary>
        public NormalSpawn[] spawnList;
        public List<SpawnWave> specialSpawnList;
        public List<BossWave> bossWave;

        public TowerStats OpponentTowerStats;

        public EntityType[] reservedEntityTypes;

        public StageModel() { }

        /// <summary>
        /// Only metadata is set; the lists stay null. GetEntityTypes tolerates that, but
        /// StageDifficulty needs them filled.
        /// </summary>
        public static StageModel CreateDefaultValue()
        {
            return new StageModel() {
                metadata = new StageMetadata(),
            };
        }

        /// <summary>
        /// Gathers entities from normal spawns, special wave members, boss wave members and
        /// reservedEntityTypes, skipping any null list. It then removes __NONE__ and duplicates.
        /// For example, spawns A and B plus a boss wave of A and __NONE__ give A and B.
        /// </summary>
        public EntityType[] GetEntityTypes()
        {
            var types = new List<EntityType>();

            for(int i = 0; spawnList != null && i < spawnList.Length; i++)
            {
                var unit = spawnList[i];
                types.Add(unit.entity);
            }

            for(int i = 0; specialSpawnList != null && i < specialSpawnList.Count; i++)
            {
                var lst = specialSpawnList[i];
                for(int j = 0; lst.members != null && j < lst.members.Count; j++)
                {
                    types.Add(lst.members[j].entity);
                }
            }

            for (int i = 0; bossWave != null && i < bossWave.Count; i++)
            {
                var lst = bossWave[i];
                for (int j = 0; lst.members != null && j < lst.members.Count; j++)
                {
                    types.Add(lst.members[j].entity);
                }
            }

            if(reservedEntityTypes != null)
            {
                types.AddRange(reservedEntityTypes);
            }

            types.RemoveAll((t) => {
                if(t == EntityType.__NONE__)
                {
                    return true;
                }
                return false;
            });
            return types.Distinct().ToArray();
        }
    }
    [Serializable]
    public class StageMetadata
    {
        public string title = "bot";
        public string desc = "todo";
    }

    [Serializable]
    public class NormalSpawn
    {
        public EntityType entity;
        /// <summary>
        /// A relative weight, not a probability, so the values do not need to sum to 1.
        /// </summary>
        public float ratio = 0.5f;
        public int level = 1;
    }

    /// <summary>
    /// One spawn entry: an entity at a level, repeated count times, with a delay. Level, count and
    /// delay all default to 1.
    /// </summary>
    [Serializable]
    public class SpawnGroup
    {
        public EntityType entity;
        public int level = 1;
        public int count = 1;
        public float delay = 1f;
    }
}
