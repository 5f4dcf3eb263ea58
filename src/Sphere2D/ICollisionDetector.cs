/*
 * Declares circle-circle and circle-box tests that write into collision data passed by reference
 * and return an integer.
 */
using UnityEngine;

namespace Sphere2D
{
    public interface ICollisionDetector
    {
        int CircleAndCircle(CollisionCircle one, CollisionCircle two, ref CollisionData data);
        int CircleAndBox(CollisionCircle circle, CollisionBox box, ref CollisionData data);
    }
}
