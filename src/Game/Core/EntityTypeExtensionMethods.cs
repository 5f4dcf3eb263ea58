namespace Assets.Game.Core
{
    /// <summary>
    /// Instance-syntax forms (entry.sKey.KeyToSpell()) of the EntityTypeExtensions key lookups.
    /// </summary>
    public static class EntityTypeExtensionMethods
    {
        public static EntityType KeyToSpell(this string key)
        {
            return EntityTypeExtensions.KeyToSpell(key);
        }
    }
}
