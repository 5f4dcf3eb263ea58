/*
 * Draws a thin vertical bar whose thickness scales with camera distance so it stays readable.
 * Awake builds a quad hanging from the object's origin down to -height. While enabled, a coroutine
 * rescales the object's local X each frame by its horizontal distance to the main camera.
 */
using UnityEngine;
using Assets.QuaneRio.MathLib;
using Assets.QuaneRio.Utils;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Combat
{
    public class DeployBar : BaseBehaviour
    {
        public float height = 5f;
        public float width = 0.5f;
        public float relativeWidth = 0.1f;
        public float minimumWidth = 0.02f;

        private MeshFilter meshfilter;
        private MeshRenderer meshrenderer;
        private Transform tr;
        private Transform camTr;

        private Coroutine tickCoroutine;

        /// <summary>
        /// Needs a main camera and both a MeshFilter and a MeshRenderer on this object.
        /// </summary>
        void Awake()
        {
            tr = transform;
            camTr = Camera.main.transform;

            meshfilter = GetComponent<MeshFilter>();
            meshfilter.sharedMesh = CreateMesh();
            meshrenderer = GetComponent<MeshRenderer>();
        }
        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginTick());
        }
        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }
        System.Collections.IEnumerator BeginTick()
        {
            while (CheckTickCoroutineCondition() == false)
                yield return null;

            while (true)
            {
                Tick();
                yield return null;
            }
        }
        private bool CheckTickCoroutineCondition()
        {
            if (tr == null)
                return false;
            if (camTr == null)
                return false;

            return true;
        }
        /// <summary>
        /// Local X scale is relativeWidth times the XZ camera distance times SceneScale.WorldScale,
        /// clamped below at minimumWidth. With 0.1, a distance of 20 and scale 1 it is 2, while a
        /// distance of 0.1 gives 0.01, raised to 0.02. The mesh's own width multiplies this scale.
        /// </summary>
        private void Tick()
        {
            var xzBase = Assets.QuaneRio.MathLib.VectorUtil.ConvertVec3ToVec2(tr.position);
            var xzCam = Assets.QuaneRio.MathLib.VectorUtil.ConvertVec3ToVec2(camTr.position);

            var scale = SceneScale.WorldScale;
            var dist = (xzCam - xzBase).magnitude;
            var width = relativeWidth * dist * scale;

            if (width < minimumWidth)
                width = minimumWidth;

            var prevScale = tr.localScale;
            tr.localScale = new Vector3(width, prevScale.y, prevScale.z);
        }

        /// <summary>
        /// Vertices span x from -width/2 to width/2 and y from -height to 0 at z 0, joined into two
        /// triangles that share the edge between vertices 1 and 2.
        /// </summary>
        private Mesh CreateMesh()
        {
            Mesh mesh = new Mesh();

            var half = width * 0.5f;
            Vector3[] vertices = new Vector3[] 
            {
                new Vector3(-half, -height, 0), // 0
                new Vector3(half, -height, 0),  // 1
                new Vector3(-half, 0f, 0),      // 2
                new Vector3(half, 0f, 0),       // 3
            };

            mesh.vertices = vertices;

            int[] triangles = new int[] { 0, 2, 1, 1, 2, 3 };
            mesh.triangles = triangles;

            mesh.RecalculateBounds();
            mesh.RecalculateNormals();

            mesh.name = "DeployBar";
            return mesh;
        }

        public void SetVisible(bool v)
        {
            meshrenderer.enabled = v;
        }

        /// <summary>
        /// Inspector button that rebuilds the shared mesh after height or width are edited.
        /// </summary>
        [Show]
        void UpdateMeshInEditor()
        {
            var filter = GetComponent<MeshFilter>();
            filter.sharedMesh = CreateMesh();
        }
    }
}
