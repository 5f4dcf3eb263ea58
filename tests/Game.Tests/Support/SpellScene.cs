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

        /// <summary>Loads the combat (a computer that does nothing) with the six spells at level 1 (GearBoost first, so
        /// it has a shelf side), then starts it.</summary>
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
            foreach (var type in new[] { EntityType.TroopBase01, EntityType.TroopOpponentMinion01 })
                DressTroop(Resources.Load<GameObject>("Prefabs/Entities/" + type));
            var destination = new GameObject("GearBoostDestination");
            destination.tag = "GearBoostDestination";
            destination.transform.position = new Vector3(0, 1, -8);

            // The pools fill while the background unfolds; the combat start raises both towers.
            EngineHost.Step(2f);
            scene.Combat.FireBackgroundStartEvent();
            Assert.True(scene.Combat.RunUntilState(GameStates.Playing, 600));
            return scene;
        }

        static void Dress(GameObject prefab, EntityType type)
        {
            var kind = (SpellType)Enum.Parse(typeof(SpellType), EntityDataTable.Instance.GetSpell(type).sSpellType);
            switch (kind)
            {
                case SpellType.Food:
                    var food = prefab.AddComponent<FoodSpellEffect>();
                    food.movePrefab = PooledEffect("Spell_GearBoost_Move");
                    food.triggerPrefab = PooledEffect("Spell_GearBoost_Trigger");
                    food.left_offsetCurve = food.right_offsetCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 0));
                    Set(prefab.AddComponent<SpellConfigHolder_Food>(), "_config", new SpellConfig_Food());
                    return;
                case SpellType.Pick:
                    Set(prefab.AddComponent<SpellConfigHolder_Pick>(), "_config", new SpellConfig_Pick());
                    return;
                case SpellType.Meteor:
                    Set(prefab.AddComponent<SpellConfigHolder_Meteor>(), "_config", new SpellConfig_Meteor());
                    break;
                case SpellType.AreaAttack: // its config holder is on CombatScene's placeholder
                    break;
                default: // Heal and Rage open a field
                    var field = new SpellConfig_GenericField();
                    foreach (var f in typeof(SpellConfig_GenericField).GetFields().Where(f => f.FieldType == typeof(AnimationCurve)))
                        f.SetValue(field, new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 1)));
                    prefab.AddComponent<SpellConfigHolder_GenericField>().config = field;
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

        /// <summary>An effect prefab with a pool of its name in the scene's effect pool group, as the group's
        /// prefab holds one for every effect it serves.</summary>
        internal static GameObject PooledEffect(string name)
        {
            var prefab = Effect(name);
            var group = EffectPoolGroup.Instance;
            var go = new GameObject(name);
            go.SetActive(false);
            go.transform.SetParent(group.transform, false);
            var pool = go.AddComponent<EffectPool>();
            Set(pool, "prefab", prefab);
            Set(pool, "size", 1);
            go.SetActive(true);
            var table = typeof(BaseEffectPoolGroup).GetField("table", BindingFlags.Instance | BindingFlags.NonPublic);
            ((Dictionary<string, EffectPool>)table.GetValue(group))[pool.Identifier] = pool;
            return prefab;
        }

        /// <summary>A troop model as the Actor's "configure as troop" inspector step leaves it: a shadow the drop
        /// deploy detaches, a body that moves only on the floor, and its facade.</summary>
        static void DressTroop(GameObject troop)
        {
            if (troop.GetComponentInChildren<TroopShadow>(true) == null)
            {
                var shadow = new GameObject("Shadow").AddComponent<TroopShadow>();
                shadow.transform.SetParent(troop.transform, false);
                shadow.leftFootTr = shadow.rightFootTr = shadow.bodyTr = shadow.transform;
            }
            var body = troop.GetComponent<Rigidbody>();
            if (body != null) body.constraints |= RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
            if (troop.GetComponent<TroopFacade>() == null) troop.AddComponent<TroopFacade>(); // the crane holds it by its origin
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
            var t = target.GetType();
            while (t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null) t = t.BaseType;
            t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
        }
    }
}
