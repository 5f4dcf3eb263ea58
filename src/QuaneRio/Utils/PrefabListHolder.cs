/*
 * Edit-time staging for a list of prefabs. The inspector buttons instantiate each non-null prefab
 * as an inactive child. The embed variant keeps the prefab's stored placement, and the zero
 * variant puts it at this transform's origin. At runtime Awake removes all children, and with
 * destroyWhenStart on (the default) Start destroys the whole object, so staged children never
 * survive into play.
 */
using Assets.QuaneRio.Extensions;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    class PrefabListHolder : BaseBehaviour
    {
        public GameObject[] prefabs;
        public bool destroyWhenStart = true;

        private void Awake()
        {
            DestroyChildren();
        }

        private void Start()
        {
            if(destroyWhenStart)
            {
                Destroy(gameObject);
            }
        }

        [Show]
        private void SpawnAll_EmbedPosition()
        {
            DestroyChildren();

            foreach(var prefab in prefabs)
            {
                // Empty slots in the array are skipped rather than passed to Instantiate.
                if (prefab == null)
                    continue;

                GameObject go = PrefabHolder.SpawnCommon(prefab, transform);

                // Children are left inactive, so their scripts get no Update and they do not
                // render while staged.
                go.SetActive(false);
            }
        }

        [Show]
        private void SpawnAll_ZeroPosition()
        {
            DestroyChildren();

            foreach(var prefab in prefabs)
            {
                if (prefab == null)
                    continue;

                GameObject go = PrefabHolder.SpawnCommon(prefab, transform);
                go.transform.localPosition = Vector3.zero;
                go.transform.localRotation = Quaternion.identity;

                go.SetActive(false);
            }
        }

        [Show]
        private void DestroyChildren()
        {
            transform.DestroyChildrenAnyway();
        }
    }
}
