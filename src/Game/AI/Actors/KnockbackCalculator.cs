/*
 * Runs a knockback. EnterKnockbackState saves the actor's speed and drag and applies the knockback
 * settings; ExitKnockbackState restores them, so the two must pair. Initialize sets the blast
 * center and radius and resets the counters. Tick pushes the actor away from the center, and
 * IsFinish decides when to stop. A meteor or simple ratio calculator, chosen by KnockbackType,
 * supplies the push direction and strength.
 */
namespace Assets.Game.AI.Actors
{
	using Assets.Game.Core;
	using Assets.QuaneRio.Utils;
	using Assets.Game.Util;
	using UnityEngine;

	class KnockbackCalculator
	{

		readonly float waitingInterval;

		public const float SplashForceSize = 400f;
		public const float MaxSpeed = 7f;
		public const float MinimumSpeed = .1f;

		private const int forceApplyFrameCount = 1;
		public const float MovingDrag = 6f;

		IForceRatioCalculator calc;
		float elapsedTime;
		int currframe;
		float savedDrag;
		int savedSpeedScaled;

		public KnockbackCalculator(float waitingInterval, KnockbackType t)
		{
			this.waitingInterval = waitingInterval;
			if(t == KnockbackType.Meteor)
			{
				this.calc = new MeteorForceRatioCalculator();
			}
			else if(t == KnockbackType.Simple)
			{
				this.calc = new SimpleForceRatioCalculator();
			}
			else
			{
				Debug.Assert(false, "do not reach");
			}
		}

		public void Initialize(Vector3 center, float splashRadius)
		{
			this.calc.Initialize(center, splashRadius);
			this.elapsedTime = 0f;
			this.currframe = 0;
		}

		public void Tick(Actor owner, float dt)
		{
			this.elapsedTime += dt;
			this.currframe++;
			// With forceApplyFrameCount at 1, the first Tick after Initialize sees currframe 1 and
			// pushes. From the second Tick on, no force is added and the actor coasts under drag.
			if(this.currframe <= forceApplyFrameCount)
				ApplySplashForce(owner, dt);
		}

		public void EnterKnockbackState(Actor owner)
		{
			this.savedSpeedScaled = owner.SpeedScaled;
			this.savedDrag = owner.PhysicsComponent.drag;
			var scale = SceneScale.WorldScale;
			float maxspeed = scale * MaxSpeed;
			// Speed is stored as an int scaled by 100: with WorldScale 1 the cap is 7, so
			// SpeedScaled becomes 700.
			owner.SpeedScaled = (int)(maxspeed * 100f);
			owner.PhysicsComponent.drag = MovingDrag;
			owner.PhysicsComponent.velocity = Vector3.zero;
		}

		public void ExitKnockbackState(Actor owner)
		{
			owner.PhysicsComponent.drag = this.savedDrag;
			owner.SpeedScaled = this.savedSpeedScaled;
		}

		public void ApplySplashForce(Actor owner, float dt)
		{
			Vector3 direction = this.calc.CalculateForce(owner.Transform.position);
			float mass = owner.PhysicsComponent.mass;
			float scale = SceneScale.WorldScale;
			// Multiplying by mass gives light and heavy bodies the same acceleration from the
			// push.
			direction = direction * mass * KnockbackCalculator.SplashForceSize * scale;
			owner.PhysicsComponent.AddForce(direction);
		}

		public bool IsFinish(Actor owner)
		{

			// Checks run in order. Reaching the time limit ends the knockback regardless of speed.
			// Otherwise it cannot end during the push frame. After that it ends once speed drops
			// below 0.1, compared squared against 0.01.
			if (this.elapsedTime >= this.waitingInterval)
				return true;

			if (this.currframe <= forceApplyFrameCount)
				return false;

			var velocity = owner.PhysicsComponent.velocity;
			float minimumsq = KnockbackCalculator.MinimumSpeed * KnockbackCalculator.MinimumSpeed;
			if ( velocity.sqrMagnitude < minimumsq)
				return true;

			return false;
		}
	}
}
