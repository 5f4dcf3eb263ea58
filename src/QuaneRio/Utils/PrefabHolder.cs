/*
 * Component that keeps a single instance of a prefab as its child. Spawn clears the existing
 * children, instantiates the prefab, parents it here, and zeroes its local position and rotation.
 * With spawnWhenAwake set, Awake does this at runtime; Spawn and DestroyChildren are also
 * inspector buttons.
 */
using Assets.QuaneRio.Extensions;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    class PrefabHolder : BaseBehaviour
    {
        public GameObject prefab;
        public bool spawnWhenAwake;

        private void Awake()
        {
            if (spawnWhenAwake)
            {
                DestroyChildren();
                Spawn();
            }
        }

        [Show]
        private void Spawn()
        {
            DestroyChildren();

            GameObject go = SpawnCommon(prefab, transform);

            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
        }

        public static GameObject SpawnCommon(GameObject prefab, Transform tr)
        {
            GameObject go = PrefabHelper.Instantiate(prefab);
            // Because worldPositionStays is true the world pose is kept. Spawn therefore resets
            // the local pose afterwards, while PrefabListHolder's embed variant keeps the prefab's
            // own offset.
            go.transform.SetParent(tr, true);

            return go;
        }

        [Show]
        private void DestroyChildren()
        {
            transform.DestroyChildrenAnyway();
        }
    }
}
