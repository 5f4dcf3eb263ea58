/*
 * Wraps GameObject.Instantiate, returning an unparented copy of the prefab at the prefab's stored
 * position and rotation.
 */
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    class PrefabHelper
    {
        public static GameObject Instantiate(GameObject prefab)
        {
            GameObject go = null;

            go = UnityEngine.GameObject.Instantiate(prefab) as GameObject;

            return go;
        }
    }
}
