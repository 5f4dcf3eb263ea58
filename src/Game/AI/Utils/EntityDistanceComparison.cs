/*
 * Compares entities by calc.GetRelativeValue from Origin. Sign 1 sorts ascending and Sign -1 sorts
 * descending. SortByCenter configures one static shared comparer and sorts the caller's list in
 * place using the border-based calculator. The shared comparer means two sorts must not run at the
 * same time.
 */
using Assets.Game.Arena;
using Assets.Game.Core;
using Assets.Game.Entities;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.AI.Utils
{
    /// <summary>
    /// Sort Behaviour using Distance Calculator
    /// </summary>
    public class EntityDistanceComparison : IComparer<Entity>
    {
        public IDistanceCalculator calc;
        public Entity Origin;
        public int Sign;

        public int Compare(Entity a, Entity b)
        {
            float v1 = calc.GetRelativeValue(Origin, a);
            float v2 = calc.GetRelativeValue(Origin, b);

            if (v1 < v2)
            {
                // Sign flips the order. For example, with Sign -1 a nearer entity returns 1 and
                // sorts after a farther one.
                return -1 * Sign;
            }
            else if (v1 == v2)
            {
                return 0;
            }
            else
            {
                return 1 * Sign;
            }
        }

        static private EntityDistanceComparison sorter = new EntityDistanceComparison();
        /// <summary>
        /// Sorting array 
        /// 
        /// NOTE: This will mutate array!
        /// </summary>
        static public void SortByCenter(Entity origin, ref List<Entity> entities, bool reverse)
        {
            int order = 1; // asc
            if (reverse)
            {
                order = - order; // desc
            }

            // All three fields are overwritten on every call, so earlier settings never carry
            // over.
            sorter.calc = DistanceCalculatorFactory.BorderBased;
            sorter.Sign = order;
            sorter.Origin = origin;

            // sorting job
            entities.Sort(sorter);
        }
    }
}
