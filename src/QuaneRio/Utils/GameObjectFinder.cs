/*
 * Collects parentless GameObjects from all loaded scenes; FindObjectsOfType skips inactive
 * objects, so inactive roots are left out.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Assets.QuaneRio.Utils
{
    class GameObjectFinder
    {
        public static List<GameObject> GetRootGameObjects()
        {
            var objs = new List<GameObject>();

            var transforms
                = Object.FindObjectsOfType<Transform>();
            foreach (var t in transforms)
            {
                if (t.parent == null)
                    objs.Add(t.gameObject);
            }

            return objs;
        }
    }
}
