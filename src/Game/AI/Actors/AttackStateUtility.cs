/*
 * Shared helpers for attack states. One draws the attack range and the line to the current target
 * as gizmos. The one-argument FireProjectile picks a start point from the projectile's data entry
 * and hands off to the overload that creates the projectile and sets it up.
 */
namespace Assets.Game.AI.Actors
{
	using Assets.Game.Core;
	using Assets.Game.Entities;
	using Assets.Game.Util;
	using UnityEngine;
	class AttackStateUtility
	{
		public static void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
		{
			Transform trans = owner.transform;
			float range = owner.AttackRange;
			Color teamColor = EntityDebugDraw.GetTeamColor(owner.Team);

			DebugExtension.DrawCircle(trans.position, Color.red, range);

			if (owner.targetEnt != null)
			{
				Transform targetTrans = owner.targetEnt.transform;
				EntityDebugDraw.DrawAttackLine(trans, targetTrans, teamColor);
			}
		}

		public static Actor FireProjectile(Actor owner, Entity target)
		{
			// fire
			EntityType type = owner.ProjectileType;
			Vector3 firePos = Vector3.zero;
			ProjectileDataEntry dataEntry = EntityDataTable.Instance.GetProjectile(type);
			string projectileStartPos = dataEntry.sStartPos;
			// The data entry's start position text selects the spawn point: the target's hit
			// position, the owner's fire position, or the owner's own position. Any other text
			// asserts and leaves the point at Vector3.zero.
			if (projectileStartPos == "Hit")
			{
				firePos = target.GetAnyHitPosition();
			}
			else if (projectileStartPos == "Fire")
			{
				firePos = owner.GetAnyFirePosition();
			}
			else if (projectileStartPos == "Current")
			{
				firePos = owner.transform.position;
			}
			else
			{
				Debug.Assert(false, "unknown projectile start pos : {0}", projectileStartPos);
			}

			return FireProjectile(owner, target, type, firePos);
		}

		public static Actor FireProjectile(Actor owner, Entity target, EntityType projectileType, Vector3 firePos)
		{
			Actor projectile;
			// Requests one projectile on the owner's team. Setup runs only if creation succeeds;
			// otherwise the out value is returned as the call left it.
			bool succeed = owner.World.CreateProjectile(owner.Team, projectileType, 1, out projectile);
			if (succeed)
			{
				projectile.targetEnt = target;
				projectile.ProjectileFacade.Launcher = owner;
				projectile.ProjectileFacade.InitialPosition = firePos;
				// The int damage is copied at fire time, so later changes to the owner's Damage do
				// not alter a projectile already launched.
				int owenrDamageValue = owner.Damage;
				projectile.Damage = owenrDamageValue;
			}
			return projectile;
		}

	}
}
