/*
 * Handles the visual and sound feedback of a spell waiting piece. Awake finds the start and end
 * marker children and the cooldown effect object. Injection supplies the ready sound clip. The
 * waiting piece then moves the effect between the two markers as the cooldown fills, hides the
 * effect at full, and plays the sound when the spell is ready.
 */
using Assets.QuaneRio.Utils;
using Assets.Game.Effects;
using Assets.Game.Sounds;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.UI.Combat.Pieces
{
	public class SpellWaitingPieceEffect : BaseBehaviour
	{
		public GameObject CooldownEffect;

		Vector3 cooldown_startPos;
		Vector3 cooldown_endPos;

		AudioClip coolTimeReadySfxClip;

		[Inject]
		public void Construct(EffectPoolGroup poolgroup, UIClipAssets uiClips)
		{
			coolTimeReadySfxClip = uiClips.ingame_functionEnabled;
		}

		// Use this for initialization
		void Awake () {
			// If a marker child is missing, its position stays Vector3.zero, so the effect
			// interpolates toward or from the local origin.
			var cdStart = transform.FindDeepChild("CoolTime_0");
			if (cdStart) {
				cooldown_startPos = cdStart.localPosition;
			}
			var cdEnd = transform.FindDeepChild("CoolTime_1");
			if (cdEnd) {
				cooldown_endPos = cdEnd.localPosition;
			}

			var cd = transform.FindDeepChild("Spells_CoolTime_Effect");
			if (cd) {
				CooldownEffect = cd.gameObject;
			}
		}

		public void PlayCooltimeReadySFX()
		{
			SFXServiceLocator.GetService().PlayUI(coolTimeReadySfxClip, transform.position);
		}

		#region AUTOCONNECT

		[Show]
		void AutoConnect_Spell()
		{
			var cooltimeName = "DeployPiece_SpellCooltimeReady";
			var prepareName = "DeployPiece_SpellDeployReady";
			AutoConnect_Shared(cooltimeName, prepareName);
		}

		void AutoConnect_Shared(string cooltimeName, string prepareName)
		{
		}

		#endregion

		public void SetCooldownEffectVisible(bool b)
		{
			if (CooldownEffect == null) {
				return;
			}
			CooldownEffect.SetActive(b);
		}

		/// <summary>
		/// Vector3.Lerp clamps its factor to [0, 1], so a progress of 0.5 places the effect halfway
		/// and values above 1 stay at the end marker.
		/// </summary>
		public void UpdateCooldownEffectPosition(float normalizedValue)
		{
			if (CooldownEffect) {
				CooldownEffect.transform.localPosition =
					Vector3.Lerp(cooldown_startPos, cooldown_endPos, normalizedValue);

				// Hides the effect once progress reaches 1, in addition to the hide done by
				// OnCooltimeReady.
				if (normalizedValue >= 1f) {
					this.SetCooldownEffectVisible(false);
				}
			}
		}
	}
}
