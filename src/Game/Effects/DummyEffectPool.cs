/*
 * Meets IComponentPool<BaseEffect> without pooling anything: every Spawn instantiates a new copy
 * of the prefab, and returning an effect destroys it. For logs that the dummy is in use and
 * asserts that the prefab carries a BaseEffect.
 */
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.Pools;
using UnityEngine;

namespace Assets.Game.Effects
{
    public class DummyEffectPool : IComponentPool<BaseEffect>
    {
        readonly GameObject prefab;
        public DummyEffectPool(GameObject prefab)
        {
            this.prefab = prefab;
        }

        public static IComponentPool<BaseEffect> For(GameObject prefab)
        {
            // The assertion expects the prefab to carry a BaseEffect, since Spawn fetches it with
            // MustGetComponent.
            var expectedComponent = true;

            Debug.LogFormat("maybe pool for {0}' is not exist, use dummy pool", prefab.name);
            Debug.Assert(prefab.HasComponent<BaseEffect>() == expectedComponent, "cannot find base effect");

            var pool = new DummyEffectPool(prefab);
            return pool;
        }

        /// <summary>
        /// Always true, since each spawn creates a new object and nothing can run out.
        /// </summary>
        public bool Available { get { return true; } }

        public void ReturnToPool(BaseEffect obj)
        {
            // Destroys the whole GameObject the effect lives on.
            Object.Destroy(obj.gameObject);
        }

        public BaseEffect Spawn()
        {
            return Spawn(Vector3.zero, Quaternion.identity);
        }

        public BaseEffect Spawn(Vector3 pos)
        {
            return Spawn(pos, Quaternion.identity);
        }

        public BaseEffect Spawn(Vector3 pos, Quaternion rot)
        {
            // Each call makes a new instance; nothing is reused between spawns.
            var obj = Object.Instantiate(prefab);
            var e = obj.MustGetComponent<BaseEffect>();
            e.transform.position = pos;
            // Multiplying by the identity leaves rot unchanged.
            e.transform.rotation = Quaternion.identity * rot;

            // The copy is detached to the scene root and activated before OnSpawned runs, so the
            // effect starts in a live state.
            e.transform.SetParent(null);
            e.gameObject.SetActive(true);
            e.OnSpawned();
            return e;
        }

        public BaseEffect Spawn(Transform tr)
        {
            // Copies the transform's position and rotation once; the effect does not follow tr
            // afterwards.
            return Spawn(tr.position, tr.rotation);
        }
    }
}
