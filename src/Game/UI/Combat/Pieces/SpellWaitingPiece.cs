/*
 * Drives the waiting slot of one spell in combat. It greys the icon and moves a cooldown marker as
 * the spell's cooldown fills, and it shows the matching deploy piece only when the cooldown is
 * full. Two coroutines start on every enable and stop on disable. Each one first waits for the
 * world model, the effect component and the strategy to be ready. The tick coroutine tracks the
 * Draggable state, while the cooldown coroutine writes shader properties and fires the ready
 * effects once on each rising edge. Clicking the piece base opens an info panel that hides itself
 * after a delay.
 */
using System.Collections;
using UnityEngine;
using Zenject;
using Vexe.Runtime.Types;
using Assets.Game.Sounds;
using Assets.QuaneRio.UI.Buttons;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.QuaneRio.Utils;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.UI.Combat.Pieces
{
	public class SpellWaitingPiece : AbstractWaitingPiece
	{
		public SpellWaitingPieceEffect effect;
		SpriteRenderer icon;
		MaterialPropertyBlock icon_propBlock;
		MaterialPropertyBlock piece_propBlock;
		[SerializeField]
		MeshRenderer pieceMeshRenderer;

		HoverableButton pieceBaseButton;
		AnimatorBinder pieceBaseAnim;
		Transform infoUI;

		/// <summary>
		/// Looked up through the facade registry on each access, so the facade for this Type must
		/// already be registered.
		/// </summary>
		public SpellDeployPiece DeployPiece {
			get { return SpellPieceFacade.Find(this.Type).DeployPiece; }
		}

		void Awake()
		{
			effect = gameObject.MustGetComponent<SpellWaitingPieceEffect>();
			icon = gameObject.MustGetComponentInChildren<SpriteRenderer>(includeInactive: true);
			icon_propBlock = new MaterialPropertyBlock();
			piece_propBlock = new MaterialPropertyBlock();

			// The click and hover hooks, the animator and the info panel are wired only when a
			// piece_base child with a HoverableButton exists. Without them, infoUI and
			// pieceBaseAnim stay null.
			Transform t = transform.Find("piece_base");
			Debug.Assert(pieceMeshRenderer != null);
			if (t) {
				this.pieceBaseButton = t.GetComponent<HoverableButton>();
				if (this.pieceBaseButton) {
					this.pieceBaseAnim = new AnimatorBinder(t.GetComponent<Animator>());
					if (this.pieceBaseAnim != null) {
						this.infoUI = this.transform.Find("Canvas");
						this.infoUI.gameObject.SetActive(false);
						this.pieceBaseButton.onClick += this.OnClickedOnPieceBase;
						this.pieceBaseButton.onHoverEnter += this.PlayHoverAnim;
						this.pieceBaseButton.onHoverExit += this.StopHoverAnim;
					}
				}
			}
		}

		public void OnClickedOnPieceBase()
		{
			Debug.Log("Piece base pressed.");
			this.infoUI.gameObject.SetActive(true);
			// CancelInvoke cancels every pending Invoke on this behaviour. A repeated click
			// therefore restarts the full 10-second timer instead of adding a second one.
			this.CancelInvoke();
			this.Invoke("HideInfoUI", 10.0f);
			this.PlaySelectAnim();
		}
		public void HideInfoUI()
		{
			this.infoUI.gameObject.SetActive(false);
		}
		public void PlayHoverAnim()
		{
			this.pieceBaseAnim.SetBool("Hover", true);
		}
		public void StopHoverAnim()
		{
			this.pieceBaseAnim.SetBool("Hover", false);
		}
		public void PlaySelectAnim()
		{
			this.pieceBaseAnim.SetTrigger("Select");
		}
		public void StopSelectAnim()
		{
			this.pieceBaseAnim.SetTrigger("Deselect");
		}
		bool selected;
		public bool Selected
		{
			get
			{
				return this.selected;
			}
			set
			{
				this.selected = value;
			}
		}

		Coroutine cooldownCoroutine, tickCoroutine;

		private void Start()
		{
			SaveTransform();
            OnDeployDisabled();
		}

		/// <summary>
		/// The coroutines restart on every enable. Each new run repeats the readiness wait before
		/// doing any work.
		/// </summary>
		private void OnEnable()
		{
			tickCoroutine = StartCoroutine(this.BeginTick());
			cooldownCoroutine = StartCoroutine(this.BeginCooltimeTickLoop());
		}

		private void OnDisable()
		{
			StopCoroutine(tickCoroutine);
			StopCoroutine(cooldownCoroutine);
		}

		/// <summary>
		/// Runs every frame once the readiness check passes. After that the check is not repeated,
		/// so Tick can read WorldModel.Instance without a null test.
		/// </summary>
		IEnumerator BeginTick()
		{
			// spin until coroutine condition is satisfied
			while (!this.CheckCoroutineCondition()) {
				yield return null;
			}

			while (true) {
				this.Tick();

				yield return null;
			}
		}

		/// <summary>
		/// The coroutines start from OnEnable and can run before the world model or the strategy
		/// exist. This check holds them until all three references are non-null and the object is
		/// active in the hierarchy.
		/// </summary>
		bool CheckCoroutineCondition()
		{
			var worldModel = WorldModel.Instance;
			// check if world model is initialized
			if (worldModel == null) {
				return false;
			}

			if (effect == null) {
				return false;
			}

			if (Strategy == null) {
				return false;
			}

			if (!this.gameObject.activeInHierarchy) {
				return false;
			}

			return true;
		}

		// Update UI state accordingly to game state
		bool prevDraggable;
		void Tick()
		{
			var worldModel = WorldModel.Instance;
			// select action
			if (worldModel.CombatPhase == CombatPhase.Running) {
				Tick_CombatRunning();
			} else {
				Tick_CombatNotRunning();
			}
		}

		void Tick_CombatNotRunning()
		{
			RestoreTransform();
		}

		void Tick_CombatRunning()
		{
			var currentDraggable = Draggable;

			// Acts on edges only. prevDraggable starts false, so a piece that is already draggable
			// on the first running frame still triggers OnDeployEnabled once.
			if (prevDraggable == false && currentDraggable == true) {
				OnDeployEnabled();
			}

			// 드레그 가능 상태로부터 계산
			// if draggable == true, current cooldown over
			if (prevDraggable == true && currentDraggable == false) {
				OnDeployDisabled();
			}

			prevDraggable = currentDraggable;
		}

		Rect GetUVs(Sprite sprite)
		{
			var r = sprite.rect;
			r.x /= sprite.texture.width;
			r.width /= sprite.texture.width;
			r.y /= sprite.texture.height;
			r.height /= sprite.texture.height;
			return r;
		}

		IEnumerator BeginCooltimeTickLoop()
		{
			while (!this.CheckCoroutineCondition()) {
				yield return null;
			}

			// Only the first two UV vertices are used to find the vertical span of the icon in its
			// atlas. For example, y values of 0.5 and 0.75 give a height of 0.25 and a minimum of
			// 0.5.
			float uvHieght = Mathf.Abs(icon.sprite.uv[1].y - icon.sprite.uv[0].y);
			float uvYMin = Mathf.Min(icon.sprite.uv[1].y, icon.sprite.uv[0].y);

			while (true) {
				{
					// set icon greyscale
					float currNormalizedValue = Strategy.NormalizedCooltime;
					icon.GetPropertyBlock(icon_propBlock);
					// Maps cooldown progress into the sprite's own UV range. With the values
					// above, a progress of 0.4 writes 0.5 + 0.4 × 0.25 = 0.6 to _GreyValue.
					icon_propBlock.SetFloat("_GreyValue", uvYMin + currNormalizedValue * uvHieght);
					icon.SetPropertyBlock(icon_propBlock);
					effect.UpdateCooldownEffectPosition(currNormalizedValue);
					if (currNormalizedValue >= 1.0f) {

						// ready to spawn
						if (DeployPiece.gameObject.activeSelf == false) {
							// Whenever the cooldown is full, this forces the deploy piece active
							// on every frame, even if other code turned it off.
							DeployPiece.gameObject.SetActive(true);
						}

						// just got cooltime gain
						// ready to spawn
						if (prevCooltimeNormalizedValue < 1.0f) {
							// Fires only on the frame progress first reaches 1.
							// prevCooltimeNormalizedValue starts at 0, so a spell that is ready on
							// the very first frame still twinkles once.
							this.StartCoroutine(TwinkleAndCooltimeReady());
							this.OnCooltimeReady();
						}
					}
					// The opposite rule: while the cooldown is filling, the deploy piece is kept
					// hidden.
					if (currNormalizedValue < 1.0f && DeployPiece.gameObject.activeSelf) {
						// not ready to spawn
						DeployPiece.gameObject.SetActive(false);
					}
					prevCooltimeNormalizedValue = currNormalizedValue;
				}

				yield return null;
			}
		}

		/// <summary>
		/// Progress from the previous frame, used for the rising-edge test. OnCooltimeReset sets it
		/// back to 0.
		/// </summary>
		float prevCooltimeNormalizedValue;
		[SerializeField]
		AnimationCurve twinklingAnimCurve;
		[SerializeField]
		float twinklingTime = 0.25f; // sec
		[SerializeField]
		[Range(0, 1)]
		float twinklingPower = 0.5f;
		IEnumerator TwinkleAndCooltimeReady()
		{
			float timer = 0.0f;
			// The curve is sampled at t in [0, 1), one sample per frame. The last value written
			// stays on both materials after the loop ends.
			while (timer < twinklingTime) {
				float t = timer / twinklingTime;
				float twinkleValue = twinklingAnimCurve.Evaluate(t);

				// change icon
				icon.GetPropertyBlock(icon_propBlock);
				icon_propBlock.SetFloat("_TwinkleValue", twinkleValue);
				icon.SetPropertyBlock(icon_propBlock);

				// change piece background
				pieceMeshRenderer.GetPropertyBlock(piece_propBlock);
				piece_propBlock.SetFloat("_factor", twinkleValue);
				pieceMeshRenderer.SetPropertyBlock(piece_propBlock);
				timer += Time.deltaTime;
				yield return null;
			}
		}

		void OnCooltimeReady()
		{
			effect.SetCooldownEffectVisible(false);
			effect.PlayCooltimeReadySFX();
		}

		void OnDeployEnabled()
		{

		}

		void OnDeployDisabled()
		{

		}

		/// <summary>
		/// Clearing the previous value makes the next time progress reaches 1 count as a new rising
		/// edge, so the ready effects play again.
		/// </summary>
		public void OnCooltimeReset()
		{
			effect.SetCooldownEffectVisible(true);
			prevCooltimeNormalizedValue = 0;
		}
	}
}
