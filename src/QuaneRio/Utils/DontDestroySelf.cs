/*
 * Keeps its GameObject alive across scene loads from Start onward and logs when it is destroyed
 * anyway.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.QuaneRio.Utils
{
    class DontDestroySelf : BaseBehaviour
    {
        void Start()
        {
            DontDestroyOnLoad(gameObject);
        }

        void OnDestroy()
        {
            dLog("dont destory self is destroyed?");
        }
    }
}
