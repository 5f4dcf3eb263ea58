/*
 * Base for steering behaviours: subclasses report their category and type and override the
 * Calculate overload that fits, either the one without a target or the one taking a target
 * position. The overload left alone throws NotSupportedException, and the gizmo hooks do nothing
 * unless overridden.
 */
using System;
using UnityEngine;

namespace Assets.Game.AI.Steering
{
	public abstract class AbstractSteeringBehaviour : ISteeringBehaviour
	{
		public abstract BehaviourCatetory Category { get; }
		public abstract BehaviourType Type { get; }

		#region ISteeringBehaviour

		public virtual Vector3 Calculate(ISteeringBehaviourActor actor)
		{
			// Ex) Wander
			throw new NotSupportedException();
		}

		public virtual Vector3 Calculate(ISteeringBehaviourActor actor, Vector3 targetPos)
		{
			// Ex) Seek, Flee
			throw new NotSupportedException();
		}

		public virtual void OnGizmoDraw(Transform tr, ISteeringBehaviourActor actor)
		{
		}

		public virtual void OnGizmoDraw(Transform tr, ISteeringBehaviourActor actor, Vector3 targetPos)
		{
		}

		#endregion
	}
}
