using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Straight-line path from src to dst at constant speed. The gravity argument is ignored.
    /// </summary>
    public class FlatTrajectoryCalculator : ITrajectoryCalculator
    {
        /// <summary> 출발한 후 흐른 누적 시간 </summary>
        private float elapsedTime;

        /// <summary> 도착하는데 걸리는 시간 </summary>
        private float floatingDuration;

        private Vector3 startPos;
        public FlatTrajectoryCalculator()
        {
        }

        public bool IsArrive
        {
            get
            {
                return elapsedTime >= floatingDuration;
            }
        }

        /// <summary>
        /// Duration is distance / speed. For example, 10 units at 5 per second takes 2 seconds. A
        /// speed of zero gives infinity, or NaN when src equals dst.
        /// </summary>
        public void Initialize(float gravity, Vector3 src, Vector3 dst, float speed)
        {
            this.startPos = src;

            float distance = (src - dst).magnitude;

            floatingDuration = distance / speed;
            
            elapsedTime = 0.0f;
        }

        public Vector3 Update(Vector3 dst, float dt)
        {
            Vector3 curr = Predict(dst, dt);

            elapsedTime += dt;

            return curr;
        }

        /// <summary>
        /// Once newTime reaches the flight time dst is returned exactly. The ratio is not clamped.
        /// </summary>
        public Vector3 Predict(Vector3 dst, float dt)
        {
            float newTime = elapsedTime + dt;
            if (newTime >= floatingDuration)
            {
                return dst;
            }

            float floatingRatio = newTime / floatingDuration;

            // update floating didtance
            Vector3 total = dst - startPos;
            Vector3 floatingDist = total * floatingRatio;

            // update floating position
            Vector3 currPos = startPos + floatingDist;

            return currPos;
        }
    }
}
