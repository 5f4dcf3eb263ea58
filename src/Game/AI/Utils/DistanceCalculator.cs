/*
 * Two shared distance strategies between entities, both using transform local positions. The
 * center-based one measures between origins. The border-based one subtracts both collider radii,
 * so overlapping colliders are at distance 0. GetRelativeValue returns a squared-unit value used
 * only for ordering, for example by FindClosest and sorting. InRange tests against a limit
 * inclusively.
 */
using UnityEngine;

using Assets.Game.Core;
using Assets.Game.Arena;
using Assets.Game.Entities;


namespace Assets.Game.AI.Utils
{
    /// <summary>
    /// Calculate a Distance between entities
    /// </summary>
    public class DistanceCalculatorFactory
    {
        /// <summary>
        /// The calculators hold no per-call state, so one instance of each is shared by every
        /// caller.
        /// </summary>
        public static readonly IDistanceCalculator CenterBased = new CenterBasedDistanceCalculator();
        public static readonly IDistanceCalculator BorderBased = new BorderBasedDistanceCalculcator();
    }

    class CenterBasedDistanceCalculator : IDistanceCalculator
    {
        public float GetSqrDistance(Entity a, Entity b)
        {
            // localPosition is relative to each parent, so these distances are comparable only
            // when both entities have the same parent.
            var pos1 = a.transform.localPosition;
            var pos2 = b.transform.localPosition;

            float dist2 = (pos1 - pos2).sqrMagnitude;
            return dist2;
        }

        public float GetRelativeValue(Entity a, Entity b)
        {
            // squared distance avoids the sqrt
            return GetSqrDistance(a, b);
        }

        public bool InRange(Entity a, Entity b, float limit)
        {
            // Squaring the limit avoids a square root. For example, a limit of 3 gives 9, and a
            // squared distance of exactly 9 counts as in range.
            var limit2 = limit * limit;

            float dist2 = GetSqrDistance(a, b);
            if (dist2 <= limit2)
            {
                return true;
            }

            return false;
        }
    }

    class BorderBasedDistanceCalculcator : IDistanceCalculator
    {
        readonly CenterBasedDistanceCalculator centerCalc = new CenterBasedDistanceCalculator();

        public float GetDistance(Entity a, Entity b)
        {
            var pos1 = a.transform.localPosition;
            var pos2 = b.transform.localPosition;

            float dist = (pos1 - pos2).magnitude;

            float radius1 = a.PhysicsComponent.ColliderRadius;
            float radius2 = b.PhysicsComponent.ColliderRadius;

            // For example, origins 5 apart with radii 1 and 0.5 give 3.5. Origins 1.4 apart give 0
            // because the colliders overlap.
            if (dist > radius1 + radius2)
            {
                return dist - radius1 - radius2;
            }
            else // physically overlapped
            {
                return 0f;
            }
        }

        /// <summary>
        /// Only suited to ordering targets from one origin: the origin's radius term is constant,
        /// and the target's radius is subtracted as a squared value rather than giving a true edge
        /// distance.
        /// </summary>
        public float GetRelativeValue(Entity a, Entity b)
        {
            float radius1 = a.PhysicsComponent.ColliderRadius;
            float radius2 = b.PhysicsComponent.ColliderRadius;

            var pos1 = a.transform.localPosition;
            var pos2 = b.transform.localPosition;

            // For example, a squared distance of 25 with radii 1 and 0.5 gives 25 - 1 - 0.25 =
            // 23.75. The value can go negative when the entities are close.
            float dist2 = (pos1 - pos2).sqrMagnitude;

            // omit sqrt op
            return dist2 - (radius1 * radius1) - (radius2 * radius2);
        }

        public bool InRange(Entity a, Entity b, float limit)
        {
            // fast check!
            float radius1 = a.PhysicsComponent.ColliderRadius;
            float radius2 = b.PhysicsComponent.ColliderRadius;

            // If the origins are farther apart than the limit plus both radii, the edges cannot be
            // within the limit, so this rejects without a square root. For example, limit 2 with
            // radii 1 and 0.5 gives 3.5, squared 12.25, and a squared distance of 16 returns
            // false.
            float limitWithRadius = limit + radius1 + radius2;
            float dist2 = centerCalc.GetSqrDistance(a, b);
            float limitWithRadius2 = limitWithRadius * limitWithRadius;
            if (dist2 > limitWithRadius2)
            {
                return false;
            }

            // mid check!
            float dist = GetDistance(a, b);
            // Compares the exact edge distance inclusively, where overlapping counts as 0.
            if (dist <= limit)
            {
                return true;
            }

            return false;
        }
    }
}
