/*
 * Draws a string as a flat mesh with one textured quad per character, taking glyphs from a
 * 16-column, 8-row atlas indexed by character code. BitmapFont turns a character into its atlas
 * cell and UV rectangle, and builds vertices, UVs and triangles for the whole string centred on
 * the origin. BitmapFontTextLabel holds the text and marks it dirty on change. A coroutine started
 * in OnEnable rebuilds the mesh at most once per frame and assigns it to the MeshFilter found in
 * Awake.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.UI
{
	public class BitmapFont {
		public struct Coord
		{
			public int x, y;
			public Coord(int x, int y)
			{
				this.x = x;
				this.y = y;
			}
		}
		public struct Rectangle
		{
			/// <summary>
			/// UV coordinates, so top is the larger value, because V grows upward.
			/// </summary>
			public float left, right, top, bottom;
			public Vector2 LeftTop { get { return new Vector2(left, top); } }
			public Vector2 LeftBottom { get { return new Vector2(left, bottom); } }
			public Vector2 RightTop { get { return new Vector2(right, top); } }
			public Vector2 RightBottom { get { return new Vector2(right, bottom); } }
		}

		int row;
		int col;
		public BitmapFont(int row, int col)
		{
			Debug.Assert(row==8 && col==16, "16x8만 일단 지원. 필요하면 그때 더 손보기");
			this.row = row;
			this.col = col;
		}

        /// <summary>
        /// Row-major from the top-left of the atlas: 'A' (65) with 16 columns gives x = 1, y = 4.
        /// Codes 0 to 127 fall within the 8 rows.
        /// </summary>
        public Coord GetCoord(char ch)
        {
            int y = ch / col;
            int x = ch % col;

            return new Coord(x, y);
        }

		public Rectangle this[char ch] {
			get {
				var coord = GetCoord(ch);
				
				// For 'A': colSize 0.0625 and rowSize 0.125 give left 0.0625, right 0.125, top 1 -
				// 0.5 = 0.5 and bottom 0.375. Rows are flipped so row 0 sits at the top of the
				// texture.
				float rowSize = 1.0f / row;
				float colSize = 1.0f / col;
				
				Rectangle rect;
				rect.left     = coord.x      * colSize;
				rect.right    = (coord.x + 1)* colSize;
				rect.top      = 1.0f - coord.y * rowSize;
				rect.bottom   = 1.0f - (coord.y + 1) * rowSize;
				
				return rect;
			}
		}

        public Mesh CreateMesh(string text, float fontWidth, float fontHeight)
        {
            Mesh mesh = new Mesh();
            mesh.name = string.Format("BitmapFont_{0}", text);

            float halfWidth = fontWidth * 0.5f;
            float halfHeight = fontHeight * 0.5f;

            // Starts half the total width left of the origin, so the text is centred. For "Hi"
            // with width 0.14, startX is -0.14 and the glyph centres are -0.07 and 0.07. An empty
            // string yields a mesh with no vertices.
            float startX = (-text.Length * 0.5f) * fontWidth;
            Vector3[] vertices = new Vector3[4 * text.Length];
            for (int i = 0; i < text.Length; ++i)
            {
                float left = startX + fontWidth * i + (fontWidth * 0.5f);

                // Per glyph the vertex order is left-bottom, right-bottom, left-top, right-top,
                // and the UVs below follow the same order.
                vertices[i * 4] = new Vector3(left - halfWidth, -halfHeight, 0.0f);
                vertices[i * 4 + 1] = new Vector3(left + halfWidth, -halfHeight, 0.0f);
                vertices[i * 4 + 2] = new Vector3(left - halfWidth, halfHeight, 0.0f);
                vertices[i * 4 + 3] = new Vector3(left + halfWidth, halfHeight, 0.0f);
            }
            mesh.vertices = vertices;

            Vector2[] texcoords = new Vector2[4 * text.Length];
            for (int i = 0; i < text.Length; ++i)
            {
                var rect = this[text[i]];
                texcoords[i * 4] = rect.LeftBottom;
                texcoords[i * 4 + 1] = rect.RightBottom;
                texcoords[i * 4 + 2] = rect.LeftTop;
                texcoords[i * 4 + 3] = rect.RightTop;
            }
            mesh.uv = texcoords;

            int[] triangles = new int[6 * text.Length];
            for (int i = 0; i < text.Length; ++i)
            {
                int vertIndex = i * 4;
                // The triangles (0,3,1) and (0,2,3) both wind clockwise when viewed from negative
                // z, which Unity treats as the front face.
                triangles[i * 6] = vertIndex + 0;
                triangles[i * 6 + 1] = vertIndex + 3;
                triangles[i * 6 + 2] = vertIndex + 1;
                triangles[i * 6 + 3] = vertIndex + 0;
				triangles[i * 6 + 4] = vertIndex + 2;
                triangles[i * 6 + 5] = vertIndex + 3;
            }
            mesh.triangles = triangles;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            return mesh;
        }
	}

    public class BitmapFontTextLabel : MonoBehaviour
    {
        [SerializeField]
        private string text = "Hello";

        [SerializeField]
        private float fontWidth = 0.14f;

        [SerializeField]
        private float fontHeight = 0.28f;

        /// <summary>
        /// Starts true so the first coroutine pass builds the initial mesh.
        /// </summary>
        private bool dirty = true;
        private MeshFilter meshfilter;
        private Mesh createdMesh;
        private BitmapFont font;

        private BitmapFont Font
        {
            get 
            {
                if (font == null)
                {
                    font = new BitmapFont(8, 16);
                }
                return font;
            }
        }

        public string Text 
        {
            get { return text; } 
            set
            {
                // Set even when the value is unchanged. Several sets within one frame still cause
                // a single rebuild.
                dirty = true;
                text = value;
            }
        }

        void Awake()
        {
            ConnectComponents();
        }

        /// <summary>
        /// Public so a caller can connect the MeshFilter before Awake, since UpdateMesh needs it.
        /// </summary>
        public void ConnectComponents()
        {
            if (meshfilter == null)
            {
                meshfilter = GetComponent<MeshFilter>();
            }
        }

        void OnEnable()
        {
            // Started on every enable and stopped on disable. A text change made while disabled
            // stays dirty and is applied once the label is enabled again.
            StartCoroutine(BeginUpdate());
        }

        void OnDisable()
        {
            StopAllCoroutines();
        }

        IEnumerator BeginUpdate()
        {
            while (true)
            {
                if (dirty)
                {
                    UpdateMesh();
                }
                yield return null;
            }
        }

        public void UpdateMesh()
        {
            // Cleared before building, so a Text change made while the mesh is being built marks
            // it dirty again for the next frame.
            dirty = false;
            Mesh mesh = CreateMesh(text, fontWidth, fontHeight);
            // A new Mesh is created on every update and the previous one created here is destroyed.
            if (createdMesh != null)
            {
                // Only the mesh this component created is destroyed. A mesh assigned to the
                // MeshFilter by other code is left alone.
                Destroy(createdMesh);
            }
            createdMesh = mesh;
            meshfilter.sharedMesh = mesh;

        }

        private Mesh CreateMesh(string text, float fontWidth, float fontHeight)
        {
            return Font.CreateMesh(text, fontWidth, fontHeight);
        }
    }
}
