/*
 * Component that stores a serialized EntityType and gets its category from EntityCategoryTable on
 * first use. ConvertNameToEntityType derives a troop or spell type from a '_'-separated name.
 */
using System.Linq;
using System.Text.RegularExpressions;

namespace Assets.Game.Core
{
    class EntityTypeHolder : Vexe.Runtime.Types.BaseBehaviour
    {
        [UnityEngine.SerializeField]
        EntityType entityType;

        EntityCategory category;

        public EntityType Type
        {
            get { return this.entityType; }
            set { entityType = value; }
        }
        /// <summary>
        /// Looked up on the first read that finds None, then kept; a lookup that returns None is
        /// retried on the next read.
        /// </summary>
        public EntityCategory Category
        {
            get
            {
                if (category == EntityCategory.None)
                {
                    category = EntityCategoryTable.Get(entityType);
                }
                return category;
            }
        }

        [Vexe.Runtime.Types.Show]
        void ConnectEntityTypeByName()
        {
            entityType = ConvertNameToEntityType(name);
        }

        /// <summary>
        /// Example: "Card_Spell03" splits into "Card" and "Spell03", and the regex captures 03,
        /// giving 2001 + (3 - 1) = 2003, Spell03. The first part that contains Spell or Troop and
        /// ends in two digits decides. A part containing both words takes the troop base because
        /// that check runs last. A name with no such part gives None.
        /// </summary>
        public static EntityType ConvertNameToEntityType(string name)
        {
            var myPattern = "^.+(\\d{2})$";
            string[] nameArr = name.Split('_');
            foreach (var namePart in nameArr)
            {
                var containsSpell = namePart.Contains("Spell");
                var containsTroop = namePart.Contains("Troop");
                if (containsSpell || containsTroop)
                {
                    var match = Regex.Match(namePart, myPattern);
                    if (match == null || !match.Success)
                    {
                        continue;
                    }
                    var groupItem = match.Groups[1];
                    var nStrIdx = int.Parse(groupItem.Value);
                    int beginIndex = 0;
                    if (containsSpell)
                    {
                        beginIndex = 2001;
                    }
                    if (containsTroop)
                    {
                        beginIndex = 1;
                    }
                    return (EntityType)(beginIndex + (nStrIdx - 1));
                }
            }
            return EntityType.None;
        }
    }
}
