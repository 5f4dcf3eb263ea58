/*
 * Editor-invoked component that merges the meshes of the listed renderers into this object's own
 * MeshFilter and MeshRenderer. Combine passes the renderers to the Meshes.MeshCombiner helper,
 * which returns a temporary GameObject. Its mesh and renderer settings are copied here, and the
 * mesh is saved as an asset under this object's name. The temporary object is then destroyed.
 * Reset enables each listed renderer and clears this object's mesh.
 */
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    using Vexe.Runtime.Types;

    /// <summary>
    /// Both components are required so the GetComponent calls in Combine and Reset always find them
    /// on this object.
    /// </summary>
    [RequireComponent(typeof(MeshFilter), typeof(MeshRenderer))]
    class MeshCombiner : BaseBehaviour
    {
        public MeshRenderer[] renderers;

        [Show]
        private void Combine()
        {
            var meshcombiner = new Assets.QuaneRio.Meshes.MeshCombiner();

            GameObject result = meshcombiner.Combine(renderers);

            // A null result means nothing was combined, so this object's mesh and renderer are
            // left unchanged.
            if(result == null)
                return;

            MeshRenderer r = result.GetComponent<MeshRenderer>();
            MeshFilter f = result.GetComponent<MeshFilter>();

            MeshFilter filter = GetComponent<MeshFilter>();
            MeshRenderer renderer = GetComponent<MeshRenderer>();

            renderer.sharedMaterial = r.sharedMaterial;
            renderer.shadowCastingMode = r.shadowCastingMode;
            renderer.receiveShadows = r.receiveShadows;

            filter.sharedMesh = f.sharedMesh;

            meshcombiner.SaveMeshAsset(f.sharedMesh, name);

            // Destroy is deferred and meant for play mode; in edit mode the temporary object must
            // be removed with DestroyImmediate.
            if (Application.isPlaying)
                Destroy(result);
            else
                DestroyImmediate(result);
        }

        [Show]
        private void Reset()
        {
            foreach (MeshRenderer r in renderers)
            {
                r.enabled = true;
            }

            MeshFilter filter = GetComponent<MeshFilter>();
            filter.mesh = null;
        }
    }
}
