/*
 * Holds a point or direction on the ground plane as two 16.16 fixed-point values. Unity vectors
 * come in through Fixed32.Create, rounding each coordinate to the nearest 1/65536. All arithmetic
 * goes through Fixed32's operators, and equality compares the raw components exactly.
 */
using System;
using UnityEngine;

namespace Assets.QuaneRio.FixedPoint
{
    /// <summary>
    /// A 2D vector of Fixed32. The 2D plane is the ground (XZ) plane of the 3D world: a Vector3 is
    /// read as (x, z), and ToVector3XZ puts (x, y) back as (x, 0, y).
    /// </summary>
    [Serializable]
    public struct Vector2Fixed32
    {
        public Fixed32 x;
        public Fixed32 y;

        public static readonly Vector2Fixed32 Zero = new Vector2Fixed32(Fixed32.Zero, Fixed32.Zero);

        public Vector2Fixed32(Fixed32 x, Fixed32 y)
        {
            this.x = x;
            this.y = y;
        }

        public Vector2Fixed32(Vector2 v)
            : this(Fixed32.Create(v.x), Fixed32.Create(v.y))
        {
        }

        /// <summary>
        /// Height is dropped, so (1.5, 7, -2) becomes (1.5, -2), and ToVector3XZ gives back (1.5,
        /// 0, -2).
        /// </summary>
        public Vector2Fixed32(Vector3 v)
            : this(Fixed32.Create(v.x), Fixed32.Create(v.z))
        {
        }

        public Vector3 ToVector3XZ()
        {
            return new Vector3((float)x, 0f, (float)y);
        }

        /// <summary>
        /// Each product is a 64-bit raw product shifted right 16 bits: (0.5, 0)·(0.5, 0) is 32768 *
        /// 32768 &gt;&gt; 16 = 16384, which is 0.25.
        /// </summary>
        public Fixed32 Dot(Vector2Fixed32 o) { return x * o.x + y * o.y; }

        public static Vector2Fixed32 operator +(Vector2Fixed32 a, Vector2Fixed32 b) { return new Vector2Fixed32(a.x + b.x, a.y + b.y); }
        public static Vector2Fixed32 operator -(Vector2Fixed32 a, Vector2Fixed32 b) { return new Vector2Fixed32(a.x - b.x, a.y - b.y); }
        public static Vector2Fixed32 operator -(Vector2Fixed32 a) { return new Vector2Fixed32(-a.x, -a.y); }
        /// <summary>
        /// Scales each component by its own Fixed32 multiply, dropping the same low bits as Dot.
        /// </summary>
        public static Vector2Fixed32 operator *(Vector2Fixed32 a, Fixed32 s) { return new Vector2Fixed32(a.x * s, a.y * s); }
        public static Vector2Fixed32 operator *(Fixed32 s, Vector2Fixed32 a) { return a * s; }
        public static bool operator ==(Vector2Fixed32 a, Vector2Fixed32 b) { return a.x == b.x && a.y == b.y; }
        public static bool operator !=(Vector2Fixed32 a, Vector2Fixed32 b) { return !(a == b); }

        public override bool Equals(object obj) { return obj is Vector2Fixed32 && this == (Vector2Fixed32)obj; }
        /// <summary>
        /// Uses the raw values as hashes, so vectors that are equal under == always hash alike.
        /// </summary>
        public override int GetHashCode() { return x.GetHashCode() * 31 + y.GetHashCode(); }
        public override string ToString() { return string.Format("({0}, {1})", x, y); }
    }
}
