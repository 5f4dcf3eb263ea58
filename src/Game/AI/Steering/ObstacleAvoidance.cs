using UnityEngine;
using System.Collections.Generic;
using Assets.QuaneRio.MathLib;

namespace Assets.Game.AI.Steering
{
	/// <summary>
	/// Pushes the agent sideways and back from the nearest obstacle ahead, with side chosen by
	/// orbit direction.
	/// </summary>
	public class ObstacleAvoidance : AbstractSteeringBehaviour
	{
		private ObstacleFinder finder;

		private readonly Transform agentTransform;
		private readonly Rigidbody rigidbody;

		private readonly float agentRadius;
		public float minDetectionBoxScale = 6f;
		public float sideForceMultiplier = 1f;
		public float brakingWeight = 0.2f;

		public ObstacleAvoidance(Transform tr)
		{
			this.finder = new ObstacleFinder();
			this.agentTransform = tr;
			this.agentRadius = Obstacle.GetColliderRadius(agentTransform.GetComponent<Collider>());
			this.rigidbody = tr.GetComponent<Rigidbody>();
		}

		#region API

		public override BehaviourType Type { get { return BehaviourType.ObstacleAvoidance; } }
		public override BehaviourCatetory Category { get { return BehaviourCatetory.SingleTarget; } }

		public void SetObstacles(List<Obstacle> obstacles)
		{
			finder.Initialize(obstacles);
		}

		private enum AvoidanceDirection 
		{
			InnerAvoidance,
			OuterAvoidance
		}

		public override Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos)
		{
			// Base look-ahead is a multiple of the agent's own radius; with radius 0.5 and scale 6
			// it is 3 units.
			float minDetectionBoxLength = agentRadius*minDetectionBoxScale;

			// Find closest intersecting obstacle
			
			// get information and look at the nearest intersecting obscale
			ObstacleFinder.Found found = finder.FindClosestObstacle(actor, agentTransform, agentRadius, minDetectionBoxLength);
			Vector3 localPosOfClosestObstacle = found.localPosOfClosestObstacle;
			float detectionBoxLength = found.detectionBoxLength;
			Obstacle closestIntersectingObstacle = found.closestIntersectingObstable;

			// If we have found an intersecting obstacle, calculate a steering.

			Vector3 force = Vector3.zero;

			if (!closestIntersectingObstacle.IsNone())
			{
				// We want to steer away from potential collisions with obstacles..
				// scale of breaking is inverse of distance.
				float multiplier = 1f + (detectionBoxLength - localPosOfClosestObstacle.z)/detectionBoxLength;

				// calculate the steering force away from the obstacle. The further the obstacle is from the center line of the detection box
				// the less drastic the steering adjustment will be.
				float obstacleRadius = found.closestIntersectingObstable.radius;
				// Add radius
				float sumRadius = obstacleRadius + agentRadius;
				float sqrMagnitude = closestIntersectingObstacle.Position.sqrMagnitude;
				float sqrMagnitude2 = agentTransform.position.sqrMagnitude;
				// Inner means the obstacle lies farther from the world origin than the agent.
				AvoidanceDirection avoidanceDirection = sqrMagnitude2 < sqrMagnitude ? AvoidanceDirection.InnerAvoidance : AvoidanceDirection.OuterAvoidance;
				float lateralForce = 0f;

				// Side selection depends on whether the agent orbits the origin clockwise or
				// counter-clockwise.
				ClockDirection clockDir = GetClockDirection();
				float absLocalX = Mathf.Abs(localPosOfClosestObstacle.x);
				if (clockDir == ClockDirection.Clockwise)
				{
					if (avoidanceDirection == AvoidanceDirection.InnerAvoidance)
					{
						// The push shrinks as the obstacle sits farther off the centre line and
						// reaches zero at the summed radius.
						lateralForce = sumRadius - absLocalX;	
					}
					else // AvoidanceDirection.OuterAvoidance
					{
						lateralForce = -sumRadius + absLocalX;
					}
				}
				else // clockdir == counter-clockwise
				{
					if (avoidanceDirection == AvoidanceDirection.InnerAvoidance)
					{
						lateralForce = -sumRadius + absLocalX;
					}
					else // AvoidanceDirection.OuterAvoidance
					{
						lateralForce = sumRadius - absLocalX;
					}
				}

				// the closer the agent is to an object, the stronger the steering force should be.
				force.x = lateralForce*multiplier*sideForceMultiplier;

				// apply a braking force proportional to the obstacle's distance from the vehicle..
				float forwardForce = sumRadius - localPosOfClosestObstacle.z;
				force.z = forwardForce*brakingWeight;

				// Force is built in agent-local axes, x sideways and z forward, then turned into
				// world space.
				Vector3 worldForce = agentTransform.TransformVector(force);
				return worldForce;
			}

			return Vector3.zero;
		}

		private ClockDirection GetClockDirection()
		{
			Vector3 velocity = rigidbody.velocity;
			Vector3 positionVector = agentTransform.position;
			// The y component of velocity cross position fixes the orbit sense about the origin;
			// zero velocity gives clockwise.
			if (Vector3.Cross(velocity, positionVector).y > 0)
			{
				return ClockDirection.CounterClockwise;
			}
			return ClockDirection.Clockwise;
		}

		#endregion
	}
}
