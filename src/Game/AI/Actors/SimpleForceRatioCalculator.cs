/*
 * Pushes away from the center with a fixed magnitude equal to the scale given at Initialize,
 * whatever the distance; a target exactly at the center gets zero.
 */
namespace Assets.Game.AI.Actors
{
	using Assets.QuaneRio.Utils;
	using UnityEngine;

	class SimpleForceRatioCalculator : IForceRatioCalculator
	{

		Vector3 center;
		float scale;

		public void Initialize(Vector3 center, float scale)
		{
			this.center = center;
			this.scale = scale;
		}

		public Vector3 CalculateForce(Vector3 target)
		{
			Vector3 diff = target - this.center;
			Vector3 dir = diff.normalized;
			return dir * this.scale;
		}

	}
}
