/*
 * When useFrameLimit is set, Start turns off vsync and caps the frame rate at 60.
 */
using UnityEngine;
using System.Diagnostics;
using InControl;

namespace Assets.QuaneRio.Utils
{
    class FrameLimiter : MonoBehaviour
    {
        [SerializeField]
        bool useFrameLimit;

        // Use this for initialization
        void Start()
        {
            if (useFrameLimit)
            {
                ForEditor();
            }
        }

        /// <summary>
        /// Conditional removes calls to this method in builds without UNITY_EDITOR, so players are
        /// never capped.
        /// </summary>
        [Conditional("UNITY_EDITOR")]
        void ForEditor()
        {
            QualitySettings.vSyncCount = 0;
            Application.targetFrameRate = 60;
        }
    }
}
