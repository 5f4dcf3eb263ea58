/*
 * Records one collision between two bodies in fixed-point values: the contact point, the normal,
 * the penetration depth, and each body's movement.
 */
using Assets.QuaneRio.Utils;
using Assets.QuaneRio.FixedPoint;
using Assets.QuaneRio.MathLib;
using UnityEngine;

namespace Sphere2D
{
    public struct Contact
    {
        public Vector2Fixed32 contactPoint;
        public Vector2Fixed32 contactNormal;
        public Fixed32 penetration;
        public S2Body body1;
        public S2Body body2;
        public Vector2Fixed32 bodyMovement1;
        public Vector2Fixed32 bodyMovement2;

    }
}
