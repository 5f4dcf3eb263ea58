/*
 * Steering force for circling the world origin: the actor's position is rotated 90 degrees in the
 * XZ plane to get a tangent, flipped for clockwise travel and scaled. Before that it asks an
 * ObstacleFinder, filled through SetObstacles, for the nearest obstacle whose centre lies within 1
 * unit and ahead of the actor. If one is found within the combined radii sideways, it returns half
 * the heading instead, pushing straight on.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.QuaneRio.MathLib;
using Assets.Game.Entities;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Game.AI.Steering
{
	
	/// <summary>
	/// moves tangentially around the origin in the given clock direction; pushes forward when an obstacle is close.
	/// </summary>
	public class ChaseArc : AbstractSteeringBehaviour
	{
		[SerializeField]
		private ClockDirection clockdir;

		private ObstacleFinder finder;
		private Transform tr;
		private float agentRadius;

		[SerializeField]
		private float scale = 1f;
		
		public ChaseArc(Transform tr, ClockDirection clockdir, float scale)
		{
			this.finder = new ObstacleFinder();
			this.tr = tr;
			// Throws NotImplementedException unless the transform's collider is a sphere or
			// capsule.
			this.agentRadius = Obstacle.GetColliderRadius(tr.GetComponent<Collider>());
			this.clockdir = clockdir;
			this.scale = scale;
		}

		#region API

		public static new BehaviourType ClassType { get { return BehaviourType.ChaseArc; } }
		public override BehaviourCatetory Category { get { return BehaviourCatetory.NoTarget; } }
		public override BehaviourType Type { get { return ClassType; } }


		public void SetObstacles(List<Obstacle> obstacles)
		{
			finder.Initialize(obstacles);
		}

		private bool ObstacleExists(ISteeringBehaviourActor actor, out Obstacle obstacle)
		{
			// find closest intersecting obstacle
			ObstacleFinder.Found found = finder.FindClosestObstacle(actor, tr, agentRadius, 1f);
			// No obstacle found: an empty Obstacle with a null transform is passed out.
			if (found.closestIntersectingObstable.IsNone())
			{
				obstacle = new Obstacle();
				return false;
			}

			// if found obstable is too close..
			float obstacleRadius = found.closestIntersectingObstable.radius;
			float sumRadius = obstacleRadius + agentRadius;
			float localx = found.localPosOfClosestObstacle.x;
			if (-sumRadius < localx && localx < sumRadius)
			{
				obstacle = found.closestIntersectingObstable;
				return true;
			}

			obstacle = new Obstacle();
			return false;
		}

		public override Vector3 Calculate(ISteeringBehaviourActor actor)
		{
			Vector3 diff = actor.CurrentPosition3D - Vector3.zero;
			// (-z, 0, x) is the position turned 90 degrees counter-clockwise seen from above; e.g.
			// position (1,0,0) gives (0,0,1). Height is dropped.
			Vector3 dest = new Vector3(-diff.z, 0f, diff.x);

			// 적군이 너무 가까이 있다..?
			Obstacle obstacle;
			if (ObstacleExists(actor, out obstacle))
			{
				Vector3 force = Vector3.zero;

				// 일단 앞으로 나가자
				force += actor.Heading3D * 0.5f;

				return force;
			}


			// Any other enum value keeps the counter-clockwise default.
			int dir = 1;
			switch (clockdir)
			{
				case ClockDirection.Clockwise:
					dir = -1;
					break;
				case ClockDirection.CounterClockwise:
					dir = 1;
					break;
			}

			// At the origin dest is zero and normalizing leaves it zero, so no force results.
			Vector3 normalized = dest.normalized;
			normalized *= dir;

			Vector3 force2 = normalized * scale;

			return force2;
		}

		#endregion
	}
}
