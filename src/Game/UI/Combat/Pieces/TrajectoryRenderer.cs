/*
 * Builds a flat, two-sided ribbon mesh that follows a parabolic arc from local (0,0,0) to (0,0,1),
 * peaking at height 1. CalculatePoints samples the arc every dt, CreateMeshes widens each sample
 * into a pair of vertices and produces front and back triangle sets, and BuildMesh merges both
 * into the MeshFilter's mesh on Start.
 */
using UnityEngine;

using Vexe.Runtime.Types;
using Assets.QuaneRio.Extensions;

// http://wiki.unity3d.com/index.php?title=VectorLine
namespace Assets.Game.UI.Combat.Pieces
{
	[RequireComponent(typeof(MeshRenderer))]
	[RequireComponent(typeof(MeshFilter))]
	public class TrajectoryRenderer : BaseBehaviour
	{
		public float width = 1.0f;
		public float dt = 0.01f;

		float GetHeight(float t)
		{
			// Equals 4t(1 − t), which is 0 at t = 0 and t = 1 and 1 at t = 0.5. For example, t =
			// 0.25 gives 0.75.
			float z = -4 * (t*t - t);
			return z;
		}

		void Start()
		{
			BuildMesh();
		}

		public static Mesh[] CreateMeshes(Vector3[] points, float width)
		{
			// Needs at least two points. The ribbon's sideways direction is up × the normalized
			// first-to-last direction, which is +X for an arc running along +Z.
			Vector3 forward = points[points.Length-1]- points[0];
			Vector3 right = forward.normalized;
			Vector3 up = Vector3.up;
			Vector3 normal = Vector3.Cross(up, right);

			// Calculate vertices for each triangle pair 
			Vector3[] vertices = new Vector3[points.Length*2];
			// Each point produces two vertices, half the width on either side. Point i owns
			// vertices 2i and 2i+1.
			for (int i = 0; i < points.Length; i++) {
				var p = points[i];

				Vector3 v1 = p + width * 0.5f * normal;
				Vector3 v2 = p + width * -0.5f * normal;

				vertices[i * 2] = v1;
				vertices[i * 2 + 1] = v2;
			}

			// Build polygon indices
			int numTriangles = (points.Length - 1) * 2;
			// Every segment between neighbouring points is a quad of two triangles, so n points
			// give (n − 1) × 2 triangles. For example, 5 points give 10 vertices, 8 triangles and
			// 24 indices.
			int[] front_indices = new int[numTriangles * 3];
			for (int i = 0; i < points.Length - 1; ++i) {
				int vertex_index = i * 2;
				int next = (i + 1) * 2;

				int v1 = vertex_index;
				int v2 = vertex_index + 1;
				int v3 = next;
				int v4 = next + 1;

				front_indices[i * 6 + 0] = v1;
				front_indices[i * 6 + 1] = v4;
				front_indices[i * 6 + 2] = v3;
				front_indices[i * 6 + 3] = v2;
				front_indices[i * 6 + 4] = v4;
				front_indices[i * 6 + 5] = v1;				
			}
			int[] back_indices = new int[numTriangles * 3];
			for (int i = 0; i < points.Length - 1; ++i) {
				int vertex_index = i * 2;
				int next = (i + 1) * 2;

				int v1 = vertex_index;
				int v2 = vertex_index + 1;
				int v3 = next;
				int v4 = next + 1;

				// Same quads with the opposite winding, so the back faces the other way and the
				// ribbon is visible from both sides.
				back_indices[i * 6 + 0] = v1;
				back_indices[i * 6 + 1] = v3;
				back_indices[i * 6 + 2] = v4;
				back_indices[i * 6 + 3] = v2;
				back_indices[i * 6 + 4] = v1;
				back_indices[i * 6 + 5] = v4;				
			}

			var mesh0 = new Mesh();
			mesh0.vertices = vertices;
			mesh0.triangles = front_indices;

			mesh0.RecalculateBounds();
			mesh0.RecalculateNormals();

			var mesh1 = new Mesh();
			mesh1.vertices = vertices;
			mesh1.triangles = back_indices;

			mesh1.RecalculateBounds();
			mesh1.RecalculateNormals();

			return new Mesh[2]{ mesh0, mesh1 };
		}

		Vector3[] CalculatePoints()
		{
			Debug.Assert(dt > 0, "시간이 양수가 아니면 궤도 계산 불가능!");

			// For example, dt = 0.25 gives count 4. Samples are taken at t = 0, 0.25, 0.5 and
			// 0.75, and one more slot is added for the endpoint.
			int count = (int)(1.0f / dt);
			var points = new Vector3[count + 1];

			for (int i = 0; i < count; ++i) {
				float t = i * dt;
				float h = GetHeight(t);
				var point = new Vector3(0, h, t);
				points[i] = point;
			}
			// The endpoint is set exactly, so the arc ends at (0,0,1) even when 1/dt is not a
			// whole number.
			points[count] = new Vector3(0,0,1);

			return points;
		}

		[Show]
		void BuildMesh()
		{
			var points = CalculatePoints();
			
			var meshes = CreateMeshes(points, width);
			Matrix4x4 transform = Matrix4x4.identity;
			CombineInstance[] combine = new CombineInstance[2]{
				new CombineInstance() { mesh = meshes[0], transform = transform },
				new CombineInstance() { mesh = meshes[1], transform = transform }
			};

			var mf = this.transform.MustGetComponent<MeshFilter>();
			// In play mode, MeshFilter.mesh returns an instance owned by this renderer. In the
			// editor, the shared mesh is used and created if it is missing. CombineMeshes replaces
			// the target mesh's contents.
			if( Application.isPlaying ) {
				mf.mesh.CombineMeshes( combine );
			} else {
				Mesh mesh = mf.sharedMesh;
				if( mesh == null ) {
					mesh = new Mesh();
					mf.sharedMesh = mesh;
				}
				mf.sharedMesh.CombineMeshes( combine );
			}
		}

	}
}
