/*
 * Coroutines that destroy a GameObject after a delay in scaled time; they do nothing unless
 * started with StartCoroutine.
 */
using UnityEngine;
using System;
using System.Collections;

namespace Assets.QuaneRio.Utils
{
    class CoroutineUtility
    {
        public static IEnumerator BeginDelayedDestory(GameObject obj, float delay)
        {
            yield return new WaitForSeconds(delay);
            UnityEngine.Object.Destroy(obj);
            yield break;
        }

        public static IEnumerator BeginDelayedDestory(Component comp, float delay)
        {
            // Destroys the component's whole GameObject, not only the component.
            return BeginDelayedDestory(comp.gameObject, delay);
        }
    }
}
