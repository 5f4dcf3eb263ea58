/*
 * Serves a per-clip volume, looked up by clip name, from an Inspector list of clip and volume
 * pairs, and exposes the live table through the static Instance. Either Zenject injection or Awake
 * may start initialization. Whichever runs first registers Instance and builds the cache, and the
 * flag turns later calls into no-ops. OnDestroy clears Instance so another table can register.
 */
using System.Collections.Generic;
using Vexe.Runtime.Types;
using Zenject;
using UnityEngine;

namespace Assets.Game.Sounds
{
    public class VolumeTable : BaseBehaviour, IInitializable
    {
        [SerializeField] private Tuple[] tuples;
        [SerializeField] private Dictionary<string, float> cache;

        private bool initialized;

        public static VolumeTable Instance { get; private set; }

        [Inject]
        public void Construct()
        {
            Initialize();
        }

        [Show]
        public void RebuildCache()
        {
            var dict = new Dictionary<string, float>();

            for (int i = 0; i < tuples.Length; i++)
            {
                Tuple tuple = tuples[i];

                if (tuple.clip == null) // null check
                    continue;

                string key = tuple.clip.name;

                if (dict.ContainsKey(key)) // duplication check
                {
                    Debug.LogFormat("duplicated key exist, key={0}, idx={1}", key, i);
                    continue;
                }

                dict[key] = tuple.volume;
            }

            cache = dict;
        }

        /// <summary>
        /// Names missing from the table get full volume, 1.0.
        /// </summary>
        public float GetVolume(string key)
        {
            float volume;

            if (cache.TryGetValue(key, out volume))
                return volume;

            return 1.0f;
        }

        [System.Serializable]
        public class Tuple
        {
            public AudioClip clip;

            [fClamp(0.0f, 1.0f)]
            public float volume;
        }

        private void Awake()
        {
            Initialize();
        }

        private void OnDestroy()
        {
            Debug.Assert(Instance == this);
            Instance = null;
        }

        public void Initialize()
        {
            // Initialize gets call multiple times because we use multiple interfaces
            if (initialized)
                return;

            initialized = true;

            Debug.Assert(Instance == null);
            Instance = this;
            RebuildCache();
        }
    }
}
