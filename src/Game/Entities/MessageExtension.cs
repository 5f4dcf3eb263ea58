using Assets.Game.Core;

namespace Assets.Game.Entities
{
    /// <summary>
    /// What a telegram tells about its sender: team, type and category.
    /// </summary>
    public struct MessageExtension
    {
        public Team team;
        public EntityType type;
        public EntityCategory category;
    }
}
