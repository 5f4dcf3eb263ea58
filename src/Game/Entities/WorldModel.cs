/*
 * Keeps the live entities of a battle in a table keyed by unique ID, and broadcasts a telegram
 * through MessageDispatcher when an entity is picked, relocated, attached, detached or destroyed.
 * The Create methods spawn an entity from the entity pool, take an ID for its team from the ID
 * pool, register it and parent it under a per-team container. Detach stashes an entity's ID and
 * Attach restores it, while Remove gives both the ID and the entity back to their pools. Update
 * runs once per frame: it ticks the running timer, dispatches delayed telegrams, fixed-ticks every
 * entity, updates particle forces and then finishes the game once when the combat phase shows a
 * winner. The constructor sets the static Instance, so the most recently built WorldModel is the
 * one reachable through it.
 */
using System;
using System.Collections.Generic;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.FixedPoint;
using Assets.QuaneRio.Heartbeat;
using Assets.QuaneRio.Sphere2D;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Main;
using Assets.Game.Sounds;
using Assets.Game.Spells;
using Assets.Game.Stages;
using UnityEngine;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Represents body in the world accompanied with its physics, collision detection and message dispatching.
    /// </summary>
    public class WorldModel
    {
        /// <summary>
        /// Set in the constructor, so each new WorldModel replaces the previous one here; nothing
        /// in this class clears it.
        /// </summary>
        public static WorldModel Instance;

        /// <summary>
        /// Hands out unique IDs per team through Spawn. Remove returns an ID with ReturnToPool, but
        /// Detach does not, so a detached entity keeps its ID for Attach.
        /// </summary>
        private readonly EntityIdPool uidpool;
        /// <summary>
        /// Supplies entities to CreateEntity through Spawn, and takes them back in Remove.
        /// </summary>
        private IEntityPool entitypool;
        private readonly EntityNameBuilder nameBuilder = new EntityNameBuilder();
        /// <summary>
        /// Update calls UpdateForces on this every frame, after all entities have ticked.
        /// </summary>
        public readonly ParticleForceRegistry particleForceRegister = new ParticleForceRegistry();

        /// <summary>
        /// The authoritative set of registered entities. Update and the queries walk AllEntities by
        /// index, and the team troop lists feed GetTroopCount and GetTroops.
        /// </summary>
        private EntityTable entities = new EntityTable();

        /// <summary>
        /// Only OnGameStart sets this and nothing here resets it; Update does not read it.
        /// </summary>
        private bool _started = false;
        public bool Started
        {
            get { return _started; }
        }

        public void OnGameStart()
        {
            _started = true;
        }

        /// <summary>
        /// Converting a telegram from queue to actual methods
        /// </summary>
        public MessageDispatcher MessageQueue { get; private set; }

        public EntityCache KnownCache
        {
            get
            {
                return entities.Cache;
            }
        }

        /// <summary>
        /// Output variable for battle result
        /// </summary>
        private CombatResult _combatResult;
        /// <summary>
        /// The result is created on first access from MainController's timer, and the same object
        /// is returned after that. OnGameFinish writes Winner to it and submits it.
        /// </summary>
        public CombatResult Result
        {
            get
            {
                if (_combatResult == null)
                {
                    SecondTimer masterTimer = MainController.Instance.Timer;
                    _combatResult = new CombatResult(this, masterTimer);
                }

                return _combatResult;
            }
        }

        private EntityContainerTable containers;
        private readonly ICombatPhaseChecker combatPhaseChecker;
        /// <summary>
        /// Makes Update call OnGameFinish only once, and stops runningTimer from ticking after the
        /// winner frame. A direct call to OnGameFinish does not set this flag.
        /// </summary>
        private bool gameFinishMessageSended = false;

        public WorldModel(IEntityPool entitypool, ICombatPhaseChecker combatPhaseChecker, EntityContainerTable containers)
        {
            Instance = this;
            this.entitypool = entitypool;
            this.combatPhaseChecker = combatPhaseChecker;
            this.containers = containers;

            uidpool = new EntityIdPool();
            MessageQueue = new MessageDispatcher(this);
        }

        /// <summary>
        /// Clears the caller's list and fills it with every registered entity, so one list can be
        /// reused across calls.
        /// </summary>
        public void GetEntities(ref List<Entity> retval)
        {
            retval.Clear();
            retval.AddRange(this.entities.AllEntities);
        }

        /// <summary>
        /// Team.Alpha counts the player troops and Team.Bravo the opponent troops; any other team
        /// gives 0.
        /// </summary>
        public int GetTroopCount(Team team)
        {
            switch (team)
            {
                case Team.Alpha:
                    return this.entities.PlayerTroops.Count;
                case Team.Bravo:
                    return this.entities.OpponentTroops.Count;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Returns the table's own list reference. Any team other than Alpha or Bravo fails the
        /// assert and returns null, so callers must not pass Team.None.
        /// </summary>
        public SafeList<Entity> GetTroops(Team team)
        {
            switch (team)
            {
                case Team.Alpha:
                    return this.entities.PlayerTroops;
                case Team.Bravo:
                    return this.entities.OpponentTroops;
                default:
                    Debug.Assert(false, "do not reach");
                    return null;
            }
        }

        public int GetTroopCount()
        {
            return GetTroopCount(Team.Alpha) + GetTroopCount(Team.Bravo);
        }

        public int GetSpellCount()
        {
            return this.entities.Spells.Count;
        }

        /// <summary>
        /// Counts exact EntityType matches in a linear scan over all entities; an empty table gives
        /// 0.
        /// </summary>
        public int GetEqualTypeCount(EntityType t)
        {
            int count = 0;
            for (int i = 0; i < entities.AllEntities.Count; i++)
            {
                var ent = entities.AllEntities[i];
                if (ent.EntityType == t)
                {
                    ++count;
                }
            }
            return count;
        }

        public void Pick(Entity ent)
        {
            MessageQueue.DispatchBroadcastMessage(
                0,
                ent.UniqueID, TelegramType.TroopPick);
        }

        /// <summary>
        /// The None starting value is always overwritten: success selects the Success telegram and
        /// failure selects the Fail one.
        /// </summary>
        public void Relocate(Entity ent, bool success)
        {
            TelegramType type = TelegramType.None;
            if (success)
            {
                type = TelegramType.TroopRelocateSuccess;
            }
            else
            {
                type = TelegramType.TroopRelocateFail;
            }

            MessageQueue.DispatchBroadcastMessage(
                            0,
                            ent.UniqueID, type);
        }

        /// <summary>
        /// Sets the one shared categorySelector and filters with it. The selector's Category
        /// therefore holds the value from the most recent call.
        /// </summary>
        public void GetEntities(EntityCategory category, ref List<Entity> retval)
        {
            categorySelector.Category = category;
            GetEntities(categorySelector, ref retval);
        }

        /// <summary>
        /// Works like the category overload, but sets the shared typeSelector instead.
        /// </summary>
        public void GetEntities(EntityType type, ref List<Entity> retval)
        {
            typeSelector.Type = type;
            GetEntities(typeSelector, ref retval);
        }


        public delegate bool SelectEntity(Entity e);

        /// <summary>
        /// Lets the filter overloads take a reusable object instead of a delegate; the two private
        /// selectors below implement it.
        /// </summary>
        public interface IEntitySelector
        {
            bool SelectEntity(Entity e);
        }

        private class CategoryBasedEntitySelector : IEntitySelector
        {
            public EntityCategory Category;

            public bool SelectEntity(Entity e)
            {
                return e.Category == Category;
            }
        }

        private class TypeBasedEntitySelector : IEntitySelector
        {
            public EntityType Type;

            public bool SelectEntity(Entity e)
            {
                return e.EntityType == Type;
            }
        }

        private CategoryBasedEntitySelector categorySelector = new CategoryBasedEntitySelector();
        private TypeBasedEntitySelector typeSelector = new TypeBasedEntitySelector();

        /// <summary>
        /// Clears retval, then appends the entities the predicate accepts, in AllEntities order; an
        /// empty table or a predicate that rejects everything gives an empty list.
        /// </summary>
        public void GetEntities(SelectEntity pred, ref List<Entity> retval)
        {
            retval.Clear();
            for (int i = 0; i < entities.AllEntities.Count; ++i)
            {
                var e = entities.AllEntities[i];
                bool isValid = pred(e);
                if (isValid)
                {
                    retval.Add(e);
                }
            }
        }

        public void GetEntities(IEntitySelector pred, ref List<Entity> retval)
        {
            retval.Clear();
            for (int i = 0; i < entities.AllEntities.Count; ++i)
            {
                var e = entities.AllEntities[i];
                bool isValid = pred.SelectEntity(e);
                if (isValid)
                {
                    retval.Add(e);
                }
            }
        }

        public bool FindEntity(int uid, out Entity ent)
        {
            return entities.FindEntity(uid, out ent);
        }

        /// <summary>
        /// For a troop type, resets the actor from its troop table entry and the current stage's
        /// stats override at the given level. Any other type fails the assert and skips the reset,
        /// but the actor is still given an ID, team and name, registered and told it has spawned.
        /// The method always returns true.
        /// </summary>
        public bool RegisterSceneActor(Actor actor, Team team, EntityType entType, int level)
        {
            if(EntityTypeExtensions.TroopUnitTypeSet.Contains(entType))
            {
                LaunchableStage stage = LaunchableStageRegistry.Current;
                TroopStatsOverride @override = stage.GetTroopStatsOverride(entType);
                TroopDataEntry table = EntityDataTable.Instance.GetTroop(entType);
                actor.Reset(table, @override, level);
            }
            else
            {
                Debug.Assert(false, "do not reach");
            }

            int uid = uidpool.Spawn(team);
            actor.UniqueID = uid;
            actor.Team = team;
            actor.name = nameBuilder.MakeName(actor);
            Register(actor);
            actor.OnSpawned();
            return true;
        }
        /// <summary>
        /// Requires a non-negative ID that is not yet in the table; this is checked only by
        /// Debug.Assert, and in builds without asserts a duplicate ID overwrites the existing
        /// entry. Sets World and broadcasts nothing.
        /// </summary>
        public bool Register(Entity ent)
        {
            int uid = ent.UniqueID;
            Debug.Assert(uid >= 0);
            Debug.Assert(!entities.ContainsKey(uid));

            ent.World = this;
            entities[uid] = ent;
            return true;
        }

        /// <summary>
        /// Restores the ID stashed by Detach before reinserting the entity, then broadcasts Attach
        /// with the team and type. Unlike Register it does not assign World.
        /// </summary>
        public bool Attach(Entity ent)
        {
            ent.RestoreUniqueID();
            int uid = ent.UniqueID;
            Debug.Assert(uid >= 0);
            Debug.Assert(!entities.ContainsKey(uid));
            entities[uid] = ent;

            MessageExtension info = new MessageExtension()
            {
                team = ent.Team,
                type = ent.EntityType,
            };

            MessageQueue.DispatchBroadcastMessage(0, uid, TelegramType.Attach, info);
            return true;
        }

        /// <summary>
        /// An ID of -1 means the entity holds no active ID, so it returns false without touching
        /// the pools. The telegram info is captured before the entity goes back to the pool. The ID
        /// and the entity are returned to their pools even if the table did not contain the ID, and
        /// then Destroy is broadcast.
        /// </summary>
        public bool Remove(Entity ent)
        {
            int uid = ent.UniqueID;
            if (uid == -1)
            {
                return false;
            }

            MessageExtension info = new MessageExtension()
            {
                team = ent.Team,
                type = ent.EntityType,
            };
            if (entities.ContainsKey(uid))
            {
                entities.Remove(uid);
            }
            uidpool.ReturnToPool(uid);
            entitypool.ReturnToPool(ent);

            MessageQueue.DispatchBroadcastMessage(0, uid, TelegramType.Destroy, info);
            return true;
        }

        /// <summary>
        /// Removes the entity from the table and stashes its ID, so a second Detach sees -1 and
        /// returns false. The broadcast uses SavedUniqueId because the live ID has just been
        /// stashed.
        /// </summary>
        public bool Detach(Entity ent)
        {
            int uid = ent.UniqueID;
            if (uid == -1)
            {
                // NOTE: Already detached
                return false;
            }
            Debug.Assert(uid >= 0);
            Debug.Assert(entities.ContainsKey(uid), "not added in world : " + uid);
            entities.Remove(uid);
            ent.StashUniqueID();

            MessageExtension info = new MessageExtension()
            {
                team = ent.Team,
                type = ent.EntityType,
            };
            MessageQueue.DispatchBroadcastMessage(0, ent.SavedUniqueId, TelegramType.Detach, info);

            return true;
        }

        /// <summary>
        /// If the pool has no entity of this type and level, it returns false before any ID is
        /// taken. Otherwise it assigns ID, team and name, and then registers the entity.
        /// </summary>
        private bool CreateEntity(Team team, EntityType unittype, int level, out Entity ent)
        {
            Debug.Assert(team != Team.None, "cannot create without valid team!");
            // NOTE: generate entity by type
            ent = entitypool.Spawn<Entity>(unittype, level);
            if (ent == null)
            {
                return false;
            }
            int uid = uidpool.Spawn(team);
            ent.UniqueID = uid;
            ent.Team = team;
            ent.name = nameBuilder.MakeName(ent);
            Register(ent);
            return true;
        }

        /// <summary>
        /// A type that is not a spell only fails an assert; creation still goes ahead. On success
        /// the spell is parented under its team's spell container.
        /// </summary>
        public bool CreateSpell
            (
            Team team, EntityType unittype, int level,
            out Spell spell
            )
        {
            var category = EntityCategoryTable.Get(unittype);
            if (category != EntityCategory.Spell)
            {
                Debug.Assert(false, "Not spell : {0}", unittype);
            }

            Entity ent;
            if (!CreateEntity(team, unittype, level, out ent))
            {
                spell = null;
                return false;
            }

            GameObject spellContainer = containers.GetSpellContainer(team);
            ent.SetParent(spellContainer);

            spell = ent as Spell;
            Debug.Assert(spell != null);
            return true;
        }

        // NOTE: it's not WorldModel's concern how to reset
        public bool CreateTroop
            (
            Team team, EntityType unittype, int level,
            out Actor actor
            )
        {
            var category = EntityCategoryTable.Get(unittype);
            if (category != EntityCategory.Troop)
            {
                Debug.Assert(false, "Not troop : {0}", unittype);
            }

            Entity ent;
            if (!CreateEntity(team, unittype, level, out ent))
            {
                actor = null;
                return false;
            }
            GameObject troopContainer = containers.GetTroopContainer(team);
            ent.SetParent(troopContainer);

            actor = ent as Actor;
            Debug.Assert(actor != null);
            return true;
        }
        
        /// <summary>
        /// Same flow as CreateTroop, but checks for the Projectile category and uses the team's
        /// projectile container.
        /// </summary>
        public bool CreateProjectile
            (
            Team team, EntityType unittype, int level,
            out Actor actor
            )
        {
            var category = EntityCategoryTable.Get(unittype);
            if (category != EntityCategory.Projectile)
            {
                Debug.Assert(false, "Not projectile : {0}", unittype);
            }

            Entity ent;
            if (!CreateEntity(team, unittype, level, out ent))
            {
                actor = null;
                return false;
            }
            GameObject projContainer = containers.GetProjectileContainer(team);
            ent.SetParent(projContainer);

            actor = ent as Actor;
            Debug.Assert(actor != null);
            return true;
        }

        /// <summary>
        /// Unlike the other Create methods, this one also resets the actor with the given tower
        /// stats and level after parenting it.
        /// </summary>
        public bool CreateTower
            (
            Team team, EntityType unittype, TowerStats stats, int level,
            out Actor actor
            )
        {
            var category = EntityCategoryTable.Get(unittype);
            if (category != EntityCategory.Tower)
            {
                Debug.Assert(false, "Not tower : {0}", unittype);
            }
            Entity ent;
            if (!CreateEntity(team, unittype, level, out ent))
            {
                actor = null;
                return false;
            }

            GameObject towerContainer = containers.GetTowerContainer(team);
            ent.SetParent(towerContainer);
            actor = ent as Actor;
            actor.Reset(stats, level);
            return true;
        }

        #region running time and battle result

        /// <summary>
        /// Measures battle time. Update ticks it up to and including the frame in which the winner
        /// is detected, and not after that.
        /// </summary>
        private SecondTimer runningTimer = new SecondTimer(null, true);

        public SecondTimer RunningTimer
        {
            get { return runningTimer; }
        }

        #endregion

        #region physics and messaging

        /// <summary>
        /// The order matters: delayed telegrams are handled before entities tick, entities tick
        /// before forces update, and the winner check runs last so it sees this frame's state.
        /// </summary>
        public void Update(float dt)
        {
            if (gameFinishMessageSended == false)
            {
                this.runningTimer.Tick(dt);
            }

            this.MessageQueue.DispatchDelayedMessages();

            // The count is read again on each iteration, so the loop sees the list as it changes
            // during the loop.
            for (int i = 0; i < entities.AllEntities.Count; i++)
            {
                Entity ent = this.entities.AllEntities[i];
                ent.FixedTick(dt);
            }

            // The force registry works in fixed point, so the float frame time is converted once
            // per frame.
            Fixed32 fdt = Fixed32.Create(dt);

            // Update the particle force registry.
            this.particleForceRegister.UpdateForces(fdt);

            if (WinnerExists)
            {
                // WinnerExists stays true on later frames, so this flag alone keeps the finish
                // from repeating.
                if( gameFinishMessageSended == false )
                {
                    this.OnGameFinish();
                    gameFinishMessageSended = true;
                }
            }
        }

        /// <summary>
        /// Raise an event after all battle job is finished
        /// </summary>
        public void OnGameFinish()
        {
            MessageExtension info = new MessageExtension()
            {
                team = WinnerTeam
            };
            MessageQueue.DispatchBroadcastMessage(0, -1, TelegramType.CombatFinish, info);

            Result.Winner = WinnerTeam;
            switch (WinnerTeam)
            {
                case Team.Alpha:
                    SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_GameWin);
                    break;
                case Team.Bravo:
                    SystemEventDispatcher.Instance.Dispatch(SystemEventType.Combat_GameLose);
                    break;
            }
            Result.Submit();

            MusicManager.Instance.Stop();
        }

        /// <summary>
        /// Asks the checker again on every access; nothing here caches the phase.
        /// </summary>
        public CombatPhase CombatPhase
        {
            get { return combatPhaseChecker.GetPhase(this); }
        }

        public bool WinnerExists
        {
            get
            {
                var curPhase = CombatPhase;
                return curPhase == CombatPhase.AlphaWin ||
                    curPhase == CombatPhase.BravoWin;
            }
        }

        /// <summary>
        /// Each access queries the phase again. The result is Team.None unless the phase is
        /// AlphaWin or BravoWin, and OnGameFinish reads this value up to three times.
        /// </summary>
        public Team WinnerTeam
        {
            get
            {
                var curPhase = CombatPhase;

                Team winner = Team.None;

                if (curPhase == CombatPhase.AlphaWin)
                {
                    winner = Team.Alpha;
                }

                if (curPhase == CombatPhase.BravoWin)
                {
                    winner = Team.Bravo;
                }

                return winner;
            }
        }
        #endregion
    }
}
