/*
 * Tower status display that adds nothing to BaseActorInformation.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Core;
using Zenject;

namespace Assets.Game.UI.Combat.StatusBars
{
	public class TowerInformation : BaseActorInformation
	{
	}
}
