using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// A flat 2D shape centred on the origin: it builds its mesh, tests points and picks random
    /// points inside itself.
    /// </summary>
    public interface IPrimitive2D
    {
        Mesh CreateMesh();
        bool Intersect(float x, float y);
        Vector2 RandomPosition();
    }
}
