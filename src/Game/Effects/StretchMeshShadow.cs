using UnityEngine;

namespace Assets.Game.Effects
{
    /// <summary>
    /// A flat shadow stretched between two transforms (e.g. the feet): it lies on the ground (y = 0)
    /// at their midpoint, turned along the line between them, thickness wide and the distance times
    /// lengthRatio long.
    /// </summary>
    [RequireComponent(typeof(MeshRenderer))]
    class StretchMeshShadow : MonoBehaviour, IShadow
    {
        [SerializeField]
        Transform tr1;
        [SerializeField]
        Transform tr2;
        [SerializeField]
        float thickness = 0.5f;
        [SerializeField]
        float lengthRatio = 1f;

        MeshRenderer meshrenderer;

        MeshRenderer Renderer
        {
            get
            {
                if (this.meshrenderer == null)
                {
                    meshrenderer = this.GetComponentInChildren<MeshRenderer>();
                }

                return meshrenderer;
            }
        }

        /// <summary>
        /// Faces along vec flattened to the ground plane; a zero vector gives no turn.
        /// </summary>
        public static Quaternion CalculateRotation(Vector3 vec)
        {
            vec.y = 0f;
            if (vec.sqrMagnitude < Mathf.Epsilon)
            {
                return Quaternion.identity;
            }

            return Quaternion.LookRotation(vec);
        }

        /// <summary>
        /// x is the thickness, z the length of vec times lengthRatio.
        /// </summary>
        public static Vector3 CalculateScale(Vector3 vec, float thickness, float lengthRatio)
        {
            vec.y = 0f;
            return new Vector3(thickness, 1f, vec.magnitude * lengthRatio);
        }

        public void Initialize(Transform tr1, Transform tr2, float thickness, float lengthRatio)
        {
            this.tr1 = tr1;
            this.tr2 = tr2;
            this.thickness = thickness;
            this.lengthRatio = lengthRatio;
        }

        void LateUpdate()
        {
            Refresh();
        }

        public void SetShadowVisible(bool visible)
        {
            if (this.Renderer != null)
            {
                this.Renderer.enabled = visible;
            }
        }

        public void Refresh()
        {
            var pos1 = tr1.position;
            var pos2 = tr2.position;
            var pos = (pos1 + pos2) * 0.5f;
            pos.y = 0f;
            var vec = pos2 - pos1;

            transform.position = pos;
            transform.rotation = CalculateRotation(vec);
            transform.localScale = CalculateScale(vec, thickness, lengthRatio);
        }
    }
}
