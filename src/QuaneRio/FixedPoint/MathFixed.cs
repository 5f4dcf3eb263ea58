using System;
using UnityEngine;

namespace Assets.QuaneRio.FixedPoint
{
    public class MathFixed
    {
        public static Fixed32 Abs(Fixed32 v)
        {
            // Negating by multiplying with -1 keeps the sign flip inside Fixed32 arithmetic; zero
            // and positive values are returned unchanged.
            if (v.Sign == -1)
                return v * new Fixed32(-1);

            return v;
        }

        public static int Round(Fixed32 v)
        {
            // The raw value has 16 fraction bits, so shifting right by 16 gives the integer part,
            // rounded toward negative infinity for negative values.
            int integer = v.RawValue >> 16;
            int rawFraction = v.RawValue & 0xFFFF;

            // Halves round away from zero on the positive side only. 2.5 gives 3, while -2.5 is
            // stored as integer -3 with fraction 0.5 and stays -3.
            if (integer >= 0) {
                if (rawFraction >= Fixed32.Half.RawValue)
                    return integer + 1; // round up                
            }
            else {
                // For negatives, a fraction strictly above one half moves up toward zero. -2.25
                // has integer -3 and fraction 0.75, so it returns -2.
                if (rawFraction > Fixed32.Half.RawValue)
                    return integer + 1; // round up
            }

            return integer;
        }

        #region min,max value
        public static Fixed32 Min(Fixed32 a, Fixed32 b)
        {
            return a < b ? a : b;
        }

        public static Fixed32 Max(Fixed32 a, Fixed32 b)
        {
            return a > b ? a : b;
        }
        #endregion

        /// <summary>
        /// 해당 코드는 Newton Sqrt 이므로 조정이 필요한 코드일 수 있다.
        /// </summary>
        /// <returns></returns>
        public static Fixed32 Sqrt(Fixed32 v)
        {
            // Babylonian method
            // http://stackoverflow.com/questions/1814445/improving-performance-of-fixed-point-sqrt-function-in-c-application

            // 1fx 10fx 60fx
            if (v.RawValue == 0)
                return Fixed32.Zero;

            // first approximation:
            Fixed32 guess = Fixed32.One;

            // A starting guess nearer the root cuts down the steps needed to converge. For v of
            // 400, starting at 10 rather than 1 gets close to 20 sooner.
            if (v > 100) {
                guess = new Fixed32(10);
            }
            if (v > 3600) {
                guess = new Fixed32(60);
            }
         
            
            // run 20 times through the approximation function
            for (int i = 0; i < 20; ++i)
            {
                // Newton step: guess = guess - (guess - v / guess) / 2. It is run a fixed 20
                // times, with no early exit on convergence.
                guess -= (guess - v / guess) * Fixed32.Half;
            }

            return guess;
        }

        #region Pow
        public static Fixed32 Pow(Fixed32 val, int count)
        {
            Fixed32 ret = Fixed32.One;
            // Repeated multiplication: a count of zero or below returns One, and count 3 gives
            // val·val·val.
            for (int i = 0; i < count; i++) {
                ret *= val;
            }
            return ret;
        }
        #endregion
    }
}
