/*
 * Enumerates collision shape kinds: circle and box.
 */
using UnityEngine;

namespace Sphere2D
{
    public enum ShapeType
    {
        Circle,
        Box,
    }
}
