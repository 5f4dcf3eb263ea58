/*
 * Each time it is enabled, waits until its child effect exists and a follow target is set, then
 * waits a fixed 0.25 seconds, then shrinks its X scale to zero over decreasingTime while keeping
 * itself on the follow target, and finally calls DestroyNow. Without an effectPrefab the child
 * effect stays null, so the shrink never starts.
 */
using UnityEngine;
using System.Collections;
namespace Assets.Game.Effects
{
    public class HealthBarHitEffect : BaseEffect
    {
        public GameObject effectPrefab;
        public float decreasingTime = 0.25f;
        /// <summary>
        /// A fixed 0.25-second delay shared by all instances; it does not change with
        /// decreasingTime.
        /// </summary>
        static WaitForSeconds waitingTime = new WaitForSeconds(0.25f);

        GameObject effect;

        public Transform FollowingTransform;

        Coroutine tickCoroutine;

        protected override void Awake()
        {
            base.Awake();

            if(effectPrefab == null)
            {
                return;
            }

            effect = InstantiateEffect(effectPrefab);
        }

        void OnEnable()
        {
            tickCoroutine = StartCoroutine(BeginTransition());
        }

        void OnDisable()
        {
            StopCoroutine(tickCoroutine);
        }

        IEnumerator BeginTransition()
        {
            while(CheckTickCoroutineCondition() == false)
            {
                yield return null;
            }

            // While waiting for its conditions the effect does not move with FollowingTransform;
            // tracking starts only in the shrink loop below.
            yield return waitingTime;

            var timer = 0f;

            // The scale is captured after both waits, so the shrink starts from whatever scale the
            // effect has at that moment.
            var prev = Transform.localScale;
            while (timer < decreasingTime)
            {
                timer += Time.deltaTime;
                // For example, with decreasingTime 0.25, at 0.1 seconds t is 0.4 and X is at 60%
                // of its start; Lerp clamps t above 1, so the last frame lands on exactly 0.
                var t = timer / decreasingTime;

                var newX = Mathf.Lerp(prev.x, 0f, t);

                Transform.localScale = new Vector3(newX, prev.y, prev.z);
                Transform.position = FollowingTransform.position;

                yield return null;
            }

            DestroyNow();
        }

        bool CheckTickCoroutineCondition()
        {
            if(effect == null)
            {
                return false;
            }

            if(FollowingTransform == null)
            {
                return false;
            }

            return true;
        }
    }
}
