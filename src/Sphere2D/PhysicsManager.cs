using System.Collections.Generic;
using Zenject;

namespace Sphere2D
{
    /// <summary>
    /// Owns the fixed-point bodies of a combat. The main loop calls ClearAccumulator once per
    /// playing step, before the world update, so no body carries forces into the next step.
    /// </summary>
    public class PhysicsManager : IInitializable
    {
        readonly List<S2Body> bodies = new List<S2Body>();

        public void Initialize()
        {
            bodies.Clear();
        }

        public void ClearAccumulator()
        {
            for (int i = 0; i < bodies.Count; i++)
            {
                bodies[i].ClearAccumulator();
            }
        }
    }
}
