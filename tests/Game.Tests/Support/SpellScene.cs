using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Game.Commands;
using Assets.Game.Core;
using Assets.Game.Decks.DeployRegion;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Installers.Combat;
using Assets.Game.Main;
using Assets.Game.Players;
using Assets.Game.Spells;
using Assets.Game.Stages;
using Assets.Game.Util;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The combat scene (CombatScene) with every spell card in the player's deck and the spell prefabs dressed as
    /// the game's prefabs are: the effect component and config holder their logic looks up, the deploy markers'
    /// position pins, and the gear-boost destination the food effect flies to.
    /// </summary>
    public sealed class SpellScene
    {
        public CombatScene Combat;
        public WorldModel World { get { return Combat.World; } }

        const string Stage = "w1/Normal_0101";

        /// <summary>Loads the combat with the six spells (GearBoost first, so it has a shelf side) at level 1, then
        /// runs until the entity pools are filled.</summary>
        public static SpellScene Load()
        {
            var over = Resources.Load<PlayerOverrideContainer>("Stages/" + Stage + "_Player").GetModel();
            over.spells = EntityTypeExtensions.SpellUnitTypes.OrderBy(t => t != EntityType.Spell04)
                .Select(t => new CardStatus { Type = t, Level = 1 }).ToArray();

            var scene = new SpellScene { Combat = CombatScene.Load(Stage, PlayerType.Dummy) };
            var settings = scene.Combat.Context.GetComponent<CombatInstaller>().settings.Prefabs;
            foreach (var marker in new Component[] { settings.singleRangeDeployPoint, settings.multiRangeDeployPoint })
                if (marker.GetComponent<FixedPositionConstrain>() == null) marker.gameObject.AddComponent<FixedPositionConstrain>();
            foreach (var type in EntityTypeExtensions.SpellUnitTypes)
                Dress(Resources.Load<GameObject>("Prefabs/Entities/" + type), type);
            var destination = new GameObject("GearBoostDestination");
            destination.tag = "GearBoostDestination";
            destination.transform.position = new Vector3(0, 1, -8);

            // The pools fill one object per frame from the end of the first frame.
            EngineHost.Step(2f);
            return scene;
        }

        static void Dress(GameObject prefab, EntityType type)
        {
            var kind = (SpellType)Enum.Parse(typeof(SpellType), EntityDataTable.Instance.GetSpell(type).sSpellType);
            switch (kind)
            {
                case SpellType.Food:
                    var food = prefab.AddComponent<FoodSpellEffect>();
                    food.movePrefab = Effect("Spell_GearBoost_Move");
                    food.triggerPrefab = Effect("Spell_GearBoost_Trigger");
                    food.left_offsetCurve = food.right_offsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
                    prefab.AddComponent<SpellConfigHolder_Food>();
                    return;
                case SpellType.Pick:
                    prefab.AddComponent<SpellConfigHolder_Pick>();
                    return;
                case SpellType.Meteor:
                    prefab.AddComponent<SpellConfigHolder_Meteor>();
                    break;
                case SpellType.AreaAttack:
                    prefab.AddComponent<SpellConfigHolder_AreaAttack>();
                    break;
                default: // Heal and Rage open a field
                    prefab.AddComponent<SpellConfigHolder_GenericField>().config = new SpellConfig_GenericField();
                    break;
            }
            var effect = prefab.AddComponent<DroppableSpellEffect>();
            Set(effect, "dropEffectPrefab", Effect("Spell_" + type + "_Move"));
            Set(effect, "triggerEffectPrefab", Effect("Spell_" + type + "_Trigger"));
        }

        static GameObject Effect(string name)
        {
            var prefab = EngineHost.CreatePrefab(name);
            prefab.AddComponent<BaseEffect>();
            return prefab;
        }

        /// <summary>Deploys a troop of the team at the floor point (x, z) through its combat command.</summary>
        public Actor Troop(Team team, float x, float z)
        {
            var type = team == Team.Alpha ? EntityType.TroopBase01 : EntityType.TroopOpponentMinion01;
            new CombatCommand { CmdType = CombatCommandType.PlaceTroop, Team = team, UnitType = type, X = x, Y = z, Lv = 1 }
                .DispatchCommand(World);
            var troops = World.GetTroops(team);
            return (Actor)troops[troops.Count - 1];
        }

        /// <summary>Casts the spell of the team at the floor point (x, z) through its combat command.</summary>
        public Spell Cast(EntityType type, Team team, float x, float z)
        {
            new CombatCommand { CmdType = CombatCommandType.CastSpell, Team = team, UnitType = type, X = x, Y = z, Lv = 1 }
                .DispatchCommand(World);
            var spells = new List<Entity>();
            World.GetEntities(EntityCategory.Spell, ref spells);
            return (Spell)spells[spells.Count - 1];
        }

        static void Set(object target, string field, object value)
        {
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
