/*
 * Builds an array of every RelativeDirection2D value once in the static constructor, so
 * Frame.RandomPosition can pass it to the random generator.
 */
using System;

namespace Assets.QuaneRio.MathLib
{
    public class RelativeDirection2DExtension
    {
        public static readonly RelativeDirection2D[] Directions;

        static RelativeDirection2DExtension()
        {
            // Enum.GetValues returns every declared member, combined flag values included, sorted
            // by unsigned value.
            Array values = Enum.GetValues(typeof(RelativeDirection2D));

            Directions = new RelativeDirection2D[values.Length];
            for (int i = 0; i < values.Length; ++i)
            {
                Directions[i] = (RelativeDirection2D)values.GetValue(i);
            }
        }

    }

}
