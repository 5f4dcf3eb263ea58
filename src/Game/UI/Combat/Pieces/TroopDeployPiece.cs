/*
 * Moves a troop deploy piece each frame while combat runs. When selected, it glides toward the
 * floor point under the crane cursor if that point is in the deploy spawn region, and otherwise it
 * follows the crane. It also turns to face the enemy main tower and sets the crane guide mode to
 * match. When not selected, or when combat is not running, the base transform is restored.
 * Selection also switches crane rotation on and restores it again.
 */
using System.Collections;
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Installers;
using Assets.Game.Players;
using Assets.Game.UI.Cursors;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.Utils;
using Assets.Game.Sounds;
using UnityEngine;
using Zenject;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat.Pieces
{
	public class TroopDeployPiece : AbstractDeployPiece
	{
		private ICraneRaycast raycast;

		bool selected;
		public bool Selected
		{
			get
			{
				return selected;
			}

			// Selecting backs up the crane's Rotatable flag and then forces it on. Deselecting
			// restores the backed-up value and sets the guide to idle.
			set
			{
				selected = value;
				var dev = CraneDevice.Instance;
				if (selected) {
					dev.BackupRotatable();
					dev.Rotatable = true;
				} else {
					dev.RestoreRotatable();
				}
				if (!selected) {
					dev.Guide.SetAsIdle();
				}
			}
		}

		CommonSettings commonSettings;
		/// <summary>
		/// The guide is fetched here, so the tick coroutine's readiness check can pass only after
		/// injection has run.
		/// </summary>
		[Inject]
		public void Construct(CommonSettings settings, StandalonePlayer player)
		{
			commonSettings = settings;
			this.guide = this.transform.MustGetComponent<TroopDeployGuide>();
		}

		void Start()
		{
			this.raycast = SharedCraneRaycast.Instance;
			Debug.Assert(this.raycast != null, "cannot find crane raycast");
		}
		#region BASE
		TroopDeployGuide guide;
		Coroutine tickCoroutine;
		Vector3 enemyTowerPosition;
		Vector3 targetPos;

		void OnEnable()
		{
			tickCoroutine = StartCoroutine(BeginTick());
		}
		void OnDisable()
		{
			if (tickCoroutine != null) {
				StopCoroutine(tickCoroutine);
				tickCoroutine = null;
			}
		}

		IEnumerator BeginTick()
		{
			// spin until coroutine condition is satisfied
			while (!this.CheckCoroutineCondition()) {
				yield return null;
			}

			// The enemy tower position is read once, when the readiness wait ends, and is not
			// refreshed later.
			var tower = WorldModel.Instance.KnownCache.TowerMainBravo;
			enemyTowerPosition = tower.transform.position;
			while (true) {
				this.Tick();

				yield return null;
			}
		}

		bool CheckCoroutineCondition()
		{
			var worldModel = WorldModel.Instance;
			// check if world model is initialized
			if (worldModel == null) {
				return false;
			}

			if (this.guide == null) {
				return false;
			}

			// check if enemy tower exists
			var bravoToall = worldModel.KnownCache.TowerMainBravo;
			if (bravoToall == null) {
				return false;
			}
			return true;
		}

		// Update UI state accordingly to game state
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
			UpdateDeployPointWhenNotSelected();
		}

		void Tick_CombatRunning()
		{
			// Cleared on every running frame, so InSpawnRegion is true only on frames where the
			// selected path confirms a valid spawn point.
			InSpawnRegion = false;
			if (Selected) {
				UpdateDeployPointWhenSelected();
			} else {
				UpdateDeployPointWhenNotSelected();
			}

			if (Selected) {
				var pos = transform.position;
				var dir = enemyTowerPosition - pos;
				// Zeroing y keeps the rotation to a yaw toward the tower with no tilt.
				dir.y = 0;

				var rot = Quaternion.LookRotation(dir);
				transform.localRotation = rot;
			}
		}

		float WorldScaleFloatingHeight { get { return SceneScale.WorldScale * commonSettings.uiLayerHeight; } }

		[SerializeField]
		Vector3 pinchOffset = -Vector3.up;

		void UpdateDeployPointWhenSelected()
		{
			Vector3 cursorFloorPos;
			// Three outcomes: there is no floor under the cursor, the floor point is outside the
			// deploy region, or the point is valid. The first two follow the crane and show the
			// invalid guide.
			if (!this.raycast.FindCraneFloor(out cursorFloorPos)) {
				// 먼저 구분: 망루 위 / 맵 상
				CraneDevice.Instance.Guide.SetGuideMode(CraneGuideMode.TroopDeployInvalid);
				SetTransformAsFollowCursorModel();
				return;
			}
			// 맵 상 존재하면 스폰 가능 위치인지 체크
			var cat = SpawnRegionCategoryExtensions.GetDeployCategory();
			this.InSpawnRegion = IsSpwanRegion(cat);

			if (!InSpawnRegion) {
				// 다른 팀 진영
				CraneDevice.Instance.Guide.SetGuideMode(CraneGuideMode.TroopDeployInvalid);
				SetTransformAsFollowCursorModel();
				return;
			}

			// 스폰 가능 위치
			Vector3 fixedFloorPos = new Vector3(cursorFloorPos.x, WorldScaleFloatingHeight, cursorFloorPos.z);
			// The cursor's x and z are kept, but the height is pinned to the scaled UI layer
			// height.
			targetPos = fixedFloorPos;
			SetTransformExponentially();
			CraneDevice.Instance.Guide.SetGuideMode(CraneGuideMode.TroopDeployAvailable);
		}


		void SetTransformAsDefaultPick()
		{
			var root = transform;
			while (root.parent != null) {
				root = root.parent;
			}
			var rootPos = root.TransformPoint(this.initialPos);
			var pos = rootPos;
			pos.y = WorldScaleFloatingHeight;

			transform.position = pos;
		}

		void UpdateDeployPointWhenNotSelected()
		{
			this.RestoreTransform();
		}

		void SetTransformAsFollowCursorModel()
		{
			var crane = CraneDevice.Instance;
			targetPos = crane.transform.position + this.pinchOffset;
			SetTransformExponentially();
		}

		void SetTransformExponentially()
		{
			var dt = TimeExtensions.NotZeroDeltaTime;
			const float eta = 0.001f; // 1초 당 1/1000 오차
			// w = eta^dt, so the remaining gap shrinks to 0.001 of its size after one second at
			// any frame rate. At dt = 1/60, w is about 0.891, so each frame covers about 10.9% of
			// the remaining distance.
			var w = Mathf.Pow(eta, dt);
			transform.position = transform.position * w + targetPos * (1 - w);
		}
		#endregion
	}
}
