/*
 * Sizes the arena's boundary colliders from integer settings stored in hundredths. The inner
 * sphere's radius is the inner floor radius minus the offset. The outer collider gets a generated
 * 16-sided ring wall with no caps, whose radius is the outer floor radius plus the offset and
 * whose height is 2. Awake builds the outer mesh only when the collider has none. The inner radius
 * changes only through SetInnerCollider. The two [Show] methods let both be rebuilt from the
 * inspector. The ground collider is only checked for presence.
 */
using UnityEngine;

using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;

namespace Assets.Game.Arena
{
    public class ArenaBoundary : BaseBehaviour
    {
        public SphereCollider innerCollider;
        public MeshCollider outerCollider;
        public BoxCollider groundCollider;

        /// <summary>
        /// The scaled settings are divided by 100. For example, 20 becomes 0.2.
        /// </summary>
        public int boundaryOffsetScaled = 20; // 0.2f
        public int floorInnerRadiusScaled = 315; // from boundary to battle floor position. 3.15f
        public int floorOuterRadiusScaled = 780;

        const int segmentDivider = 16;
        const float halfHeight = 1f;

		void Awake()
        {
            Debug.Assert(innerCollider != null, "inner collider not connected!");
            Debug.Assert(outerCollider != null, "outer collider not connected!");
            Debug.Assert(groundCollider != null, "ground collider not connected!");

            if(outerCollider.sharedMesh == null)
                SetOuterCollider();
        }

        public void SetInnerCollider()
        {
            // For example, 315 / 100 = 3.15, and subtracting the 0.2 offset gives an inner radius
            // of 2.95.
            float boundaryOffset = boundaryOffsetScaled / 100f;
            float floorInnerRadius = floorInnerRadiusScaled / 100f;
            floorInnerRadius -= boundaryOffset;

            SetAsInnerCollider(innerCollider, floorInnerRadius);
        }

        void SetAsInnerCollider(SphereCollider collider, float radius)
        {
            collider.radius = radius;
        }

        public void SetOuterCollider()
        {
            // For example, 780 / 100 = 7.8, and adding the 0.2 offset gives an outer radius of
            // 8.0.
            float floorOuterRadius = floorOuterRadiusScaled / 100f;
            float boundaryOffset = boundaryOffsetScaled / 100f;
            floorOuterRadius += boundaryOffset;

            SetAsOuterCollider(outerCollider, floorOuterRadius);
        }

        void SetAsOuterCollider(MeshCollider collider, float radius)
        {
            // 360 / 16 = 22.5 degrees per segment, converted to radians.
            const float SegmentAngle = (360f / segmentDivider) * Mathf.Deg2Rad;

            var colliderMesh = new Mesh();
            colliderMesh.name = string.Format("ArenaOuter_{0}_{1}", segmentDivider, radius);

            // Vertices are interleaved per segment: the even index is the bottom vertex at y = -1
            // and the odd index is the top vertex at y = +1.
            var vertices = new Vector3[segmentDivider * 2];
            for (int i = 0; i < segmentDivider; ++i)
            {
                float angle = (SegmentAngle * i);
                float angleSin = Mathf.Sin(angle);
                float angleCos = Mathf.Cos(angle);

                // The ring lies in the XZ plane around the local origin, with x from the cosine
                // and z from the sine.
                var bottom = new Vector3(angleCos * radius, 0 - halfHeight, angleSin * radius);
                var top = new Vector3(angleCos * radius, 0 + halfHeight, angleSin * radius);

                vertices[i * 2] = bottom;
                vertices[i * 2 + 1] = top;
            }

            colliderMesh.vertices = vertices;

            var triangles = new int[6 * segmentDivider];
            for (int i = 0; i < segmentDivider; ++i)
            {
                int bottom_current = 2 * i;
                int top_current = 2 * i + 1;
                // The modulo wraps the last segment back to the first pair. For example, i = 15
                // gives bottom_next 0 and top_next 1, which closes the wall.
                int bottom_next = 2 * ((i + 1) % segmentDivider);
                int top_next = 2 * ((i + 1) % segmentDivider) + 1;

                // Each segment quad uses two triangles and six indices, giving 96 indices for 16
                // segments.
                int t = i * 6;
                triangles[t + 0] = bottom_current;
                triangles[t + 1] = bottom_next;
                triangles[t + 2] = top_current;

                triangles[t + 3] = top_current;
                triangles[t + 4] = bottom_next;
                triangles[t + 5] = top_next;
            }

            colliderMesh.triangles = triangles;

            // calculate normal & and bounds
            colliderMesh.RecalculateBounds();
            colliderMesh.RecalculateNormals();

            // A new mesh is built on each call and replaces the collider's shared mesh.
            collider.sharedMesh = colliderMesh;
        }

        [Show]
        void UpdateInnerCollider()
        {
            SetInnerCollider();
        }

        [Show]
        void UpdateOuterCollider()
        {
            SetOuterCollider();
        }
    }
}
