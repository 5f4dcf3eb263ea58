/*
 * Defines per-stage player overrides, their container and their database. The overrides cover six
 * troop levels, the tower level, spells, and food and mana tuning. The container holds one model,
 * serialized by Unity, and reads or writes it as XML through the shared
 * PlayerOverrideDatabase.Instance. CreatePlayerConfig turns the model into a PlayerConfig. It
 * pairs the troop levels with EntityTypeExtensions.PlayerTroopUnitTypes by position, and
 * CreateFoodConfig replaces negative food settings with fallback values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

using Assets.Game.Core;
using Assets.Game.Players;
using UnityEngine;
using Vexe.Runtime.Types;



namespace Assets.Game.Stages
{
    [DefineCategory("", ForceExpand = true)]
    public class PlayerOverrideContainer : BaseContainer,
        Assets.QuaneRio.Storages.IResourceScriptableObjectConnectable<PlayerOverrideModel>
    {
        [SerializeField]
        private PlayerOverrideModel model;

        public PlayerOverrideContainer() { }



        /// <summary>
        /// Appends "_Player", so stage "X" is stored as "X_Player". StageMappingTable.FindSimilar
        /// strips this suffix again when it searches by directory.
        /// </summary>
        public static string MakeName(string name)
        {
            return name + "_Player";
        }
        // ------------------------------------------



        public PlayerOverrideModel GetModel()
        {
            return model;
        }

        public void SetModel(PlayerOverrideModel m)
        {
            model = m;
        }
        // ------------------------------------------



        protected override void LoadDumpDataCommon()
        {
            // In a class, this cannot be passed by ref, so a local copy of the reference is
            // passed. If Load reassigns that local, this object does not see the change.
            var _this = this;
            PlayerOverrideDatabase.Instance.Load(XmlFilePath, ref _this);
        }

        protected override void SaveDumpDataCommon()
        {
            var _this = this;
            PlayerOverrideDatabase.Instance.Save(XmlFilePath, _this);
        }
    }

    public class PlayerOverrideDatabase : BaseStageDatabase<PlayerOverrideModel, PlayerOverrideContainer>
    {
        /// <summary>
        /// Built once in the static constructor. It is shared by every container and by
        /// OverrideConfig.
        /// </summary>
        public static readonly PlayerOverrideDatabase Instance;

        static PlayerOverrideDatabase()
        {
            Instance = new PlayerOverrideDatabase();
        }
        // --------------------

        public PlayerOverrideDatabase()
        { }



        /// <summary>
        /// Builds the resource path with the base class's CreateResourcePath and asks the connector
        /// whether it exists; no model is loaded.
        /// </summary>
        public bool Exists(string name)
        {
            var path = CreateResourcePath(name);
            return connector.Exists(path);
        }
    }

    [Serializable, XmlRoot("stage-override-model")]
    public class PlayerOverrideModel
    {
        public string name;

        [Comment("Level can't go below 0"), iMin(0)]
        public int lvTroop01;
        [Comment("Level can't go below 0"), iMin(0)]
        public int lvTroop02;
        [Comment("Level can't go below 0"), iMin(0)]
        public int lvTroop03;
        [Comment("Level can't go below 0"), iMin(0)]
        public int lvTroop04;
        [Comment("Level can't go below 0"), iMin(0)]
        public int lvTroop05;
        [Comment("Level can't go below 0"), iMin(0)]
        public int lvTroop06;

        /// <summary>
        /// The tower level starts at 1, unlike the troop levels, which default to 0.
        /// </summary>
        [Comment("Level can't go below 0"), iMin(1)]
        public int lvTower = 1;

        /// <summary>
        /// Passed to PlayerConfig as is, so it is null unless spells were set.
        /// </summary>
        public CardStatus[] spells;



        /// <summary>
        /// Defaults for the food resource. A negative value in any of these four fields is replaced
        /// in CreateFoodConfig, while 0 passes through unchanged, so foodMaxLevel stays 0.
        /// </summary>
        public int foodInitialLevel = 1;
        public int foodInitialValue = 3;
        public int foodMaxLevel = 0;
		public float foodRecoveryRatio = 1f;

		/// <summary>
		/// Copied straight into PlayerConfig with no check, unlike the food ratio.
		/// </summary>
		public float manaRecoveryRatio = 1f;

        public PlayerOverrideModel() { }

        public static PlayerOverrideModel CreateDefaultValue()
        {
            var m = new PlayerOverrideModel();
            return m;
        }

        /// <summary>
        /// Builds one CardStatus per troop level, in field order, and takes the spells, tower level
        /// and mana ratio directly. The food settings come from CreateFoodConfig.
        /// </summary>
        public PlayerConfig CreatePlayerConfig()
        {
            List<CardStatus> troops = new List<CardStatus>();
            var troopTypes = Assets.Game.Core.EntityTypeExtensions.PlayerTroopUnitTypes;

            // The order here is what pairs lvTroop01 with troopTypes[0], lvTroop02 with
            // troopTypes[1], and so on.
            var levels = new int[]
            {
                lvTroop01,
                lvTroop02,
                lvTroop03,
                lvTroop04,
                lvTroop05,
                lvTroop06,
            };

            // Unity strips Debug.Assert from builds without assertions. If troopTypes is shorter
            // than six, the loop then throws IndexOutOfRangeException; if it is longer, the extra
            // types get no card.
            Debug.Assert(troopTypes.Length == levels.Length);

            for (int i = 0; i < levels.Length; i++)
            {
                var level = levels[i];
                troops.Add(new CardStatus() {
                    Level = level,
                    Type = troopTypes[i],
                });
            }

            var config = new PlayerConfig() {
                troops = troops.ToArray(),
                spells = spells,

                towerLevel = lvTower,
                foodConfig = CreateFoodConfig(),


				manaRecoveryRatio = manaRecoveryRatio,
            };

            return config;
        }

        /// <summary>
        /// Works on local copies, so the model's fields keep their stored values. For example,
        /// initial level -2 becomes 1, initial value -5 becomes -1, a negative max level becomes
        /// PlayerPersistentModel.DefaultFoodMaxLevel, and ratio -0.5 becomes 1.
        /// </summary>
        private PlayerConfig.ResourceConfig CreateFoodConfig() {
            var initialLevel = this.foodInitialLevel;
            var initialValue = this.foodInitialValue;
            var maxLevel = this.foodMaxLevel;
            var recoveryRatio = this.foodRecoveryRatio;

            if (initialLevel < 0)
            {
                initialLevel = 1;
            }

            if (initialValue < 0)
            {
                initialValue = -1; //별도 전략적 의도에 의해서 초기값을 최대로 세팅 하기 위해서 -1를 넣음.
            }

            if (maxLevel < 0)
            {
                maxLevel = PlayerPersistentModel.DefaultFoodMaxLevel;
            }

            if (recoveryRatio < 0)
            {
                recoveryRatio = 1f;
            }

            return new PlayerConfig.ResourceConfig() {
                initialLevel = initialLevel,
                initialValue = initialValue,
                maxLevel = maxLevel,
                recoveryRatio = recoveryRatio,
            };
        }

        /// <summary>
        /// Returns a fixed mana setup: level 1, value 0, max level 1 and ratio 1.
        /// </summary>
        private PlayerConfig.ResourceConfig CreateManaConfig()
        {
            return new PlayerConfig.ResourceConfig() {
                initialLevel = 1,
                initialValue = 0,
                maxLevel = 1,
                recoveryRatio = 1f,
            };
        }
    }
}
