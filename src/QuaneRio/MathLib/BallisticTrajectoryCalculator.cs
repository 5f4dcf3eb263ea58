/*
 * Moves a projectile from a start point to a target along a vertical parabola under constant
 * gravity, with straight-line horizontal motion. Initialize fixes the flight time and the launch
 * vertical speed. Update returns the position at the end of each step and advances the clock,
 * while Predict computes the same position without advancing it.
 */
using Assets.QuaneRio.Geometries;
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// 포물선 계산 함수
    /// </summary>
    public class BallisticTrajectoryCalculator : ITrajectoryCalculator
    {
        float gravity;

        float floatingDuration;
        float elapsedTime;
        float initialVelY;

        float initialPosY;
        float finalPosY;

        Vector3 startPos;

        public BallisticTrajectoryCalculator()
        {
            // nop
        }

        /// <summary>
        /// Flight time is the distance between src and dst divided by speed. The launch speed is
        /// chosen so the height lands on dst.y at that time: gravity -10, time 2 and equal heights
        /// give initialVelY = (0.5*10*4 + 0)/2 = 10.
        /// </summary>
        public void Initialize(float gravity, Vector3 src, Vector3 dst, float speed)
        {
            this.gravity = gravity;

            startPos = src;

            var distanceXZ = (src - dst).magnitude;

            floatingDuration = distanceXZ / speed;

            elapsedTime = 0;

            initialPosY = src.y;
            finalPosY = dst.y;
            var distanceY = finalPosY - initialPosY;
            initialVelY = (0.5f * -gravity * floatingDuration * floatingDuration + distanceY) / floatingDuration;
        }

        public Vector3 Update(Vector3 dst, float dt)
        {
            var result = Predict(dst, dt);

            elapsedTime += dt;
            return result;
        }

        public bool IsArrive
        {
            get
            {
                return elapsedTime >= floatingDuration;
            }
        }

        public Vector3 Predict(Vector3 dst, float dt)
        {
            var untilT = elapsedTime + dt;

            // Once the step reaches the flight time, the target passed in is returned exactly.
            if (untilT >= floatingDuration)
                return dst;

            // velocity
            var vel = initialVelY + gravity * untilT;

            // height
            // heightAt{elapsedTime + dt}
            var height = (vel * vel - initialVelY * initialVelY) / (2 * gravity);

            // position
            var newPosY = initialPosY + height;

            // The horizontal path is re-aimed at each call's dst, while the height curve stays the
            // one fixed by Initialize, so a moving target is followed horizontally only.
            var dirXZ = VectorUtil.ConvertVec3ToVec2(dst) - VectorUtil.ConvertVec3ToVec2(startPos);
            var t = untilT / floatingDuration;
            var vel2 = dirXZ * t;
            var newPosXZ = new Vector2(startPos.x, startPos.z);
            newPosXZ += vel2;

            var newPos = new Vector3(newPosXZ.x, newPosY, newPosXZ.y);

            return newPos;
        }
    }
}
