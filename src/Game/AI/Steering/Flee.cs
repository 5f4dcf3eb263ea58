/*
 * Steering force away from a target point, active only within PanicDistance: desired velocity is
 * full MaxSpeed straight away from the target, minus current velocity.
 */
using System;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI.Steering
{
	public class Flee : AbstractSteeringBehaviour
	{
		public float PanicDistance = 4f;
		public float Deceleration = 4f;

		public static new BehaviourType ClassType { get { return BehaviourType.Flee; } }
		public override BehaviourCatetory Category { get { return BehaviourCatetory.SingleTarget; } }
		public override BehaviourType Type { get { return ClassType; } }

		public override Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos)
		{
			Vector3 diff = actor.CurrentPosition3D - targetPos;
			float sqrMag = diff.sqrMagnitude;
			// Comparing squares avoids a square root; e.g. PanicDistance 4 ignores targets farther
			// than 4 units, while one at exactly 4 still triggers the force.
			if (sqrMag > PanicDistance * PanicDistance)
			{
				return Vector3.zero;
			}

			// normalize .. 
			Vector3 dirToTarget = (actor.CurrentPosition3D - targetPos).normalized;
			Vector3 desiredVelocity = dirToTarget * actor.MaxSpeed;
			return desiredVelocity - actor.CurrentVelocity3D;
		}
	}
}
