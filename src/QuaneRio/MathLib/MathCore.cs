/*
 * Holds two helpers. Vector3Smoother is a moving average over a fixed ring of recent samples.
 * TrajectoryMover drives a Transform's localPosition through an ITrajectoryCalculator.
 * TrajectoryMover needs Initialize, which sets both the transform and the calculator, before
 * Update or Predict are called. It stores the last target, which Predict reuses.
 */
using Assets.QuaneRio.FixedPoint;
using UnityEngine;

namespace Assets.QuaneRio.MathLib
{
    /// <summary>
    /// Returns the mean of the last sampleSize values. Slots not yet filled hold zero, so with size
    /// 4 a first sample of (4,0,0) averages to (1,0,0).
    /// </summary>
    public class Vector3Smoother
    {
        private Vector3[] history;
        private int nextUpdateSlot;
        private readonly float invHistoryCount;

        private Vector3 savedSum = Vector3.zero;

        public Vector3Smoother(int sampleSize)
        {
            history = new Vector3[sampleSize];

            for (int n = 0; n < sampleSize; n++)
            {
                history[n] = Vector3.zero;
            }
            invHistoryCount = 1.0f / history.Length;
        }
        public Vector3 Update(Vector3 mostRecentValue)
        {
            // A running sum keeps each update constant-time: the value about to be overwritten is
            // taken out and the new one added.
            savedSum -= history[nextUpdateSlot];
            savedSum += mostRecentValue;

            history[nextUpdateSlot] = mostRecentValue;

            ++nextUpdateSlot;
            // The slot index wraps, so the oldest sample is always the next one overwritten.
            nextUpdateSlot %= history.Length;

            return savedSum * invHistoryCount;
        }

        public void Clear()
        {
            for (int n = 0; n < history.Length; n++)
            {
                history[n] = Vector3.zero;
            }

            // The sum has to be reset together with the slots, or later averages would keep the
            // old total.
            nextUpdateSlot = 0;
            savedSum = Vector3.zero;
        }
    }

    /// <summary>
    /// Wraps an ITrajectoryCalculator and writes each step's position into a Transform.
    /// </summary>
    public class TrajectoryMover
    {
        private ITrajectoryCalculator calc;
        private Transform tr;

        private Vector3 lastTargetPos;
        private Vector3 cachedCurrPosition = Vector3.zero;
        public TrajectoryMover(ITrajectoryCalculator calc)
        {
            this.calc = calc;

        }

        public void SetTransform(Transform tr)
        {
            // localPosition을 사용하므로, 부모는 반드시 없어야 한다
            // 즉, 오직 root인 경우만 localPosition=level position 이다
            bool hasParent = (tr.parent != null);
            // The assert accepts a transform with no parent or one whose parent sits at the world
            // origin.
            Vector3 parentLocalPos = hasParent ? tr.parent.position : Vector3.zero;
            bool isRoot = !hasParent || (hasParent && (parentLocalPos == Vector3.zero));
            Debug.Assert(isRoot, "transform.position대신 transform.localPositon쓰려면 부모가 없어야한다");


            this.tr = tr;
        }

        public Vector3 CurrentPosition
        {
            get 
            { 
                return cachedCurrPosition;
            }
        }

        public void Initialize(float gravity, Vector3 src, Vector3 dst, float speed, Transform tr)
        {
            // Initialize replaces any transform set by SetTransform. It also stores dst so Predict
            // has a target before the first Update.
            this.tr = tr;
            calc.Initialize(gravity, src, dst, speed);
            lastTargetPos = dst;
        }

        /// <summary>
        /// 움직이고 바뀐 위치값을 반환 
        /// </summary>
        /// <param name="targetPos">도착시킬 점 좌표</param>
        /// <param name="dt">업데이트 시간</param>
        /// <returns>도착하지 않았을때는 업데이트한 좌표를 반환, 도착했을 때는 targetPos을 반환한다</returns>
        public Vector3 Update(Vector3 targetPos, float dt)
        {
            // The target is stored before the dt check, so Predict uses the newest target even on
            // frames that do not move.
            lastTargetPos = targetPos;

            // A non-positive dt returns the current position without moving.
            if (dt <= 0.0f)
            {
                return tr.localPosition;
            }

            // calc.Update also advances the calculator's clock, so it must run once per step.
            Vector3 currPosition = calc.Update(targetPos, dt);
            
            // On arrival, targetPos is returned without being written to the transform or to
            // cachedCurrPosition.
            if (calc.IsArrive)
            {
                return targetPos;
            }

            tr.localPosition = currPosition;
            // The cached value is the position after this step.
            cachedCurrPosition = currPosition;

            return currPosition;
        }
        /// <summary>
        /// 아주 짧은 시간 후에 도달하는 위치의 좌표를 반환
        /// </summary>
        public Vector3 Predict()
        {
            // This looks one 60 Hz frame ahead along the last target without advancing the
            // calculator's time.
            Vector3 predictedPos = calc.Predict(lastTargetPos, 1.0f / 60.0f);
            
            return predictedPos;
        }

        public bool IsArrive
        {
            get { return calc.IsArrive; }
        }
    }
}
