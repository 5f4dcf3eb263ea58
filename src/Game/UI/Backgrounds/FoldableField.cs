/*
 * Wraps the field's Animator so callers can jump the "Fold" state on layer 0 to its start or end.
 * It also passes a combat-start event to the main controller when one exists.
 */
using Assets.Game.Main;
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Backgrounds
{
	class FoldableField : BaseBehaviour
	{
		private Animator _animator;
		/// <summary>
		/// The Animator is looked up on first use and then cached.
		/// </summary>
		private Animator Animator
		{
			get
			{
				if (_animator == null)
				{
					_animator = GetComponent<Animator>();
				}
				return _animator;
			}
		}

		[Show]
		public void PlayFoldFirstFrame()
		{
			// Normalized time 0 is the first frame of "Fold"; PlayFoldLastFrame uses 1 for the
			// last.
			Animator.Play("Fold", 0, 0);
		}

		[Show]
		void PlayFoldLastFrame()
		{
			Animator.Play("Fold", 0, 1);
		}

		private void OnStartCombat()
		{
			dLog ("start combat");
			var mc = MainController.Instance;
			if (mc != null)
			{
				mc.StartCombat();
			}
		}
	}

}
