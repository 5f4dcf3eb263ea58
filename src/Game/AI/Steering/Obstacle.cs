/*
 * Value type describing a circular obstacle as a transform plus radius, with factories that build
 * obstacles from tagged scene objects, from a team's troops currently in the attack state, or from
 * single entities and game objects. A default Obstacle has a null transform and counts as none.
 * Position reads the live transform, so it follows moving obstacles.
 */
using System.Collections.Generic;
using Assets.Game.Entities;
using UnityEngine;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Game.AI.Steering
{
	public struct Obstacle
	{
		public Transform tr;
		public float radius;

		public bool IsNone()
		{
			return tr == null;
		}

		private const string ObstacleTag = "Obstacle";

		public Vector3 Position
		{
			get { return tr.position; }
		}

		/// <summary>
		/// Appends to the caller's list; every object carrying the tag must have a sphere or
		/// capsule collider.
		/// </summary>
		public static void AddFromTag(ref List<Obstacle> obstacles)
		{
			GameObject[] objs = GameObject.FindGameObjectsWithTag(ObstacleTag);
			foreach (var obj in objs)
			{
				var obstacle = Obstacle.FromGameObject(obj);
				obstacles.Add(obstacle);
			}
		}

		public static void AddFromWorld(WorldModel world, Core.Team team, ref List<Obstacle> obstacles)
		{
			SafeList<Entity> entTeam = world.GetTroops(team);
			for (int i = 0; i < entTeam.Count; i++)
			{
				Core.Actor actor = entTeam[i] as Core.Actor;
				// Only troops whose state name is State_TroopAttack count; the name is the last
				// dot-separated part of the state's type name.
				string stateName = actor.StateMachine.CurrentStateName;
				if (stateName == "State_TroopAttack")
				{
					Obstacle obstacle = FromEntity(actor);
					obstacles.Add(obstacle);
				}
			}
		}

		public static Obstacle FromEntity(Entity ent)
		{
			Obstacle o = new Obstacle
			{
				radius = ent.PhysicsComponent.ColliderRadius,
				tr = ent.transform
			};
			return o;
		}

		public static Obstacle FromGameObject(GameObject obj)
		{
			Collider collider = obj.GetComponent<Collider>();
			Debug.Assert(collider != null, "cannot find collider in obstable");

			float colliderRadius = GetColliderRadius(collider);
			// Only the x scale enters, so the radius reflects uniform scaling; e.g. radius 0.5 at
			// scale 2 gives 1.
			float scale = obj.transform.localScale.x;
			float radius = colliderRadius*scale;

			Obstacle o = new Obstacle {radius = radius, tr = obj.transform};
			return o;
		}

		public static float GetColliderRadius(Collider c)
		{
			SphereCollider sc = c as SphereCollider;
			if (sc != null)
			{
				return sc.radius;
			}

			CapsuleCollider cc = c as CapsuleCollider;
			if (cc != null)
			{
				return cc.radius;
			}

			// Box, mesh and any other collider type reach this throw.
			throw new System.NotImplementedException("cannot calculate radius from " + c.GetType());
		}
	}
}
