using Assets.QuaneRio.FixedPoint;

namespace Sphere2D
{
    /// <summary>
    /// A circle attached to a body; its centre is the body's position plus offset.
    /// </summary>
    public class CollisionCircle
    {
        public S2Body body;
        public Vector2Fixed32 offset;
        public Fixed32 radius;

        public Vector2Fixed32 Center
        {
            get { return body == null ? offset : body.Position + offset; }
        }
    }

    /// <summary>
    /// An axis-aligned box attached to a body, given by its half extents.
    /// </summary>
    public class CollisionBox
    {
        public S2Body body;
        public Vector2Fixed32 offset;

        public Vector2Fixed32 Center
        {
            get { return body == null ? offset : body.Position + offset; }
        }
    }

    /// <summary>
    /// Where a collision detector writes the contacts it finds: contacts[0..contactCount).
    /// </summary>
    public struct CollisionData
    {
        public Contact[] contacts;
        public int contactCount;

        public CollisionData(int capacity)
        {
            contacts = new Contact[capacity];
            contactCount = 0;
        }

        public void Reset()
        {
            contactCount = 0;
        }
    }
}
