/*
 * Copies local scale, position and rotation from the original object onto this object and onto
 * each of its direct children. Children are paired with the original's children by name. Sync is
 * run from the inspector through [Show]: it syncs the root first, builds a name-to-Transform table
 * for both hierarchies, then walks this object's table.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using System.Collections.Generic;

namespace Assets.Game.UI.Backgrounds
{
	class CoordinateSynchronizer : BaseBehaviour
	{
		public GameObject original;

		[Show]
		void Sync()
		{
			if (original == null)
			{
				Debug.Assert(false, "cannot find original");
			}
			SyncTransform(transform, original.transform);

			Dictionary<string, Transform> origChildMap = CreateTransformMappingTable(original.transform);
			Dictionary<string, Transform> myChildMap = CreateTransformMappingTable(transform);

			foreach (string childName in myChildMap.Keys)
			{
				// Every child name found here must also exist under the original, since the
				// dictionary indexer throws for a missing key.
				Transform origChild = origChildMap[childName];
				Transform myChild = myChildMap[childName];
				SyncTransform(myChild, origChild);
			}
			Debug.Log("Sync position");
		}

		private void SyncTransform(Transform dst, Transform src)
		{
			dst.localScale = src.localScale;
			dst.localPosition = src.localPosition;
			dst.localRotation = src.localRotation;
		}

		private Dictionary<string, Transform> CreateTransformMappingTable(Transform tr)
		{
			Dictionary<string, Transform> map = new Dictionary<string, Transform>();
			for (int i = 0; i < tr.childCount; ++i)
			{
				Transform child = tr.GetChild(i);
				// Children sharing a name overwrite each other, so only the last one in child
				// order is kept and synced.
				map[child.name] = child;
			}
			return map;
		}
	}
}
