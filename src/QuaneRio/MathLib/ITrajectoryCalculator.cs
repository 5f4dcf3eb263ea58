using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Moves a point from src towards a (possibly moving) dst; TrajectoryMover drives it.
    /// </summary>
    public interface ITrajectoryCalculator
    {
        bool IsArrive { get; }
        void Initialize(float gravity, Vector3 src, Vector3 dst, float speed);

        /// <summary>
        /// Advances by dt and returns the new position.
        /// </summary>
        Vector3 Update(Vector3 dst, float dt);

        /// <summary>
        /// The position one step of dt ahead, without advancing.
        /// </summary>
        Vector3 Predict(Vector3 dst, float dt);
    }
}
