/*
 * An empty subclass that exposes the EnumExtensions helpers for WeightType under its own name.
 */
using Assets.QuaneRio;
using UnityEngine;


namespace Assets.Game.Core
{
	internal class WeightTypeExtensions :EnumExtensions<WeightType>
	{

	}
}
