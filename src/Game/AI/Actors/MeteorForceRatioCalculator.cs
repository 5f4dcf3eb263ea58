/*
 * Gives the meteor knockback push: it points away from the blast center, at full ratio inside the
 * inner third of the splash radius and weaker beyond that.
 */
namespace Assets.Game.AI.Actors
{
	using UnityEngine;

	class MeteorForceRatioCalculator : IForceRatioCalculator
	{
		Vector3 center;
		float splashRadius;

		public void Initialize(Vector3 center, float splashRadius)
		{
			this.center = center;
			this.splashRadius = splashRadius;
		}

		public Vector3 CalculateForce(Vector3 target)
		{
			float ratio = this.CalculateForceRatio(target);
			Vector3 dirToTarget = target - center;
			Vector3 dir = dirToTarget.normalized;
			return dir * ratio;
		}

		public float CalculateForceRatio(Vector3 target)
		{

			Vector3 diff = target - this.center;
			float distance = diff.magnitude;
			float percentage = distance / this.splashRadius;
			float ratio = 0.0f;
			if (percentage < 1f / 3f)
			{
				ratio = 1;
			}
			else
			{
				// Example: radius 6 and distance 4 give a percentage of 0.667 and a ratio of 0.5.
				// The edge of the radius gets 1/3, and the ratio keeps shrinking beyond it.
				ratio = (1f / 3f) / percentage;
			}

			return ratio;
		}
	}
}
