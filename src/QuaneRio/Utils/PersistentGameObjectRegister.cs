/*
 * Process-wide singleton, created in the static constructor, that marks scene root objects to
 * survive scene loads and later destroys them together. RegisterPersistObject takes the roots from
 * GameObjectFinder and keeps those that pass the chosen filter. Register records each kept object
 * and calls DontDestroyOnLoad on it. DestroyRegisteredObjects destroys every recorded object and
 * empties the record.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.Utils
{
    public class PersistentGameObjectRegister
    {
        public static PersistentGameObjectRegister Instance { get; private set; }

        static PersistentGameObjectRegister()
        {
            Instance = new PersistentGameObjectRegister();
        }

        /// <summary>
        /// While this array is empty, Filter_IgnoreName accepts every object.
        /// </summary>
        private string[] ignoreNames = new string[0];

        private HashSet<string> _ignoreNameSet;
        private HashSet<string> IgnoreNameSet
        {
            get
            {
                // The set is built once, on first access. Changes to ignoreNames made after that
                // are not seen.
                if (_ignoreNameSet == null)
                {
                    _ignoreNameSet = new HashSet<string>(ignoreNames);
                }
                return _ignoreNameSet;
            }
        }

        /// <summary>
        /// A HashSet, so registering the same object twice keeps a single entry.
        /// </summary>
        private HashSet<GameObject> registeredObjects = new HashSet<GameObject>();

        public PersistentGameObjectRegister() { }

        private bool Filter_NoFilter(GameObject obj)
        {
            return true;
        }

        private bool Filter_IgnoreName(GameObject obj)
        {
            if (IgnoreNameSet.Contains(obj.name))
                return false;

            return true;
        }

        private bool Filter_SameScene(GameObject obj, string sceneName)
        {
            return obj.scene.name == sceneName;
        }

        private bool Filter(PersistentGameObjectFilterType filter, GameObject obj)
        {
            switch (filter)
            {
            case PersistentGameObjectFilterType.NoFilter:
                return Filter_NoFilter(obj);
            case PersistentGameObjectFilterType.IgnoreName:
                return Filter_IgnoreName(obj);
            }

            // Filter values without a case here fail the assert and return false, so no object is
            // registered for them.
            Debug.Assert(false, "filter not implemented!");

            return false;
        }

        public void RegisterPersistObject(PersistentGameObjectFilterType filter)
        {
            var list = GameObjectFinder.GetRootGameObjects();

            foreach (var r in list)
            {
                if (Filter(filter, r))
                {
                    Register(r);
                }
            }
        }

        public void Register(GameObject obj)
        {
            registeredObjects.Add(obj);
            GameObject.DontDestroyOnLoad(obj);
        }

        public void DestroyRegisteredObjects()
        {
            foreach (var obj in registeredObjects)
            {
                // Destroy only takes effect at the end of the frame, but the set is cleared right
                // away.
                GameObject.Destroy(obj);
            }

            registeredObjects.Clear();
        }
    }
}
