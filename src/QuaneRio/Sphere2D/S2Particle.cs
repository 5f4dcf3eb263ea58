using Assets.QuaneRio.FixedPoint;
using UnityEngine;

namespace Assets.QuaneRio.Sphere2D
{
    /// <summary>
    /// A point mass that gathers forces in fixed point for the transform it follows. The forces
    /// are summed in ForceAccum until ClearAccumulator.
    /// </summary>
    public class S2Particle
    {
        readonly Transform transform;
        Vector2Fixed32 forceAccum;

        public S2Particle(Transform transform)
        {
            this.transform = transform;
        }

        public Transform Transform { get { return transform; } }

        /// <summary>
        /// The transform's position on the ground plane.
        /// </summary>
        public Vector2Fixed32 Position
        {
            get { return transform == null ? Vector2Fixed32.Zero : new Vector2Fixed32(transform.position); }
        }

        public Vector2Fixed32 ForceAccum { get { return forceAccum; } }

        public void AddForce(Vector2Fixed32 force)
        {
            forceAccum = forceAccum + force;
        }

        public void ClearAccumulator()
        {
            forceAccum = Vector2Fixed32.Zero;
        }
    }
}
