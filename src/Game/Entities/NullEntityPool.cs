/*
 * Pool that reports no entity type as available, returns null from every Spawn, and ignores
 * entities handed back to it.
 */
using UnityEngine;
namespace Assets.Game.Entities
{
    /// <summary>
    /// 풀이 아직 구성되지 않았을 경우 사용.
    /// </summary>
    public class NullEntityPool : IEntityPool
    {
        public bool Available(Core.EntityType type)
        {
            return false;
        }
        public void ReturnToPool(Entity ent)
        {
        }
        public T Spawn<T>(Core.EntityType type, int lv) where T : Entity
        {
            return null;
        }
    }
}
