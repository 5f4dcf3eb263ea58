namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// A 2D vector over element type T, as the generic matrix code (Mat3Core) uses it.
    /// </summary>
    public interface IVector2<T>
    {
        T x { get; set; }
        T y { get; set; }
        T Dot(IVector2<T> other);
    }

    /// <summary>
    /// A 3D vector (or homogeneous 2D point) over element type T.
    /// </summary>
    public interface IVector3<T>
    {
        T x { get; set; }
        T y { get; set; }
        T z { get; set; }
        T Dot(IVector3<T> other);
    }
}
