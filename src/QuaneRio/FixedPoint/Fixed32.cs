using System;

using FixedPointInternal = System.Int32;

namespace Assets.QuaneRio.FixedPoint
{
    /// <summary>
    /// A signed 16.16 fixed-point number: the raw 32-bit value holds the integer part in its upper
    /// 16 bits and the fraction in its lower 16 bits (MathFixed.Round reads it that way), so
    /// One.RawValue is 65536 and Half.RawValue is 32768.
    /// </summary>
    [Serializable]
    public struct Fixed32 : IComparable, IComparable<Fixed32>, IEquatable<Fixed32>
    {
        public const int FractionBits = 16;
        public const FixedPointInternal OneRaw = 1 << FractionBits;

        [UnityEngine.SerializeField]
        private FixedPointInternal raw;

        public static readonly Fixed32 Zero = FromRaw(0);
        public static readonly Fixed32 One = FromRaw(OneRaw);
        public static readonly Fixed32 Half = FromRaw(OneRaw >> 1);

        /// <summary>
        /// The integer value, e.g. new Fixed32(10) is ten.
        /// </summary>
        public Fixed32(int value)
        {
            raw = value << FractionBits;
        }

        /// <summary>
        /// The nearest representable value, e.g. new Fixed32(0.1) is 6554/65536.
        /// </summary>
        public Fixed32(double value)
        {
            raw = (FixedPointInternal)Math.Round(value * OneRaw);
        }

        public static Fixed32 FromRaw(FixedPointInternal rawValue)
        {
            Fixed32 f;
            f.raw = rawValue;
            return f;
        }

        public static Fixed32 Create(int value) { return new Fixed32(value); }
        public static Fixed32 Create(float value) { return new Fixed32((double)value); }
        public static Fixed32 Create(double value) { return new Fixed32(value); }

        public FixedPointInternal RawValue { get { return raw; } }

        /// <summary>
        /// -1, 0 or 1.
        /// </summary>
        public int Sign { get { return Math.Sign(raw); } }

        public float ToFloat() { return (float)raw / OneRaw; }
        public double ToDouble() { return (double)raw / OneRaw; }

        /// <summary>
        /// Truncates toward zero, as a cast of a float to int does.
        /// </summary>
        public int ToInt() { return raw >= 0 ? raw >> FractionBits : -((-raw) >> FractionBits); }

        #region operators
        public static Fixed32 operator +(Fixed32 a, Fixed32 b) { return FromRaw(a.raw + b.raw); }
        public static Fixed32 operator -(Fixed32 a, Fixed32 b) { return FromRaw(a.raw - b.raw); }
        public static Fixed32 operator -(Fixed32 a) { return FromRaw(-a.raw); }
        public static Fixed32 operator *(Fixed32 a, Fixed32 b) { return FromRaw((FixedPointInternal)(((long)a.raw * b.raw) >> FractionBits)); }
        public static Fixed32 operator /(Fixed32 a, Fixed32 b) { return FromRaw((FixedPointInternal)(((long)a.raw << FractionBits) / b.raw)); }

        public static bool operator ==(Fixed32 a, Fixed32 b) { return a.raw == b.raw; }
        public static bool operator !=(Fixed32 a, Fixed32 b) { return a.raw != b.raw; }
        public static bool operator <(Fixed32 a, Fixed32 b) { return a.raw < b.raw; }
        public static bool operator >(Fixed32 a, Fixed32 b) { return a.raw > b.raw; }
        public static bool operator <=(Fixed32 a, Fixed32 b) { return a.raw <= b.raw; }
        public static bool operator >=(Fixed32 a, Fixed32 b) { return a.raw >= b.raw; }

        /// <summary>
        /// Integers convert without loss, so `v > 100`, `guess * 2` and `delay &lt;= Fixed32.Zero`
        /// (with an int delay) work as written.
        /// </summary>
        public static implicit operator Fixed32(int value) { return new Fixed32(value); }
        public static explicit operator Fixed32(float value) { return new Fixed32((double)value); }
        public static explicit operator Fixed32(double value) { return new Fixed32(value); }
        public static explicit operator float(Fixed32 value) { return value.ToFloat(); }
        public static explicit operator double(Fixed32 value) { return value.ToDouble(); }
        public static explicit operator int(Fixed32 value) { return value.ToInt(); }
        #endregion operators

        public int CompareTo(Fixed32 other) { return raw.CompareTo(other.raw); }
        public int CompareTo(object obj) { return obj is Fixed32 ? CompareTo((Fixed32)obj) : 1; }
        public bool Equals(Fixed32 other) { return raw == other.raw; }
        public override bool Equals(object obj) { return obj is Fixed32 && Equals((Fixed32)obj); }
        public override int GetHashCode() { return raw; }
        public override string ToString() { return ToDouble().ToString(System.Globalization.CultureInfo.InvariantCulture); }
    }
}
