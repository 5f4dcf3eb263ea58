/*
 * Turns a troop actor toward a target on the horizontal plane at a capped rate, one step per frame
 * from a coroutine the caller starts. Each step aims at the actor's target entity or, when it has
 * none, at a point offset from the actor by its velocity, or by its forward vector when standing
 * still. While Enabled is false it keeps turning toward the last stored aim point instead of
 * fetching a new one. IsHeadingTarget reports whether the last step reached the target direction.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
	public class TroopRotationHelper
	{
		/// <summary>
		/// Each step assumes a 60 Hz frame, so TurnSpeed is degrees per second only at that rate;
		/// e.g. TurnSpeed 180 turns 3 degrees per step whatever the real frame time.
		/// </summary>
		private const float FixedDeltaTime = 1f / 60f;

		public TroopRotationHelper()
		{
			Enabled = true;
		}

		public float TurnSpeed { get; set; }
		public bool Enabled { get; set; }

		private bool isHeadingTarget;
		public bool IsHeadingTarget
		{
			get { return isHeadingTarget; }
		}

		/// <summary>
		/// Sentinel meaning no stored aim point; ResetTarget restores it so a disabled helper
		/// fetches one fresh point.
		/// </summary>
		private Vector3 lastTargetPos = InvalidTargetPosition;
		private static readonly Vector3 InvalidTargetPosition = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);

		public void ResetTarget()
		{
			lastTargetPos = InvalidTargetPosition;
			isHeadingTarget = false;
		}

		public IEnumerator BeginLookTarget(Core.Actor owner)
		{
			while (true)
			{
				if (Enabled)
				{
					Vector3 targetpos = GetTargetPos(owner);
					LookTargetTick(owner, targetpos, FixedDeltaTime);
					this.lastTargetPos = targetpos;
				}
				else
				{
					// When disabled before any aim point was stored, one is fetched once and then
					// held.
					if (lastTargetPos == InvalidTargetPosition)
					{
						lastTargetPos = GetTargetPos(owner);
					}
					LookTargetTick(owner, lastTargetPos, FixedDeltaTime);
				}

				yield return null;
			}
		}

		private Vector3 GetTargetPos(Core.Actor owner)
		{
			if (owner.targetEnt == null)
			{
				Vector3 dir = owner.PhysicsComponent.velocity;
				if (dir == Vector3.zero)
				{
					dir = owner.transform.forward;
				}
				Vector3 pos = owner.transform.position;
				return pos + dir;
			}
			return owner.targetEnt.transform.position;
		}

		private void LookTargetTick(Core.Actor owner, Vector3 targetpos, float dt)
		{
			Vector3 transformPos = owner.transform.position;
			var lookdir = owner.Transform.forward;
			Vector3 targetdir = targetpos - transformPos;

			// Zeroing y limits the angle to yaw, so height differences between actor and target do
			// not count.
			lookdir.y = 0;
			targetdir.y = 0;

			float angle = Vector3.Angle(lookdir, targetdir);
			float deltaTurn = TurnSpeed * dt;

			// look at --
			if (angle <= deltaTurn)
			{
				// If the remaining angle fits in one step, snap onto the target; e.g. angle 2 with
				// deltaTurn 3 snaps. LookAt uses the full target position including height.
				owner.Transform.LookAt(targetpos);
				isHeadingTarget = true;
			}
			else
			{
				// Sign(0) = 0, 270도는 -90도이므로...
				if (Vector3.Cross(lookdir, targetdir).y < 0)
				{
					// A negative cross y means the target lies to the left seen from above, so the
					// yaw is reversed.
					deltaTurn = -deltaTurn;
				}

				Quaternion delta = Quaternion.AngleAxis(deltaTurn, Vector3.up);
				Quaternion newrot = owner.transform.localRotation;
				// Multiplying on the right applies the yaw about the actor's local up axis.
				newrot *= delta;
				owner.transform.localRotation = newrot;
				isHeadingTarget = false;
			}
		}
	}
}
