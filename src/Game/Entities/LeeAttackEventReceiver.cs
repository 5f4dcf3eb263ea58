/*
 * Creates one trail effect from a prefab under a chosen transform and ties its trail to the attack
 * motion. Setup can run from the injection hook or from Awake, and the initialized flag makes only
 * the first of them do the work. Start then hides the effect object. OnAttackMotionBegin shows it
 * again and turns the trail on, and OnAttackMotionEnd turns only the trail off, leaving the object
 * active.
 */
using Assets.Game.Core;
using Assets.QuaneRio.Extensions;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
namespace Assets.Game.Entities
{
    class LeeAttackEventReceiver : Vexe.Runtime.Types.BaseBehaviour, ICustomAttackEventReceiver
    {
        public Transform tr;
        public GameObject prefab;
        Container container;
        bool initialized = false;
        [Inject]
        public void Construct()
        {
            Initialize();
        }
        void Initialize()
        {
            if (initialized)
            {
                return;
            }
            // Set before instantiating, so that a later call from Awake or Construct returns early
            // and no second effect copy is created.
            initialized = true;
            var go = UnityEngine.Object.Instantiate(prefab);
            go.SetParent(tr);
            go.transform.localPosition = Vector3.zero;
            container = new Container()
            {
                go = go.gameObject,
                trail = go.MustGetComponent<TrailRenderer>(),
            };
            // The trail starts off so nothing is drawn until the first OnAttackMotionBegin.
            container.trail.enabled = false;
        }
        void Awake()
        {
            Initialize();
        }
        void Start()
        {
            container.go.SetActive(false);
        }
        public void OnAttackMotionBegin()
        {
            container.go.SetActive(true);
            container.trail.enabled = true;
        }
        public void OnAttackMotionEnd()
        {
            container.trail.enabled = false;
        }
        class Container
        {
            public GameObject go;
            public TrailRenderer trail;
        }
    }
}
