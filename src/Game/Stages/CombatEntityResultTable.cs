/*
 * Keeps one result record per entity type and level. A record is created on first request, so
 * callers can update counts without checking that it exists.
 */
using System.Collections.Generic;
using Assets.Game.Core;

namespace Assets.Game.Stages
{
    public class CombatEntityResultTable
    {
        Dictionary<int, CombatEntityResult> table = new Dictionary<int, CombatEntityResult>();

        public IEnumerable<CombatEntityResult> Values { get { return table.Values; } }

        public CombatEntityResult Get(EntityType entType, int level)
        {
            var key = CreateKey(entType, level);

            CombatEntityResult result;
            if (table.TryGetValue(key, out result))
            {
                return result;
            }

            CombatEntityResult newResult = new CombatEntityResult
            {
                type = entType,
                level = level,
            };

            // The new record is stored before it is returned, so later calls for the same pair get
            // the same instance.
            table[key] = newResult;
            return newResult;
        }

        public static int CreateKey(EntityType type, int level)
        {
            // Type 12 at level 3 gives key 1203; keys stay distinct only while levels stay within
            // 0 to 99.
            return (int)type * 100 + level;
        }
    }
}
