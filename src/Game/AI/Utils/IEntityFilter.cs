using Assets.Game.Core;
using Assets.Game.Entities;

namespace Assets.Game.AI.Utils
{
    /// <summary>
    /// Decides whether an owner may take an entity as its target.
    /// </summary>
    public interface IEntityFilter
    {
        bool Filter<T>(Actor owner, T target) where T : Entity;
    }
}
