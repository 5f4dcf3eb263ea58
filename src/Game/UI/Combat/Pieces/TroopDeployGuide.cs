/*
 * A guide component with no behaviour of its own. TroopDeployPiece fetches it from its own
 * transform.
 */
using UnityEngine;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
	class TroopDeployGuide : AbstractGuide
	{
		[Inject]
		public void Construct()
		{
		}

		// Use this for initialization
		void Start()
		{

		}
	}
}
