/*
 * Do-nothing label shared through one static instance; it stores level and health but never shows
 * anything, starting them at -1.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Core;
using Zenject;

namespace Assets.Game.UI.Combat.StatusBars
{
	public class DummyActorInformationLabel : IActorInformationLabel
	{
		public static readonly DummyActorInformationLabel Instance = new DummyActorInformationLabel();
		
		private int _level = -1;
		private float _health = -1f;
		public int Level { set { _level = value; } }
		public float HealthRatio { set { _health = value; } }
		public void SetVisible(bool b) {}
	}
}
