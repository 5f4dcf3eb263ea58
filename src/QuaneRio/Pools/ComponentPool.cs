using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.Pools
{
    /// <summary>
    /// A pool of prefab instances kept, inactive, under this object. Awake fills it with size
    /// instances; an inflatable pool makes one more whenever it runs dry. A spawned instance is
    /// detached, placed, activated and then told OnSpawned; a returned one is told OnDespawned,
    /// deactivated and put back under the pool.
    /// </summary>
    public class ComponentPool<T> : MonoBehaviour, IComponentPool<T> where T : Component
    {
        [SerializeField]
        GameObject prefab;
        [SerializeField]
        int size = 4;
        [SerializeField]
        bool inflatable = true;

        readonly Stack<T> stock = new Stack<T>();

        /// <summary>
        /// The pool is looked up by its object's name.
        /// </summary>
        public string Identifier
        {
            get { return name; }
        }

        protected virtual void Awake()
        {
            for (int i = 0; i < size; ++i)
            {
                ReturnToPool(CreateInstance());
            }
        }

        T CreateInstance()
        {
            var go = Instantiate(prefab);
            go.name = prefab.name;
            var comp = go.GetComponent<T>();
            Debug.Assert(comp != null, "pooled prefab lacks " + typeof(T).Name);
            var registrable = comp as IPoolRegistrable;
            if (registrable != null)
            {
                registrable.SetPool(this);
            }
            return comp;
        }

        public bool Available
        {
            get { return stock.Count > 0 || inflatable; }
        }

        public T Spawn()
        {
            return Spawn(Vector3.zero, Quaternion.identity);
        }

        public T Spawn(Vector3 pos)
        {
            return Spawn(pos, Quaternion.identity);
        }

        /// <summary>
        /// Returns null (after a failed assertion) when the pool is empty and not inflatable.
        /// </summary>
        public T Spawn(Vector3 pos, Quaternion rot)
        {
            T comp;
            if (stock.Count > 0)
            {
                comp = stock.Pop();
            }
            else if (inflatable)
            {
                comp = CreateInstance();
            }
            else
            {
                Debug.Assert(false, "pool is empty : " + name);
                return null;
            }

            var tr = comp.transform;
            tr.SetParent(null);
            tr.position = pos;
            tr.rotation = rot;
            comp.gameObject.SetActive(true);

            var spawnable = comp as ISpawnable;
            if (spawnable != null)
            {
                spawnable.OnSpawned();
            }
            return comp;
        }

        public T Spawn(Transform tr)
        {
            return Spawn(tr.position, tr.rotation);
        }

        public void ReturnToPool(T obj)
        {
            var spawnable = obj as ISpawnable;
            if (spawnable != null)
            {
                spawnable.OnDespawned();
            }
            obj.gameObject.SetActive(false);
            obj.transform.SetParent(transform, false);
            stock.Push(obj);
        }
    }
}
