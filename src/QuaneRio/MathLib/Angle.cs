/*
 * Keeps radians in Fixed32, so angle sums and scaling use the same 16.16 fixed-point operators.
 * Trigonometry runs through double-precision Math calls and rounds back to the nearest 1/65536.
 * Angles are never wrapped, so repeated additions keep growing past 2π.
 */
using System;
using Assets.QuaneRio.FixedPoint;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// An angle in radians held as Fixed32. Positive angles turn counterclockwise.
    /// </summary>
    [Serializable]
    public struct Angle : IEquatable<Angle>
    {
        private Fixed32 rad;

        private Angle(Fixed32 rad)
        {
            this.rad = rad;
        }

        public static readonly Angle Angle0 = new Angle(Fixed32.Zero);
        /// <summary>
        /// PI/2 times 65536 is about 102943.7, so the stored raw value is 102944.
        /// </summary>
        public static readonly Angle Angle90 = new Angle(Fixed32.Create(Math.PI / 2));

        /// <summary>
        /// The angle of the vector (x, y) from the +x axis, in (-PI, PI].
        /// </summary>
        public static Angle Atan2(Fixed32 y, Fixed32 x)
        {
            // For y = 1 and x = -1 the result is 3π/4, about 2.356. When both are zero, Math.Atan2
            // returns 0.
            return new Angle(Fixed32.Create(Math.Atan2((double)y, (double)x)));
        }

        public static Fixed32 Cos(Angle a)
        {
            return Fixed32.Create(Math.Cos((double)a.rad));
        }

        public static Fixed32 Sin(Angle a)
        {
            return Fixed32.Create(Math.Sin((double)a.rad));
        }

        public static Angle operator +(Angle a, Angle b) { return new Angle(a.rad + b.rad); }
        public static Angle operator -(Angle a, Angle b) { return new Angle(a.rad - b.rad); }
        public static Angle operator *(Angle a, Fixed32 k) { return new Angle(a.rad * k); }
        /// <summary>
        /// This uses the Fixed32 long division, so a zero k throws DivideByZeroException.
        /// </summary>
        public static Angle operator /(Angle a, Fixed32 k) { return new Angle(a.rad / k); }

        public static bool operator ==(Angle a, Angle b) { return a.rad == b.rad; }
        public static bool operator !=(Angle a, Angle b) { return a.rad != b.rad; }

        public bool Equals(Angle other) { return rad == other.rad; }
        public override bool Equals(object obj) { return obj is Angle && Equals((Angle)obj); }
        public override int GetHashCode() { return rad.GetHashCode(); }
        public override string ToString() { return rad.ToString() + " rad"; }
    }
}
