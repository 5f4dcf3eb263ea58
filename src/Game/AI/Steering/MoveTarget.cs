/*
 * Steering force of fixed length scale pointing from the actor straight at the target, ignoring
 * current velocity and speed limits, unlike Seek.
 */
using UnityEngine;
using Assets.QuaneRio.MathLib;
using Assets.Game.Entities;
using Vector3 = UnityEngine.Vector3;

namespace Assets.Game.AI.Steering
{
	public class MoveTarget : AbstractSteeringBehaviour
	{
		[SerializeField]
		private float scale = 1f;
		
		public MoveTarget(float scale)
		{
			this.scale = scale;
		}

		#region API

		public static new BehaviourType ClassType { get { return BehaviourType.MoveTarget; } }
		public override BehaviourCatetory Category { get { return BehaviourCatetory.SingleTarget; } }
		public override BehaviourType Type { get { return ClassType; } }

		public override Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos)
		{
			// Normalizing makes the force independent of distance; at the target itself it becomes
			// zero.
			Vector3 normalized = (targetPos - actor.CurrentPosition3D).normalized;

			Vector3 force = normalized * scale;

			return force;
		}

		#endregion
	}
}
