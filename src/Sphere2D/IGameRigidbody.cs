/*
 * Declares a fixed-point rigidbody with a settable position, mass and inverse mass, and a
 * read-only velocity.
 */
using Assets.QuaneRio.FixedPoint;
using Assets.QuaneRio.MathLib;
using UnityEngine;

namespace Sphere2D
{
    public interface IGameRigidbody
    {
        Vector2Fixed32 Position { get; set; }
        Fixed32 InverseMass { get; set; }
        Fixed32 Mass { get; set; }
        Vector2Fixed32 Velocity { get; }
    }
}
