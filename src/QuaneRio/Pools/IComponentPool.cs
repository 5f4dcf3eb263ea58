using UnityEngine;

namespace Assets.QuaneRio.Pools
{
    /// <summary>
    /// Hands out instances of a component and takes them back for reuse.
    /// </summary>
    public interface IComponentPool<T>
    {
        /// <summary>
        /// Whether Spawn can return an instance now.
        /// </summary>
        bool Available { get; }

        T Spawn();
        T Spawn(Vector3 pos);
        T Spawn(Vector3 pos, Quaternion rot);

        /// <summary>
        /// Spawns at the transform's position and rotation.
        /// </summary>
        T Spawn(Transform tr);

        void ReturnToPool(T obj);
    }
}
