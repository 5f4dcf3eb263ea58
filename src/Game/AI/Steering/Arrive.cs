/*
 * Steering force that approaches a target point with speed falling as it gets closer: desired
 * speed is distance divided by Deceleration, capped at MaxSpeed, and the result is desired
 * velocity minus current velocity.
 */
using System;
using UnityEngine;

namespace Assets.Game.AI.Steering
{
	public class Arrive : AbstractSteeringBehaviour 
	{
		public float Deceleration;
		
		public static new BehaviourType ClassType { get { return BehaviourType.Arrive; } }
		public override BehaviourCatetory Category { get { return BehaviourCatetory.SingleTarget; } }
		public override BehaviourType Type { get { return ClassType; } }

		public override Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos)
		{
			Vector3 displacement = targetPos - actor.CurrentPosition3D;
			float distance = displacement.magnitude;
			if (distance > 0)
			{
				// E.g. distance 6 and Deceleration 3 give speed 2; with MaxSpeed 5, at distance 30
				// the cap of 5 applies.
				float gogo = distance / Deceleration;
				gogo = Math.Min(gogo, actor.MaxSpeed);

				// This formula is a little unusual, but it's correct. It's not
				// the formula from the book.
				Vector3 desiredVelocity = displacement * gogo / distance;
				return desiredVelocity - actor.CurrentVelocity3D;
			}

			// Exactly at the target no force is returned, which also avoids dividing by zero.
			return Vector3.zero;
		}
	}
}
