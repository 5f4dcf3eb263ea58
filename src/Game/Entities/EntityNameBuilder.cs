using System.Text;

namespace Assets.Game.Entities
{
    /// <summary>
    /// Builds the GameObject name of a spawned entity from its team, type and unique id, for
    /// example "Alpha_TroopBase01_12", so entities can be told apart in the hierarchy and logs.
    /// One builder is reused, so it is not thread-safe.
    /// </summary>
    public class EntityNameBuilder
    {
        private readonly StringBuilder builder = new StringBuilder(64);

        public string MakeName(Entity ent)
        {
            builder.Length = 0;
            builder.Append(ent.Team.ToString());
            builder.Append('_');
            builder.Append(ent.EntityType.ToString());
            builder.Append('_');
            builder.Append(ent.UniqueID);
            return builder.ToString();
        }
    }
}
