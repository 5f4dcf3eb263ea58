using System.Collections.Generic;
using UnityEngine;

namespace Assets.QuaneRio.Pools
{
    /// <summary>
    /// Keeps returned GameObjects inactive under a container object and hands them out again.
    /// It creates nothing itself: objects enter through ReturnToPool.
    /// </summary>
    public class GameObjectPool
    {
        private readonly GameObject container;
        private readonly Stack<GameObject> stock = new Stack<GameObject>();

        public GameObjectPool(string name)
        {
            container = new GameObject(name);
        }

        public GameObject Container
        {
            get { return container; }
        }

        public bool Available
        {
            get { return stock.Count > 0; }
        }

        /// <summary>
        /// Activates and returns the most recently returned object; it stays under the container
        /// until its user moves it. An empty pool throws InvalidOperationException.
        /// </summary>
        public GameObject Spawn()
        {
            var go = stock.Pop();
            go.SetActive(true);
            return go;
        }

        public void ReturnToPool(GameObject go)
        {
            go.SetActive(false);
            go.transform.SetParent(container.transform, false);
            stock.Push(go);
        }
    }
}
