/*
 * Exposes the x scale of the most recently awakened SceneScale as WorldScale. WorldScale is 1 when
 * no instance exists, and OnDestroy clears the static reference.
 */
using UnityEngine;

using Vexe.Runtime.Types;

namespace Assets.QuaneRio.Utils
{
    public class SceneScale : BaseBehaviour
    {
        static SceneScale Instance;

        public float scale = 1.0f;

        public static float WorldScale { get { return (Instance == null)? 1.0f: Instance.scale; } }

        /// <summary>
        /// Only localScale.x is read; y and z are ignored.
        /// </summary>
        private void Awake() { Instance = this; scale = transform.localScale.x; }
        private void OnDestroy() { Instance = null; }

        [Show]
        private void CopyScale() { scale = transform.localScale.x; }
    }
}
