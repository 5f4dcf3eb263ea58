/*
 * Combines two labels, one per team, behind the same label interface and shows only the one chosen
 * by Team. Level and HealthRatio are sent to both labels, so switching team shows up-to-date
 * values.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Game.Core;
using Zenject;

namespace Assets.Game.UI.Combat.StatusBars
{
	public class ActorInformationLabel : IActorInformationLabel
	{
		private IActorInformationLabel alpha;
		private IActorInformationLabel bravo;
		private IActorInformationLabel[] labels;
		/// <summary>
		/// Starts as the shared do-nothing label, so SetVisible before Team is first set has no
		/// effect.
		/// </summary>
		private IActorInformationLabel curr = DummyActorInformationLabel.Instance;

		public ActorInformationLabel(IActorInformationLabel alpha, IActorInformationLabel bravo)
		{
			this.alpha = alpha;
			this.bravo = bravo;
			labels = new IActorInformationLabel[] { alpha, bravo };

			foreach(var indi in labels)
			{
				indi.SetVisible(false);
			}
		}

		private Team _team;
		public Team Team
		{
			get { return _team; }
			set
			{
				_team = value;
				foreach(var indi in labels)
				{
					indi.SetVisible(false);
				}
				// A team other than Alpha or Bravo keeps the previous label as curr, and that
				// label is shown again after all were hidden.
				switch(value)
				{
					case Team.Alpha: curr = alpha; break;
					case Team.Bravo: curr = bravo; break;
				}
				curr.SetVisible(true);
			}
		}

		public int Level
		{
			set
			{
				foreach(var indi in labels)
				{
					// Negative levels are passed on as their absolute value, e.g. -3 becomes 3.
					indi.Level = Mathf.Abs(value);
				}
			}
		}
		public float HealthRatio
		{
			set
			{
				foreach(var indi in labels)
				{
					indi.HealthRatio = value;
				}
			}
		}
		public void SetVisible(bool b)
		{
			if(curr != null) curr.SetVisible(b);
		}
	}
}
