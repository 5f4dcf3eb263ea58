/*
 * Steering force toward a target point: desired velocity is MaxSpeed along the direction to the
 * target, minus current velocity, so it also corrects sideways drift.
 */
using UnityEngine;

namespace Assets.Game.AI.Steering
{
	public class Seek : AbstractSteeringBehaviour
	{
		public static new BehaviourType ClassType { get { return BehaviourType.Seek; } }
		public override BehaviourCatetory Category { get { return BehaviourCatetory.SingleTarget; } }
		public override BehaviourType Type { get { return ClassType; } }

		public override Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos)
		{
			// normalize .. 
			Vector3 dirToTarget = (targetPos - actor.CurrentPosition3D).normalized;
			Vector3 desiredVelocity = dirToTarget*actor.MaxSpeed;
			Vector3 toReturn = desiredVelocity - actor.CurrentVelocity3D;
			return toReturn;
		}
	}
}
