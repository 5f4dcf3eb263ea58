/*
 * Casts rays along the forward axis of a given transform to find UI, spell-piece areas and the
 * crane floor. Each cast is limited to 50 units and filtered by a layer mask. FindAnyUI merges
 * event-system UI raycast results with one physics hit on the UI layers into a single list.
 */
using Zenject;
using UnityEngine;
using Assets.Game.UI.Cursors;
using Assets.QuaneRio;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using Vexe.Runtime.Extensions;
using Assets.QuaneRio.Utils;

namespace Assets.Game.UI.Cameras
{
	public class PointingRaycast : IPointingRaycast
	{
		/// <summary>
		/// Each mask is one bit built from a layer index, computed once: layer 5 gives 1 &lt;&lt; 5
		/// = 32.
		/// </summary>
		private static readonly int HighPriorityUILayerMask = 1 << LayerMask.NameToLayer("High_Priority_UI");
		private static readonly int UILayerMask = 1 << LayerMask.NameToLayer("UI");
		private static readonly int SpellPieceAreaMask = 1 << LayerMask.NameToLayer("SpellPieceArea");
		private static readonly int CraneFloorMask = 1 << LayerMask.NameToLayer("CraneFloor");

		private Transform _tr;
		private UIRaycast uiRaycast;
		private const float MaxDistance = 50f;

		public PointingRaycast(Transform tr)
		{
			_tr = tr;
			uiRaycast = new UIRaycast();
		}

		public Transform Tr
		{
			get
			{
				return _tr;
			}
			set
			{
				_tr = value;
			}
		}

		private Ray CreateRay()
		{
			// Origin and direction are read from Tr on every call, so moving or replacing Tr
			// affects the next cast.
			return new Ray(Tr.position, Tr.forward);
		}

		public bool IsHitCraneFloor(out RaycastHit hit)
		{
			if (Physics.Raycast(CreateRay(), out hit, MaxDistance, CraneFloorMask))
			{
				return true;
			}
			return false;
		}

		#region IPointingRaycast implementation

		public bool FindAnyUI(ref List<SimpleRaycastResult> results)
		{
			Debug.Assert(!results.IsNull());
			// The caller's list must not be null; it is cleared and refilled on every call.
			results.Clear();

			uiRaycast.RefreshLookData();
			List<RaycastResult> casted = uiRaycast.Raycast();
			for (int i = 0; i < casted.Count; ++i)
			{
				RaycastResult castedResult = casted[i];
				results.Add(new SimpleRaycastResult(castedResult,
				                                             castedResult.gameObject.layer));
			}

			RaycastHit hit;
			GameObject foundUI = FindUI(out hit);
			if (foundUI != null)
			{
				var pseudoResult = new SimpleRaycastResult(hit, foundUI.layer);
				// The physics hit is placed through SimpleRaycastResult.InsertIntoList rather than
				// simply appended.
				SimpleRaycastResult.InsertIntoList(pseudoResult, ref results);
			}

			// True when either the event-system raycast or the physics cast produced at least one
			// result.
			return results.Count > 0;
		}

		public GameObject FindUI(out RaycastHit hit)
		{
			// The two UI masks are OR-ed, so a collider on either layer counts; Physics.Raycast
			// reports the nearest hit.
			if (Physics.Raycast(CreateRay(), out hit, MaxDistance, UILayerMask | HighPriorityUILayerMask))
			{
				return hit.collider.gameObject;
			}
			return null;
		}

		public int FindUINonAlloc(RaycastHit[] cache)
		{
			Ray ray = CreateRay();
			// Returns how many hits were written into the array; hits beyond its length are
			// dropped, and the order is not guaranteed.
			return Physics.RaycastNonAlloc(ray, cache, MaxDistance, UILayerMask | HighPriorityUILayerMask);
		}

		public GameObject FindSpellPieceArea(out RaycastHit hit)
		{
			if (Physics.Raycast(CreateRay(), out hit, MaxDistance, SpellPieceAreaMask))
			{
				return hit.collider.gameObject;
			}
			return null;
		}
		#endregion
	}

}
