namespace Assets.QuaneRio.MathLib
{
    public enum Axis3D
    {
        X,
        Y,
        Z,
    }

    /// <summary>
    /// The six signed axis directions; Axis3DExtensions maps each to its unit vector.
    /// </summary>
    public enum DirectionAxis3D
    {
        Right,
        Left,
        Up,
        Down,
        Forward,
        Back,
    }
}
