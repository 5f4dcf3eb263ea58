/*
 * Lightweight raycast hit built from either a physics RaycastHit or an EventSystem RaycastResult,
 * plus a layer supplied by the caller. InsertIntoList keeps a list of these sorted by ascending
 * distance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.QuaneRio.Utils
{
    public struct SimpleRaycastResult
    {
        public GameObject gameObject;
        public float distance;
        public Vector3 normal;
        public Vector3 point;
        public int layer;

        public SimpleRaycastResult(RaycastHit hit, int layer)
        {
            // A hit with no collider, such as a default RaycastHit, yields a null gameObject.
            if(hit.collider != null)
                gameObject = hit.collider.gameObject;
            else
                gameObject = null;

            distance = hit.distance;
            normal = hit.normal;
            point = hit.point;

            this.layer = layer;
        }

        public SimpleRaycastResult(RaycastResult r, int layer)
        {
            gameObject = r.gameObject;
            distance = r.distance;
            normal = r.worldNormal;
            point = r.worldPosition;

            this.layer = layer;
        }

        /// <summary>
        /// Precondition: results is already sorted by ascending distance, and the insert keeps it
        /// sorted. A distance equal to the last one is appended after it, while an equal distance
        /// in the middle goes before the existing entry.
        /// </summary>
        public static void InsertIntoList(SimpleRaycastResult r, ref List<SimpleRaycastResult> results)
        {
            // if list is empty
            if (results.Count == 0)
            {
                results.Add(r);
                return;
            }

            // if my distance is smaller than the first one
            if (r.distance < results[0].distance)
            {
                results.Insert(0, r);
                return;
            }

            // if the distance is not smaller than the last one
            if (r.distance >= results[results.Count - 1].distance)
            {
                results.Add(r);
                return;
            }

            // else, I am in the middle

            for (int i = 0; i < results.Count - 1; i++)
            {
                SimpleRaycastResult left = results[i];
                SimpleRaycastResult right = results[i + 1];

                if (left.distance <= r.distance && r.distance <= right.distance)
                {
                    results.Insert(i + 1, r);
                    return;
                }
            }
        }
    }
}
