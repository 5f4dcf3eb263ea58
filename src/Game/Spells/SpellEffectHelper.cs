/*
 * Instantiates a prefab, parents it under the given transform and centres it there. SetParent
 * keeps the world rotation and scale by default.
 */
using UnityEngine;

namespace Assets.Game.Spells
{
    internal class SpellEffectHelper
    {
        public static GameObject CreateEffect(GameObject prefab,
                                              Transform parent)
        {
            var result = Object.Instantiate(prefab);

            result.transform.SetParent(parent);
            result.transform.localPosition = Vector3.zero;

            return result;
        }
    }
}
