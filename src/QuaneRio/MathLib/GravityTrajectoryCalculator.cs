/*
 * Moves a point straight along y from src to dst under constant acceleration, starting at rest.
 * Initialize works out the flight time from the height and gravity. Predict gives the position at
 * elapsed time plus dt without changing state. Update calls Predict and then advances the clock.
 */
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    class GravityTrajectoryCalculator : ITrajectoryCalculator
    {
        private float gravity;

        private Vector3 startPos;
        private Vector3 endPos;

        /// <summary> 출발한 후 흐른 누적 시간 </summary>
        private float elapsedTime;

        /// <summary> 도착하는데 걸리는 시간 </summary>
        private float floatingDuration;

        public GravityTrajectoryCalculator()
        {
        }

        public bool IsArrive
        {
            get { return elapsedTime >= floatingDuration; }
        }

        public void Initialize(float gravity, Vector3 src, Vector3 dst, float speed)
        {
            // Only y changes during flight, so the start and end must share x and z.
            Debug.Assert(src.x == dst.x && src.z == dst.z);

            startPos = src;
            endPos = dst;
            this.gravity = gravity;
            elapsedTime = 0;

            // 중력설정
            float height = dst.y - src.y;
            // Solving h = g·t²/2 gives t = √(2h/g); a height of 4.9 with gravity 9.8 takes 1
            // second. Height and gravity need the same sign for a real result.
            floatingDuration = Mathf.Sqrt( (2.0f * height) / gravity);
        }

        public Vector3 Predict( Vector3 dst, float dt )
        {
            float newTime = elapsedTime + dt;
            if (newTime >= floatingDuration)
            {
                return dst;
            }

            // The motion starts at rest; at t = 0.5 with gravity 9.8 the point has risen 1.225.
            float floatingHeight = (0.5f * gravity * newTime * newTime);

            // update floating position
            float height = startPos.y + floatingHeight;
            Vector3 currPos = new Vector3( dst.x, height, dst.z );
            return currPos;
        }

        public Vector3 Update(Vector3 dst, float dt)
        {
            // Predicting before adding dt means the returned position is for the end of this step.
            Vector3 curr = Predict(dst, dt);

            elapsedTime += dt;
            return curr;
        }
 }
}
