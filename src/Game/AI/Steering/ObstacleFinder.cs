using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.AI.Steering
{
	/// <summary>
	/// Finds the nearest obstacle ahead whose circle overlaps the agent's path, working in
	/// agent-local space.
	/// </summary>
	internal class ObstacleFinder
	{
		public struct Found
		{
			public float detectionBoxLength;
			public float distToClosestIP;
			public Obstacle closestIntersectingObstable;
			public Vector3 localPosOfClosestObstacle;
		}

		private List<Obstacle> obstacles = new List<Obstacle>(20);

		public ObstacleFinder()
		{
		}

		public void Initialize(List<Obstacle> obstacles)
		{
			// Copies the list, so later edits to the caller's list are not seen until Initialize
			// is called again.
			this.obstacles.Clear();	
			this.obstacles.AddRange(obstacles);
		}

		public Found FindClosestObstacle(ISteeringBehaviourActor actor, Transform agentTransform, float agentRadius, float minDetectionBoxLength)
		{
			var body = agentTransform;
			
			// detection box length grows with the agent's speed
			float detectionBoxLength = minDetectionBoxLength + actor.Speed/actor.MaxSpeed*minDetectionBoxLength;

			Found found;
			found.detectionBoxLength = detectionBoxLength;
			found.closestIntersectingObstable = new Obstacle();
			found.distToClosestIP = float.MaxValue;
			found.localPosOfClosestObstacle = Vector3.zero;

			// this will keep track of distance to closest intersection point that occurs
			for (int i = 0; i < obstacles.Count; i++)
			{
				Obstacle obj = obstacles[i];

				// Squared distance between the agent and the obstacle
				Vector3 bodyToObstacle = obj.Position - body.position;
				// Range is tested against the minimum length, not the speed-scaled one.
				if (bodyToObstacle.sqrMagnitude >= minDetectionBoxLength*minDetectionBoxLength)
				{
					continue;
				}

				// converted into agent-local onordinates
				Vector3 localPos = body.InverseTransformPoint(obj.Position);

				// If the local position has a negative z value, then it must lay behind the agent.
				if (localPos.z <= 0)
				{
					continue;
				}

				// 두 원이 충돌 상태인지 체크
				float sumRadius = obj.radius + agentRadius;
				float extendedSumRadius = sumRadius;

				// if the local position is greater than the sum of the 
				// radius, then we know that we don't intersect.
				if (Mathf.Abs(localPos.x) >= extendedSumRadius)
				{
					continue;
				}

				// we now know that we do intersect, but we need to find 
				// the nearest intersection point
				float cz = localPos.z;
				float cx = localPos.x;

				// Circle intersection along the local z axis; x is below the summed radius here,
				// so the root is real.
				float sqrt = Mathf.Sqrt(extendedSumRadius*extendedSumRadius - cx*cx);

				float closestIntersectionPoint = cz - sqrt;

				// When the agent is already inside the circle, the far intersection is used so the
				// distance stays positive.
				if (closestIntersectionPoint <= 0)
				{
					closestIntersectionPoint = cz + sqrt;
				}
				
				// If it's the closest so far, record it.
				if (closestIntersectionPoint < found.distToClosestIP)
				{
					found.distToClosestIP = closestIntersectionPoint;
					found.closestIntersectingObstable = obj;
					found.localPosOfClosestObstacle = localPos;
				}
			}
			// If nothing intersects, the obstacle is none and the distance stays at
			// float.MaxValue.
			return found;
		}
	}
}
