using System;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Sides of a 2D shape as flags; the corners combine a Forward/Backward flag with a
    /// Left/Right one.
    /// </summary>
    [Flags]
    public enum RelativeDirection2D
    {
        Forward = 1,
        Backward = 2,
        Left = 4,
        Right = 8,

        ForwardLeft = Forward | Left,
        ForwardRight = Forward | Right,
        BackwardLeft = Backward | Left,
        BackwardRight = Backward | Right,
    }
}
