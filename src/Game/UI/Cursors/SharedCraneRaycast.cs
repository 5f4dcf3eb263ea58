/*
 * Shares one CraneRaycast among callers through a static Instance and keeps one result cache per
 * query, so several callers in a frame can reuse results. A coroutine started on enable waits
 * until Start has created the CraneRaycast, then marks every cache dirty once per frame. Each
 * public Find method asks its cache to update against the CraneRaycast and copies the cached
 * outputs. Instance is set by Zenject's Construct or by Awake, whichever runs first, and is
 * cleared on destroy.
 */
namespace Assets.Game.UI.Cursors {
    using System.Collections;
    using Assets.Game.Arena;
    using Game.UI.Cameras;
    using UnityEngine;
    using Vexe.Runtime.Extensions;
    using Zenject;

    class SharedCraneRaycast : MonoBehaviour, ICraneRaycast {
        CraneRaycast craneRaycast;
        Coroutine tickCoroutine;

        /// <summary>
        /// The Refresh of each cache runs one CraneRaycast query and stores all its outputs
        /// together with its return value, so a Find method can hand them back from the cache.
        /// </summary>
        private class FindTroopSpawnRegion_Cache : AbstractRaycastCache<CraneRaycast> {
            public bool retval;
            public Vector3 pos;
            public RaycastHit hit;
            public SpawnRegion region;

            public override void Refresh(CraneRaycast raycast)
            {
                retval = raycast.FindTroopSpawnRegion(out pos, out hit, out region);
            }
        }

        private class FindSpellSpawnRegion_Cache : AbstractRaycastCache<CraneRaycast> {
            public bool retval;
            public Vector3 pos;
            public RaycastHit hit;
            public SpawnRegion region;

            public override void Refresh(CraneRaycast raycast)
            {
                retval = raycast.FindSpellSpawnRegion(out pos, out hit, out region);
            }
        }

        private class FindRelocateRegion_Cache : AbstractRaycastCache<CraneRaycast> {
            public bool retval;
            public Vector3 pos;
            public RaycastHit hit;
            public SpawnRegion region;

            public override void Refresh(CraneRaycast raycast)
            {
                retval = raycast.FindRelocateRegion(out pos, out hit, out region);
            }
        }

        private class FindCraneFloor_Cache : AbstractRaycastCache<CraneRaycast> {
            public bool retval;
            public Vector3 pos;

            public override void Refresh(CraneRaycast raycast)
            {
                retval = raycast.FindCraneFloor(out pos);
            }
        }

        readonly FindTroopSpawnRegion_Cache cache_findTroopSpawnRegion = new FindTroopSpawnRegion_Cache();
        readonly FindSpellSpawnRegion_Cache cache_findSpellSpawnRegion = new FindSpellSpawnRegion_Cache();
        readonly FindRelocateRegion_Cache cache_findRelocateRegion = new FindRelocateRegion_Cache();
        readonly FindCraneFloor_Cache cache_findCraneFloor = new FindCraneFloor_Cache();
        /// <summary>
        /// Starts empty and is filled with the four caches on the first Tick, so Tick can mark them
        /// all in one loop.
        /// </summary>
        AbstractRaycastCache<CraneRaycast>[] caches = new AbstractRaycastCache<CraneRaycast>[] { };
        
        public static SharedCraneRaycast Instance { get; private set; }

        [Inject]
        public void Construct()
        {
            // Injection expects to be the first to set Instance; Awake below accepts either order.
            Debug.Assert(Instance == null);
            Instance = this;
        }

        void Awake()
        {
            // Returns quietly if Construct already registered this object; if a different instance
            // already exists, the assert fires and that instance is left in place.
            if (Instance == this) { return; }
            if (Instance == null) { Instance = this; return; }
            Debug.Assert(false, "already shared crane raycast single setted");
        }

        void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        void Start()
        {
            craneRaycast = new CraneRaycast();
        }

        void OnEnable()
        {
            // OnEnable runs before Start on first activation, so the coroutine starts before
            // craneRaycast exists and BeginTick has to wait for it.
            tickCoroutine = StartCoroutine(BeginTick());
        }

        void OnDisable()
        {
            // Stopping the coroutine here and starting one again in OnEnable gives a re-enabled
            // object a fresh coroutine.
            StopCoroutine(tickCoroutine);
        }

        IEnumerator BeginTick()
        {
            // Yields frame by frame until Start has created the CraneRaycast, so dirty marking
            // begins only once queries can run.
            while (!CheckTickCoroutineCondition()) { yield return null; }
            while (true) {
                Tick();
                yield return null;
            }
        }

        bool CheckTickCoroutineCondition()
        {
            if (craneRaycast == null) {
                return false;
            }
            return true;
        }

        void Tick()
        {
            if (caches.IsNullOrEmpty()) {
                caches = new AbstractRaycastCache<CraneRaycast>[] {
                    cache_findTroopSpawnRegion,
                    cache_findSpellSpawnRegion,
                    cache_findRelocateRegion,
                    cache_findCraneFloor,
                };
            }
            foreach (var c in caches) {
                c.dirty = true;
            }
        }

        public bool FindTroopSpawnRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            // Results come from the cache object, not straight from CraneRaycast: the out values
            // and the return value are whatever its last Refresh stored.
            cache_findTroopSpawnRegion.Update(craneRaycast);
            pos = cache_findTroopSpawnRegion.pos;
            hit = cache_findTroopSpawnRegion.hit;
            region = cache_findTroopSpawnRegion.region;
            return cache_findTroopSpawnRegion.retval;
        }

        public bool FindSpellSpawnRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            cache_findSpellSpawnRegion.Update(craneRaycast);
            pos = cache_findSpellSpawnRegion.pos;
            hit = cache_findSpellSpawnRegion.hit;
            region = cache_findSpellSpawnRegion.region;
            return cache_findSpellSpawnRegion.retval;
        }

        public bool FindRelocateRegion(out Vector3 pos, out RaycastHit hit, out SpawnRegion region)
        {
            cache_findRelocateRegion.Update(craneRaycast);
            pos = cache_findRelocateRegion.pos;
            hit = cache_findRelocateRegion.hit;
            region = cache_findRelocateRegion.region;
            return cache_findRelocateRegion.retval;
        }

        public bool FindCraneFloor(out Vector3 pos)
        {
            cache_findCraneFloor.Update(craneRaycast);
            pos = cache_findCraneFloor.pos;
            return cache_findCraneFloor.retval;
        }

    }
}
