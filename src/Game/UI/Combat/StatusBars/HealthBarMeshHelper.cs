/*
 * Builds and updates a flat health-bar mesh of 12 vertices: two identical sets of 6 vertices, each
 * forming a left quad and a right quad that meet at a movable split column. CreateMesh lays out
 * the vertices through CreateVertices with the split at 70% of the width. UpdateVertices then
 * moves the split to a given fraction. The second set's triangles are wound in the opposite order
 * from the first, so the bar shows from both sides.
 */
using UnityEngine;

namespace Assets.Game.UI.Combat.StatusBars
{
	public class HealthBarMeshHelper
	{
		public static void UpdateVertices(Vector3[] vertices, float value)
		{
			Debug.Assert(vertices.Length == 12);
			float xleft = vertices[0].x; // bottom left
			float xright = vertices[5].x; // top right
			float ytop = vertices[0].y; // bottom left
			float ybottom = vertices[5].y; // top right
			// The split is placed at the given fraction of the width, e.g. for width 2 (x from -1
			// to 1) a value of 0.25 gives -1 + 2 * 0.25 = -0.5; the value is not clamped.
			float xmiddle = xleft + ((xright - xleft) * value);

			Vector3 top = new Vector3(xmiddle, ytop, 0f);
			Vector3 bottom = new Vector3(xmiddle, ybottom, 0f);

			// Vertices 2 and 8 take the y of vertex 0, and vertices 3 and 9 take the y of vertex
			// 5, matching where CreateVertices puts them.
			vertices[2] = top;
			vertices[3] = bottom;
			vertices[8] = top;
			vertices[9] = bottom;
		}

		public static Vector3[] CreateVertices(float width, float height)
		{
			float left = -0.5f * width;
			// The split starts at 70% of the width from the left, e.g. width 10 gives left -5,
			// middle 2 and right 5.
			float middle = left + (0.7f * width);
			float right = 0.5f * width;
			float bottom = -0.5f * height;
			float top = 0.5f * height;

			var ret = new Vector3[12];

			// Two passes fill indexes 0 to 5 and 6 to 11 with the same positions.
			for(int i = 0; i < 2; i++)
			{
				int k = i * 6;
				ret[k] = new Vector3(left, bottom, 0f);
				ret[k + 1] = new Vector3(left, top, 0f);
				ret[k + 2] = new Vector3(middle, bottom, 0f);
				ret[k + 3] = new Vector3(middle, top, 0f);
				ret[k + 4] = new Vector3(right, bottom, 0f);
				ret[k + 5] = new Vector3(right, top, 0f);
			}

			return ret;
		}

		public static Mesh CreateMesh(float width, float height)
		{
			var mesh = new Mesh();
			var vertices = CreateVertices(width, height);
			mesh.vertices = vertices;

			// The split column always maps to u 0.5, so moving it stretches the left half of the
			// texture over the filled part and the right half over the rest.
			var uvs = new Vector2[]
			{
				new Vector2 (0f, 0f),
				new Vector2 (0f, 1f),
				new Vector2 (0.5f, 0f),
				new Vector2 (0.5f, 1f),
				new Vector2 (1f, 0f),
				new Vector2 (1f, 1f),

				new Vector2 (0f, 0f),
				new Vector2 (0f, 1f),
				new Vector2 (0.5f, 0f),
				new Vector2 (0.5f, 1f),
				new Vector2 (1f, 0f),
				new Vector2 (1f, 1f),
			};
			mesh.uv = uvs;

			int[] triangles = new int[]
			{
				0, 3, 2,
				0, 1, 3,
				
				2, 5, 4,
				2, 3, 5,
				
				6, 8, 9,
				6, 9, 7,
				
				8, 10, 11,
				8, 11, 9
			};
			mesh.triangles = triangles;

			// Bounds and normals are computed after the triangles are assigned, because they
			// depend on them.
			mesh.RecalculateBounds();
			mesh.RecalculateNormals();

			return mesh;
		}

		private static string CreateMeshName(float width, float height)
		{
			// Builds a name from the dimensions, e.g. width 2 and height 0.5 give
			// "HealthBarMesh_2x0.5".
			return string.Format("HealthBarMesh_{0}x{1}", width, height);
		}

		private static string CreateAssetPath(string name)
		{
			return string.Format("Assets/Editor/{0}.asset", name);
		}
	}
}
