using UnityEngine;

namespace Assets.QuaneRio.Meshes
{
    /// <summary>
    /// Merges several mesh renderers into one static mesh on a new object named
    /// "StaticMeshInstance", placed at the world origin with the meshes in world space. The result
    /// takes the first renderer's material and shadow settings, and the source renderers are
    /// disabled.
    /// </summary>
    public class MeshCombiner
    {
        public const string ResultName = "StaticMeshInstance";

        /// <summary>
        /// Returns null when there is nothing to combine.
        /// </summary>
        public GameObject Combine(MeshRenderer[] renderers)
        {
            if (renderers == null || renderers.Length == 0)
            {
                return null;
            }

            var combines = new CombineInstance[renderers.Length];
            for (int i = 0; i < renderers.Length; ++i)
            {
                var r = renderers[i];
                var tr = r.transform;
                combines[i] = new CombineInstance
                {
                    mesh = r.GetComponent<MeshFilter>().sharedMesh,
                    transform = Matrix4x4.TRS(tr.position, tr.rotation, tr.lossyScale),
                };
            }

            var mesh = new Mesh();
            mesh.name = ResultName;
            mesh.CombineMeshes(combines);
            mesh.RecalculateBounds();

            var result = new GameObject(ResultName);
            var filter = result.AddComponent<MeshFilter>();
            filter.sharedMesh = mesh;
            var renderer = result.AddComponent<MeshRenderer>();
            var first = renderers[0];
            renderer.sharedMaterial = first.sharedMaterial;
            renderer.shadowCastingMode = first.shadowCastingMode;
            renderer.receiveShadows = first.receiveShadows;

            foreach (var r in renderers)
            {
                r.enabled = false;
            }

            return result;
        }

        /// <summary>
        /// Writes the mesh as an asset named after <paramref name="name"/>; only in the editor.
        /// </summary>
        public void SaveMeshAsset(Mesh mesh, string name)
        {
#if UNITY_EDITOR
            UnityEditor.AssetDatabase.CreateAsset(mesh, "Assets/Meshes/" + name + ".asset");
            UnityEditor.AssetDatabase.SaveAssets();
#endif
        }
    }
}
