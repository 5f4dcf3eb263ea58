using Assets.Game.Core;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Hands out pooled entities by type and level and takes them back.
    /// </summary>
    public interface IEntityPool
    {
        bool Available(EntityType type);
        void ReturnToPool(Entity ent);
        T Spawn<T>(EntityType type, int lv) where T : Entity;
    }
}
