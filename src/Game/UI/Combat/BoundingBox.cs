/*
 * Builds a box mesh from an assigned cube mesh shifted up by half a unit and assigns it in Start.
 * Visibility is toggled by enabling or disabling the MeshRenderer, and the box starts hidden.
 */
using UnityEngine;

namespace Assets.Game.UI.Combat
{
	/// <summary>
	/// Bouding box. <br/>
	/// 바운딩 박스를 구현하는 클래스.
	/// </summary>
	class BoundingBox : MonoBehaviour
	{
		MeshRenderer meshrenderer;
		public Mesh cubeMesh;

		void Awake()
		{
			// The renderer is fetched in Awake so visibility calls work from Start onward.
			meshrenderer = GetComponent<MeshRenderer>();
		}

		void Start()
		{
			MeshFilter meshFilter = GetComponent<MeshFilter>();
			meshFilter.sharedMesh = CreateBoundingBox();	
			SetBoundingBoxVisible(false);
		}

		// use loaded mesh, and move vertices up along y axis
		Mesh CreateBoundingBox()
		{
			Mesh mesh = new Mesh();
			mesh.name = "BoundingBox";

			Vector3[] vertices = new Vector3[cubeMesh.vertices.Length];
			System.Array.Copy(cubeMesh.vertices, vertices, vertices.Length);
			// A unit cube centred on its origin spans y -0.5 to 0.5; adding 0.5 makes it span 0 to
			// 1, so the box rests on the object's pivot.
			Vector3 offset = new Vector3(0, 0.5f, 0);
			for (int i = 0; i < vertices.Length; ++i)
			{
				var reduce = vertices[i] + offset;
				vertices[i] = reduce;
			}
			mesh.vertices = vertices;
			mesh.uv = cubeMesh.uv;
			mesh.normals = cubeMesh.normals;
			mesh.triangles = cubeMesh.triangles;		

			// Bounds must be recomputed after the vertex shift; RecalculateNormals replaces the
			// normals copied above.
			mesh.RecalculateBounds();
			mesh.RecalculateNormals();
			return mesh;
		}

		public void SetBoundingBoxVisible(bool b)
		{
			meshrenderer.enabled = b;
		}

		public bool IsBoundingBoxVisible
		{
			get
			{
				return meshrenderer.enabled == true;
			}
		}
	}
}
