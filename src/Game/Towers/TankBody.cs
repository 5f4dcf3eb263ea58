/*
 * Plays a recoil animation on a tank body transform. Rebound moves the state from Idle to Rebound
 * and runs StartRebound as a coroutine on the owning tower. Each frame, that coroutine pushes the
 * transform along a local axis by the rebound curve times the offset, then restores the starting
 * position and returns to Idle. The starting local position and rotation are captured once in the
 * constructor, so LoadLocalTransform and every rebound go back to the pose the transform had when
 * the body was built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio;
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.QuaneRio.MathLib;


namespace Assets.Game.Towers
{
    [Serializable]
    public class TankBody
    {
        public enum State
        {
            Idle,
            Rebound,
            Hit,
        }

        readonly TankBodySettings settings;
        readonly CommanderTower tower;
        readonly Vector3 initialLocalPos;
        readonly Quaternion initialLocalRot;

        [SerializeField]
        State state;

        public TankBody(CommanderTower tower, TankBodySettings settings)
        {
            this.settings = settings;
            this.tower = tower;
            this.initialLocalPos = Tr.localPosition;
            this.initialLocalRot = Tr.localRotation;
        }

        Transform Tr { get { return settings.tr; } }

        public State CurrentState { get { return state; } }


        public void LoadLocalTransform()
        {
            Tr.localPosition = initialLocalPos;
            Tr.localRotation = initialLocalRot;
        }


        public void Tick( float dt )
        {
            if(settings.tr != null)
            {
                return;
            }
        }

        /// <summary>
        /// Returns false and starts nothing unless the body is Idle, so overlapping rebounds are
        /// refused. The push direction is the configured axis rotated by the initial local
        /// rotation, not the current one.
        /// </summary>
        public bool Rebound( float duration )
        {
            if (state != State.Idle)
            {
                return false;
            }

            this.state = State.Rebound;

            Vector3 axisVec = settings.axis.ToVector3();
            Quaternion trRot = initialLocalRot;
            Vector3 localForward = trRot * axisVec;
            tower.StartCoroutine(
                StartRebound( duration, settings.reboundOffset, localForward )
            );
            return true;
        }

        IEnumerator StartRebound( float duration, float offset, Vector3 localForward )
        {
            // A zero duration would divide by zero below, and a zero offset moves nothing, so both
            // go straight back to Idle.
            if(duration == 0 || offset == 0)
            {
                state = State.Idle;
                yield break;
            }

            float elapsedTime = 0f;
            while (elapsedTime <= duration)
            {
                elapsedTime += Time.deltaTime;

                // 그래프상의 시간과 지속시간의 비율을 구한다.
                float ratio = elapsedTime / duration;
                // y=0(초기값)과 y=1(최종값) 사이가 몇프로 진행됐는지 
                float time = settings.reboundCurve[settings.reboundCurve.length - 1].time * ratio;
                // 프로퍼게이션 계산에 따른 밸류
                float val = settings.reboundCurve.Evaluate( time );
                // 적용
                Vector3 nextpos = initialLocalPos + localForward * val * offset;
                // The displacement is measured from the initial position, not the previous frame.
                // Ratio is mapped onto the curve's own span through its last key's time, so with a
                // last key at 2 and a quarter of the duration elapsed, the curve is sampled at
                // 0.5.
                Tr.localPosition = nextpos;
                yield return null;
            }
            // The loop can end on a non-zero curve sample, so the exact start position is restored
            // before returning to Idle.
            Tr.localPosition = initialLocalPos;
            state = State.Idle;
        }
    }
}
