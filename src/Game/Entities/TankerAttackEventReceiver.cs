/*
 * Places one copy of a trail effect prefab under each transform in mainTrs and drives all copies
 * together from attack motion events. Setup runs once, from whichever of the injection hook or
 * Awake comes first. Start deactivates every copy. OnAttackMotionBegin activates each copy and
 * enables its trail, and OnAttackMotionEnd only disables the trails, leaving the objects active.
 */
using Assets.Game.Core;
using Assets.QuaneRio.Extensions;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
namespace Assets.Game.Entities
{
    class TankerAttackEventReceiver : Vexe.Runtime.Types.BaseBehaviour, ICustomAttackEventReceiver
    {
        public Transform[] mainTrs;
        public GameObject mainEffectPrefab;
        Container[] mainEffects;
        bool initialized = false;
        [Inject]
        public void Construct()
        {
            Initialize();
        }
        /// <summary>
        /// Returns containers in the same order as trs, so an empty trs gives an empty array; every
        /// trail starts disabled.
        /// </summary>
        Container[] CreateEffects(Transform[] trs, GameObject prefab)
        {
            var containers = new Container[trs.Length];
            for (int i = 0; i < trs.Length; ++i)
            {
                var tr = trs[i];
                var go = UnityEngine.Object.Instantiate(prefab);
                go.SetParent(tr);
                go.transform.localPosition = Vector3.zero;
                var container = new Container()
                {
                    go = go.gameObject,
                    trail = go.MustGetComponent<TrailRenderer>(),
                };
                containers[i] = container;
            }

            foreach(var c in containers)
            {
                c.trail.enabled = false;
            }

            return containers;
        }

        void Awake()
        {
            Initialize();
        }
        void Initialize()
        {
            if(initialized)
            {
                return;
            }
            // Set before the effects are created, so a second call from Awake or Construct cannot
            // create duplicates.
            initialized = true;

            mainEffects = CreateEffects(mainTrs, mainEffectPrefab);
        }
        void Start()
        {
            foreach (var c in mainEffects)
            {
                c.go.SetActive(false);
            }
        }
        [Show]
        public void OnAttackMotionBegin()
        {
            foreach (var c in mainEffects)
            {
                c.go.SetActive(true);
                c.trail.enabled = true;
            }
        }
        [Show]
        public void OnAttackMotionEnd()
        {
            foreach(var c in mainEffects)
            {
                c.trail.enabled = false;
            }
        }
        class Container
        {
            public GameObject go;
            public TrailRenderer trail;
        }
    }
}
