/*
 * Base for components that build an entity's shadows from three prefabs: attached shadows that
 * follow one transform and stretched shadows that span two. AutoConnect fills any unset prefab by
 * name through AssetFinder. The create helpers instantiate a prefab, initialize its shadow
 * component and parent it under this object at local zero.
 */
using Assets.QuaneRio.Utils;
using UnityEngine;
using Vexe.Runtime.Types;

using Assets.QuaneRio.Extensions;

namespace Assets.Game.Effects
{
	class BaseEntityShadow : BaseBehaviour
	{
		public GameObject attachedMeshFootShadowPrefab;
		public GameObject attachedMeshBodyShadowPrefab;
		public GameObject stretchedMeshShadowPrefab;

		/// <summary>
		/// Only the foot and body prefabs are required; the stretched prefab is not checked.
		/// </summary>
		private void Awake()
		{
			UnityEngine.Debug.Assert(this.attachedMeshFootShadowPrefab != null, "Cannot find attachedMeshFootShadowPrefab");
			UnityEngine.Debug.Assert(this.attachedMeshBodyShadowPrefab != null, "Cannot find attachedMeshBodyShadowPrefab");
		}

		[Show()]
		public virtual void AutoConnect()
		{
			if (this.attachedMeshFootShadowPrefab == null)
			{
				var prefabname = "AttachedMeshShadow_Foot";
				this.attachedMeshFootShadowPrefab = AssetFinder.FindPrefab(prefabname);
			}

			if (this.attachedMeshBodyShadowPrefab == null)
			{
				var prefabname = "AttachedMeshShadow_Body";
				this.attachedMeshBodyShadowPrefab = AssetFinder.FindPrefab(prefabname);
			}

			if (this.stretchedMeshShadowPrefab == null)
			{
				var prefabname = "StretchedMeshShadow";
				this.stretchedMeshShadowPrefab = AssetFinder.FindPrefab(prefabname);
			}
		}

		protected StretchMeshShadow CreateStretchedMeshShadow(Transform tr1, Transform tr2, float thinkness, float lengthRatio)
		{
			var go = GameObject.Instantiate(stretchedMeshShadowPrefab);
			go.hideFlags = HideFlags.DontSave;

			StretchMeshShadow comp = go.GetComponent<StretchMeshShadow>();
			comp.Initialize(tr1, tr2, thinkness, lengthRatio);
			go.SetParent(transform);
			go.transform.localPosition = Vector3.zero;

			return comp;
		}

		protected AttachedMeshShadow CreateAttachedMeshShadow(Transform tr, float scaleX, float scaleY, GameObject prefab)
		{
			var go = GameObject.Instantiate(prefab);
			go.hideFlags = HideFlags.DontSave;

			AttachedMeshShadow shadow = go.GetComponent<AttachedMeshShadow>();
			shadow.Initialize(tr);
			go.SetParent(transform);
			go.transform.localPosition = Vector3.zero;
			// Scale is set after parenting, so it is relative to this transform. The local zero
			// position is replaced each frame by the shadow's own refresh once its target is set.
			shadow.ApplyScale(scaleX, scaleY);

			return shadow;
		}
	}
}
