using Assets.QuaneRio.FixedPoint;

namespace Sphere2D
{
    /// <summary>
    /// A fixed-point 2D rigid body: position, velocity, mass and the force gathered for the
    /// current step. An inverse mass of zero is an immovable body.
    /// </summary>
    public class S2Body : IGameRigidbody
    {
        Vector2Fixed32 velocity;
        Vector2Fixed32 forceAccum;
        Fixed32 inverseMass = Fixed32.One;

        public Vector2Fixed32 Position { get; set; }

        public Vector2Fixed32 Velocity { get { return velocity; } }

        public Fixed32 InverseMass
        {
            get { return inverseMass; }
            set { inverseMass = value; }
        }

        /// <summary>
        /// Mass and InverseMass are kept reciprocal; a zero inverse mass reads as mass zero.
        /// </summary>
        public Fixed32 Mass
        {
            get { return inverseMass == Fixed32.Zero ? Fixed32.Zero : Fixed32.One / inverseMass; }
            set { inverseMass = value == Fixed32.Zero ? Fixed32.Zero : Fixed32.One / value; }
        }

        public void ClearAccumulator()
        {
            forceAccum = Vector2Fixed32.Zero;
        }
    }
}
