/*
 * Keeps a flat shadow mesh under a target transform. Once a target is set, the shadow moves every
 * frame to the target's x and z at height zero. It can also be shown, hidden or scaled on the
 * ground plane.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.Effects
{
	interface IShadow
	{
		void SetShadowVisible(bool visible);
		void Refresh();
	}

	[RequireComponent(typeof(MeshRenderer))]
	class AttachedMeshShadow : MonoBehaviour, IShadow
	{
		MeshRenderer meshrenderer;


		[SerializeField]
		Transform target;

		Coroutine tickCoroutine;


		/// <summary>
		/// Looked up lazily in this object and its children, then cached.
		/// </summary>
		MeshRenderer Renderer
		{
			get
			{
				if (this.meshrenderer == null)
				{
					meshrenderer = this.GetComponentInChildren<MeshRenderer>();
				}

				return meshrenderer;
			}
		}

		public void Initialize(Transform tr)
		{
			target = tr;
		}

		void Start()
		{
			UnityEngine.Debug.Assert(target != null, "cannot find shadow target");
		}

		void OnEnable()
		{
			tickCoroutine = this.StartCoroutine(BeginRefreshTick());
		}

		void OnDisable()
		{
			this.StopCoroutine(tickCoroutine);
		}

		/// <summary>
		/// Waits frame by frame until a target exists, so Refresh never runs without one.
		/// </summary>
		IEnumerator BeginRefreshTick()
		{
			// 대기
			while (!CheckTickCoroutineCondition())
			{
				yield return null;
			}

			while (true)
			{
				Refresh();
				yield return null;
			}
		}

		bool CheckTickCoroutineCondition()
		{
			if (this.target == null)
			{
				return false;
			}

			return true;
		}

		public void SetShadowVisible(bool visible)
		{
			this.Renderer.enabled = visible;
		}

		/// <summary>
		/// scaleY goes to the z axis, so the shadow stretches across the ground while its height
		/// scale stays 1.
		/// </summary>
		public void ApplyScale(float scaleX, float scaleY)
		{
			Vector3 scale = new Vector3(scaleX, 1, scaleY);
			transform.localScale = scale;
		}

		public void Refresh()
		{
			Vector3 pos = target.position;
			float y = 0;

			Vector3 refpos = new Vector3(pos.x, y, pos.z);
			transform.position = refpos;
		}
	}
}
