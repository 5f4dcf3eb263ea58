/*
 * Draws a guide from this object to endTr, or to its own position when endTr is unset. It appears
 * as a scene-view line and as a flat arrow mesh on an optional MeshFilter. The mesh is built when
 * injection finds it missing or empty, and in edit mode it is rebuilt whenever the end point
 * moves.
 */
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Vexe.Runtime.Types;

namespace Assets.QuaneRio.UI
{
	[ExecuteInEditMode]
	class GuideLine : BaseBehaviour
	{
		public Transform endTr;
		public float arrowSize = 1;

		public Vector3 EndPosition
		{
			get {
				if (endTr == null) {
					return transform.position;
				}
				return endTr.position;
			}
		}

		void OnDrawGizmos ()
		{
			if (!gameObject.activeSelf) {
				return;
			}
			var start = transform.position;
			var end = EndPosition;
			Debug.DrawLine (start, end, Color.white, 0f, true);
		}

		Vector3 prevEndPos = Vector3.zero;

		[Inject]
		public void Construct()
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			if (meshFilter != null) {
                if (meshFilter.mesh == null || meshFilter.mesh.vertexCount == 0)
                {
				    UpdateSimpleMesh();
                }
			}
		}

		[System.Diagnostics.Conditional("UNITY_EDITOR")]
		void Update()
		{
			if (Application.isPlaying) {
				return;
			}
			if (prevEndPos != EndPosition) {
				UpdateSimpleMesh();
			}
			prevEndPos = EndPosition;
		}

		[Show]
		void UpdateSimpleMesh ()
		{
			var meshFilter = GetComponent<MeshFilter>();
			if (meshFilter == null) {
				return;
			}

			// An end point at the world origin counts as unset and clears the mesh.
			if (EndPosition == Vector3.zero) {
				meshFilter.mesh = null;
				return;
			}

			var vec = EndPosition - transform.position;
			var mesh = new Mesh();
			// The tip sits at the offset to the end point and the base spans arrowSize along up.
			// For example, arrowSize 1 with the end 3 units along x gives (3,0,0), (0,0.5,0) and
			// (0,-0.5,0).
			mesh.vertices = new Vector3[] {
				vec,
				Vector3.up * (arrowSize * 0.5f),
				-(Vector3.up * (arrowSize * 0.5f))
			};
			// Both windings are listed so the arrow shows from either side.
			mesh.triangles = new int[] { 0,1,2, 0,2,1 };
			if (Application.isPlaying) {
				meshFilter.mesh = mesh;
			} else {
				meshFilter.sharedMesh = mesh;
			}
			mesh.name = "simple-guide-line-arrow";
		}
	}
}
