using UnityEngine;

namespace Assets.Game.Arena
{
    /// <summary>
    /// One area (or point) of a team's arena side, tagged with its category. The area is the unit
    /// square of the object's local XZ plane, so its transform's position, rotation and scale
    /// give its place and size on the ground; its collider is what the crane raycast hits.
    /// </summary>
    public class SpawnRegion : MonoBehaviour
    {
        public SpawnRegionCategory category;

        private static readonly Vector3[] LocalCorners =
        {
            new Vector3(-0.5f, 0f, -0.5f),
            new Vector3(-0.5f, 0f, 0.5f),
            new Vector3(0.5f, 0f, 0.5f),
            new Vector3(0.5f, 0f, -0.5f),
        };

        public SpawnRegionCategory Category
        {
            get { return category; }
        }

        /// <summary>
        /// The area's corners on the ground plane (world x, z), in order around the polygon.
        /// </summary>
        public Vector2[] Vertices
        {
            get
            {
                var vertices = new Vector2[LocalCorners.Length];
                for (int i = 0; i < LocalCorners.Length; i++)
                {
                    Vector3 p = transform.TransformPoint(LocalCorners[i]);
                    vertices[i] = new Vector2(p.x, p.z);
                }
                return vertices;
            }
        }
    }
}
