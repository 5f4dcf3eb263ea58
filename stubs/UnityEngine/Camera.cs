// Stand-in for the Unity engine (UnityEngine): Camera. Nothing is rendered; main finds the scene's camera as Unity does and
// WorldToScreenPoint projects with the camera's transform and perspective settings onto a pixelWidth x pixelHeight screen.
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        [field: SerializeField] public float fieldOfView { get; set; } = 60f;
        [field: SerializeField] public int pixelWidth { get; set; } = 1920;
        [field: SerializeField] public int pixelHeight { get; set; } = 1080;
        public float aspect => (float)pixelWidth / pixelHeight;

        // The first enabled camera tagged "MainCamera", else the first enabled camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (Camera cam in FindObjectsOfType<Camera>())
                {
                    if (cam == null || !cam.enabled || !cam.gameObject.activeInHierarchy) continue;
                    if (cam.gameObject.tag == "MainCamera") return cam;
                    if (first == null) first = cam;
                }
                return first;
            }
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tanHalf = (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float depth = local.z != 0f ? local.z : 1e-6f;
            float ndcX = local.x / (depth * tanHalf * aspect), ndcY = local.y / (depth * tanHalf);
            return new Vector3((ndcX + 1f) * 0.5f * pixelWidth, (ndcY + 1f) * 0.5f * pixelHeight, local.z);
        }
    }
}
