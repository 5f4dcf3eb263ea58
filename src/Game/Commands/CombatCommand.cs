/*
 * Turns one combat command into a change in the game world: either a troop placement or a spell
 * cast for a team at a map point. DispatchCommand picks the handler from CmdType. Troop placement
 * asks the WorldModel to create the actor, positions it, turns it to face a direction that depends
 * on its team, then raises a spawn event. Spell casting creates the spell and casts it from a
 * start point derived from its start mode. The opponent tower position is cached in static fields
 * shared by every command, so the world is asked for it only once.
 */
using System;
using Assets.Game.Core;
using Assets.Game.Entities;
using UnityEngine;
using LitJson;

namespace Assets.Game.Commands
{
    /// <summary>
    /// Value type compared field by field; X and Y are ground coordinates, and every Vector3 built
    /// here puts Y on the world Z axis.
    /// </summary>
    public struct CombatCommand
    {
        public CombatCommandType CmdType { get; set; }

        /// <summary>
        /// The team the command was intended for
        /// </summary>
        public Team Team { get; set; }

        public int Turn { get; set; }

        public EntityType UnitType { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float Height { get; set; }
        public int Lv { get; set; }

        public override bool Equals(object obj)
        {
            //Check for null and compare run-time types.
            if ((obj == null))
                return false;

            if (System.Object.ReferenceEquals(this, obj))
                return true;

            if (this.GetType() != obj.GetType())
                return false;

            CombatCommand cmp = (CombatCommand)obj;
            return (this == cmp);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        /// <summary>
        /// Every field must match exactly; the float fields use exact comparison, so coordinates
        /// that differ only by rounding make two commands unequal. CombatLog equality uses this
        /// comparison for each command.
        /// </summary>
        public static bool operator ==(CombatCommand a, CombatCommand b)
        {
            if (a.CmdType != b.CmdType)
                return false;

            if (a.Team != b.Team)
                return false;

            if (a.Turn != b.Turn)
                return false;

            if (a.UnitType != b.UnitType)
                return false;

            if (a.X != b.X)
                return false;

            if (a.Y != b.Y)
                return false;

            if (a.Height != b.Height)
                return false;

            if (a.Lv != b.Lv)
                return false;

            return true;
        }

        public static bool operator !=(CombatCommand a, CombatCommand b)
        {
            return !(a == b);
        }

        public override string ToString()
        {
            // The UnitType value is labelled TypeId in this text form.
            var fields = new string[]
                {
                    string.Format("CmdType={0}", CmdType),
                    string.Format("Team={0}", Team),
                    string.Format("Turn={0}", Turn),
                    string.Format("TypeId={0}", UnitType),
                    string.Format("X={0}", X),
                    string.Format("Y={0}", Y),
                    string.Format("Height={0}", Height),
                    string.Format("Lv={0}", Lv)
                };

            var concat = string.Join(",", fields);
            return concat;
        }

        /// <summary>
        /// Invokes the handler for a given command type, passing in a game context.
        /// </summary>
        public void DispatchCommand(WorldModel world)
        {
            switch (CmdType)
            {
                case CombatCommandType.PlaceTroop:
                    CreateTroop(this, world);
                    break;

                case CombatCommandType.CastSpell:
                    CastSpell(this, world);
                    break;

                // Any other CmdType reaches this assert and changes nothing in the world.
                default:
                    Debug.Assert(false, "TODO implement command handler : " + CmdType);
                    break;
            }
        }

        /// <summary>
        /// Shared by all commands for the life of the process: once set, the flag stops the bravo
        /// tower from being looked up again, so later moves of that tower are not seen.
        /// </summary>
        private static bool opponentTowerPositionInitialized = false;
        private static Vector3 opponentTowerPosition;

        private Vector3 MakeTroopLookDirection(CombatCommand cmd)
        {
            // Only Team.Alpha aims at the bravo tower; every other team uses the rotated position
            // vector.
            if (cmd.Team == Team.Alpha)
            {
                // Player A targets bravo tower
                return MakeTroopLookDirection_Player(cmd);
            }
            else
            {
                return MakeTroopLookDirection_Opponent(cmd);
            }
        }

        private Vector3 MakeTroopLookDirection_Opponent(CombatCommand cmd)
        {
            // Rotates the ground position (X, Y) a quarter turn in the horizontal plane, e.g. X=2,
            // Y=3 gives (-3, 0, 2).
            var troopUp = new Vector3(-cmd.Y, 0.0f, cmd.X);
            return troopUp;
        }

        private Vector3 MakeTroopLookDirection_Player(CombatCommand cmd)
        {
            if (!opponentTowerPositionInitialized)
            {
                opponentTowerPositionInitialized = true;
                Actor towerBravo = WorldModel.Instance.KnownCache.TowerMainBravo;
                opponentTowerPosition = towerBravo.transform.position;
            }

            // Direction from troop to tower, e.g. a tower at (0, 5, 10) with X=0, Y=2 gives (0, 5,
            // 8), which is then flattened to (0, 0, 8).
            var troopPos = new Vector3(cmd.X, 0.0f, cmd.Y);
            var troopUp = opponentTowerPosition - troopPos;
            // Zeroing y keeps LookAt from tilting the troop up or down toward the tower's height.
            troopUp.y = 0;
            return troopUp;
        }

        void CreateTroop(CombatCommand cmd, WorldModel world)
        {
            var enttype = cmd.UnitType;
            Actor actor = null;

            // Nothing is positioned, animated or announced when the world does not create the
            // troop.
            if (world.CreateTroop(cmd.Team, cmd.UnitType, cmd.Lv, out actor))
            {
                var unityPos = TroopDeployTypeExtensions.MakeTroopSpawnPosition(actor, cmd);

                // Make the troop lookout toward the opponent's primary tower.
                var troopUp = MakeTroopLookDirection(cmd);

                // LookAt takes a point rather than a direction, so the direction is added to the
                // spawn position.
                var target = unityPos + troopUp;

                // Position is set before LookAt because the look rotation is computed from the
                // transform's current position.
                actor.transform.position = unityPos;
                actor.transform.LookAt(target);
                actor.RefreshShadow();

                if (cmd.Team == Team.Alpha)
                {
                    // Only Alpha troops replay the drop animation from its first frame.
                    actor.AnimatorBinder.PlayFromFirstFrame("Drop");
                }

                SendTroopSpawnedEvent(enttype);
            }
        }

        void SendTroopSpawnedEvent(EntityType enttype)
        {
            // Stays None when the type is in neither set, and None is still dispatched.
            Main.SystemEventType whichEvent = Main.SystemEventType.None;

            if (EntityTypeExtensions.PlayerTroopUnitTypeSet.Contains(enttype))
            {
                whichEvent = Main.SystemEventType.Combat_PlayerTroopSpawned;
            }
            else if (EntityTypeExtensions.OpponentTroopUnitTypeSet.Contains(enttype))
            {
                whichEvent = Main.SystemEventType.Combat_OpponentTroopSpawned;
            }

            Main.SystemEventDispatcher.Instance.Dispatch(whichEvent);
        }

        void CastSpell(CombatCommand cmd, WorldModel world)
        {
            Spells.Spell spell;
            if (world.CreateSpell(cmd.Team, cmd.UnitType, cmd.Lv, out spell))
            {
                // Cast center maps X to world X, Height to world Y and Y to world Z.
                var spellCastCenter = new Vector3(cmd.X, cmd.Height, cmd.Y);
                var startMode = spell.StartMode;
                var startPos = Spells.SpellStartModeExtensions.CreateStartPosition(startMode, spellCastCenter);

                spell.Cast(startPos, spellCastCenter);
                // The spell event is sent only after a successful create and cast.
                Main.SystemEventDispatcher.Instance.Dispatch(Main.SystemEventType.Combat_SpellSpawned);
            }
        }
    }
}
