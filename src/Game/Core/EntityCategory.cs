namespace Assets.Game.Core
{
    /// <summary>
    /// The kind of an EntityType. EntityCategoryTable gives each type the category whose name its
    /// own name contains, so these names must stay substrings of the EntityType names.
    /// </summary>
    public enum EntityCategory
    {
        None = 0,
        Troop,
        Tower,
        Spell,
        Projectile,
    }
}
