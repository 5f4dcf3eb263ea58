/*
 * Shows the average frame rate on a bitmap-font label placed in front of the main camera. Update
 * counts frames and unscaled time, and writes a new reading whenever more than half a second has
 * accumulated. When triggerable is set, Fire1 toggles the renderer, and showing it moves the label
 * back in front of the camera.
 */
using UnityEngine;
using Assets.QuaneRio.UI;

namespace Assets.QuaneRio.Utils
{
    /// <summary>
    /// FPS Counter for VR performance inspecting
    /// </summary>
    [RequireComponent(typeof (BitmapFontTextLabel))]
    [RequireComponent(typeof (MeshRenderer))]
    [RequireComponent(typeof (MeshFilter))]
    public class BitmapFPSCounter : MonoBehaviour
    {
        BitmapFontTextLabel label;
        MeshRenderer meshrenderer;
        Transform tr;
        Transform camTr;

        const int targetFPS = 60;
        const float updateInterval = 0.5f;
        int framesCount;
        float framesTime;

        public float distance = 1;
        public bool triggerable = true;

        void Awake()
        {
            tr = GetComponent<Transform>();
            label = GetComponent<BitmapFontTextLabel>();
            meshrenderer = GetComponent<MeshRenderer>();
        }

        void Start()
        {
            camTr = Camera.main.transform;
            if (triggerable) UpdatePosition();
        }

        void UpdatePosition()
        {
            if (camTr == null) return;
            var p = camTr.position + camTr.forward * distance;
            tr.position = p;
            // Faces the same way as the camera, keeping the camera's up, at distance units ahead.
            var q = Quaternion.LookRotation(camTr.forward, camTr.up);
            tr.rotation = q;
        }

        void Update()
        {
            // Toggle with Fire1 input (left ctrl or mouse click)
            if (triggerable)
            {
                if (Input.GetButtonDown("Fire1"))
                {
                    meshrenderer.enabled = !meshrenderer.enabled;
                    if (meshrenderer.enabled)
                    {
                        UpdatePosition();
                    }
                }
            }

            // Measure average frames per second
            framesCount++;
            // Unscaled time keeps the reading correct when Time.timeScale is changed or zero.
            framesTime += Time.unscaledDeltaTime;
            if (framesTime > updateInterval)
            {
                // Example: 31 frames in 0.51 s gives about 60.78, shown as "60.78 FPS".
                float fps = framesCount / framesTime;

                string msg = string.Format("{0:F2} FPS", fps);
                label.Text = msg;

                framesCount = 0;
                framesTime = 0.0f;
            }
        }
    }
}
