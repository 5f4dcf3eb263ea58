/*
 * Editor-run tool that moves a set of mesh renderers onto one atlas material. For each listed
 * renderer it copies the mesh and remaps its UVs into the rectangle at the same index in uvRects.
 * The copy goes on a new sibling object with the same local transform and the atlas material, and
 * the original renderer is disabled. Rebuilding first deletes any sibling with the generated name,
 * so repeated runs replace copies instead of stacking them.
 */
using System;
using UnityEngine;

using Vexe.Runtime.Types;
using Assets.QuaneRio.Extensions;

namespace Assets.Game.UI.Combat.DeployBoards
{
    class CombatTextureAtlasBuilder : BaseBehaviour
    {
        enum Category
        {
            SpellPiece,
            CostPanel,
            ResourceLockPanel,
        }

        public MeshRenderer[] renderers;
        public Material atlas_material;

        /// <summary>
        /// Maps a 0 to 1 coordinate linearly into the min to max range on each axis; with minU 0.25
        /// and maxU 0.5, u 0.5 becomes 0.375.
        /// </summary>
        [Serializable]
        public struct UVRect
        {
            public float minU;
            public float maxU;

            public float minV;
            public float maxV;

            public float Transform_u(float val)
            {
                var range = maxU - minU;
                var ret = minU + range * val;
                return ret;
            }

            public float Transform_v(float val)
            {
                var range = maxV - minV;
                var ret = minV + range * val;
                return ret;
            }

            public Vector2 Transform(Vector2 uv)
            {
                var x = Transform_u(uv[0]);
                var y = Transform_v(uv[1]);

                return new Vector2(x, y);
            }
        }

        /// <summary>
        /// Indexed by position in renderers, so it needs at least as many entries as there are
        /// renderers.
        /// </summary>
        public UVRect[] uvRects;

        [Show]
        void Build()
        {
            //물체의 uv를 재조정해서 새로운 mesh를 만든 뒤,
            // uv만 조정된 새로은 renderer를 붙여보자!
            CreateTextureAtlasObject(renderers, atlas_material);
        }

        private void CreateTextureAtlasObject(MeshRenderer[] renderers, Material newMaterial)
        {
            for (int ix = 0; ix < renderers.Length; ++ix)
            {
                var renderer = renderers[ix];

                var origFilter = renderer.MustGetComponent<MeshFilter>();
                var parent = renderer.transform.parent;

                var creatorName = renderer.name + "-TexAtlas";

                //이미 만들어 놨을 수 도 있으니,
                {
                    var child = parent.transform.Find(creatorName);
                    if (child != null)
                    {
                        DestroyImmediate(child.gameObject);
                    }
                }

                // Joins the atlas material name with the renderer's material name minus any "
                // (Instance)" suffix.
                var meshname = "Atlas_" + atlas_material.name + renderer.sharedMaterial.name.ToString().Replace(" (Instance)", string.Empty);
                var uvMesh = CreateMesh(origFilter.sharedMesh, meshname, ix);

                var creator = new GameObject();
                creator.SetParent(parent);
                creator.name = creatorName;
                // Copying the local transform under the same parent puts the new object exactly
                // over the original.
                creator.transform.localPosition = renderer.transform.localPosition;
                creator.transform.localScale = renderer.transform.localScale;
                creator.transform.localRotation = renderer.transform.localRotation;

                var filter = creator.AddComponent<MeshFilter>();
                filter.sharedMesh = uvMesh;

                var rend = creator.AddComponent<MeshRenderer>();
                rend.material = newMaterial;
                rend.shadowCastingMode = UnityEngine.Rendering.ShadowCastingMode.Off;
                rend.receiveShadows = false;
                     
                // Only the renderer is disabled; the original object and mesh stay in place.
                renderer.enabled = false;
            }
        }

        private Mesh CreateMesh(Mesh origMesh, string meshname, int idx)
        {
            var mesh = new Mesh();
            mesh.vertices = origMesh.vertices;
            mesh.triangles = origMesh.triangles;
            mesh.normals = origMesh.normals;
            var uvs = new Vector2[origMesh.uv.Length];

            for (int ix = 0; ix < uvs.Length; ++ix)
            {
                uvs[ix] = CalculateNewUV(origMesh.uv[ix], idx);
            }
            mesh.uv = uvs;

            // Secondary UVs are carried over unchanged, since only the first UV set is remapped;
            // the copied normals are then replaced by recalculated ones.
            mesh.uv2 = origMesh.uv2;

            mesh.RecalculateNormals();
            mesh.RecalculateBounds();
            mesh.name = meshname;

            return mesh;
        }

        private Vector2 CalculateNewUV(Vector2 uv, int idx)
        {
            var rect = uvRects[idx];
            return rect.Transform(uv);
        }
    }
}
