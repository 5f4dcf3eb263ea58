/*
 * Animates a spell field's scale over time using three per-axis animation curves for each of three
 * phases: opening, closing, and closing the ball. Each Begin method runs the shared BeginCurve
 * coroutine, which evaluates the phase's curve against elapsed game time. The result, times a
 * scale factor, is written to the transform's localScale, and closing phases play their curve
 * backwards. The holder component uses these to preview the whole sequence on a
 * DroppableSpellEffect. The drop and trigger effects start together, the trigger field stays open
 * five seconds and then closes, and both effects are destroyed.
 */
#pragma warning disable 0168
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.QuaneRio.Extensions;
using Assets.QuaneRio.MathLib;
using Common;
using UnityEngine;
using UnityEngine.UI;
using Vexe.Runtime.Extensions;
using Vexe.Runtime.Types;
using Zenject;
using Debug = UnityEngine.Debug;
using GameObject = UnityEngine.GameObject;
using IEnumerator = System.Collections.IEnumerator;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

// used interface alias
using Color = UnityEngine.Color;

namespace Assets.Game.Spells
{
    [Serializable]
    internal class SpellConfig_GenericField
    {
        public float openDuration = 0.5f;
        public AnimationCurve openCurveScaleX;
        public AnimationCurve openCurveScaleY;
        public AnimationCurve openCurveScaleZ;

        public float closeDuration = 0.5f;
        public bool reverseCloseCurve = true;
        public AnimationCurve closeCurveScaleX;
        public AnimationCurve closeCurveScaleY;
        public AnimationCurve closeCurveScaleZ;

        public float closeBallDuration = 0.5f;
        public bool reverseCloseBallCurve = true;
        public AnimationCurve closeBallCurveScaleX;
        public AnimationCurve closeBallCurveScaleY;
        public AnimationCurve closeBallCurveScaleZ;

        private Vector3Curve _openCurve;
        private Vector3Curve _closeCurve;
        private Vector3Curve _closeBallCurve;

        /// <summary>
        /// Built on first access from the three per-axis curves and reused afterwards. CloseCurve
        /// and CloseBallCurve follow the same lazy pattern.
        /// </summary>
        private Vector3Curve OpenCurve
        {
            get
            {
                if (_openCurve == null)
                {
                    _openCurve = new Vector3Curve(openCurveScaleX,
                                                  openCurveScaleY,
                                                  openCurveScaleZ);
                }

                return _openCurve;
            }
        }

        private Vector3Curve CloseCurve
        {
            get
            {
                if (_closeCurve == null)
                {
                    _closeCurve = new Vector3Curve(closeCurveScaleX,
                                                   closeCurveScaleY,
                                                   closeCurveScaleZ);
                }

                return _closeCurve;
            }
        }

        private Vector3Curve CloseBallCurve
        {
            get
            {
                if (_closeBallCurve == null)
                {
                    _closeBallCurve = new Vector3Curve(closeBallCurveScaleX,
                                                       closeBallCurveScaleY,
                                                       closeBallCurveScaleZ);
                }

                return _closeBallCurve;
            }
        }

        public IEnumerator BeginOpen(Transform tr, float scale)
        {
            yield return BeginCurve(tr,
                                    scale,
                                    OpenCurve,
                                    openDuration,
                                    reverse : false);
        }

        /// <summary>
        /// Plays the close curve reversed, so the scale starts at the curve's value at 1 and ends
        /// at its value at 0.
        /// </summary>
        public IEnumerator BeginClose(Transform tr, float scale)
        {
            yield return BeginCurve(tr,
                                    scale,
                                    CloseCurve,
                                    closeDuration,
                                    reverse : true);
        }

        public IEnumerator BeginCloseBall(Transform tr, float scale)
        {
            yield return BeginCurve(tr,
                                    scale,
                                    CloseBallCurve,
                                    closeBallDuration,
                                    reverse : true);
        }

        /// <summary>
        /// Runs one frame per iteration until elapsed/duration reaches 1. Example: with duration
        /// 0.5, a frame 0.25 s in gives t 0.5, and reversed the ratio is also 0.5. The last loop
        /// frame can overshoot, so 0.52 s gives t 1.04, or -0.04 reversed. For that reason the end
        /// value is written once more after the loop.
        /// </summary>
        private IEnumerator BeginCurve(Transform tr,
                                       float scale,
                                       Vector3Curve curve,
                                       float duration,
                                       bool reverse)
        {
            // Time.time is scaled game time, so pausing or slowing time stretches the animation.
            var start = Time.time;

            var t = 0f;

            while (t < 1f)
            {
                var now = Time.time;
                var elapsed = now - start;

                t = elapsed / duration;

                var ratio = t;

                if (reverse)
                {
                    ratio = 1f - t;
                }

                var s = curve.Evaluate(ratio);
                // Gives the component-wise result of the three axis curves times the uniform scale
                // factor.
                s *= scale;

                tr.localScale = s;

                yield return null;
            }

            // Sets the exact end point: 1 for forward curves and 0 for reversed ones. This makes
            // the final scale match the curve's end whatever the frame timing.
            var final = 1f;

            if (reverse)
            {
                final = 1f - final;
            }

            tr.localScale = curve.Evaluate(final) * scale;
        }
    }

    internal class SpellConfigHolder_GenericField : BaseBehaviour
    {
        public SpellConfig_GenericField config;

        /// <summary>
        /// The Show attribute exposes this method in the inspector so the sequence can be replayed
        /// by hand.
        /// </summary>
        [Show]
        private void PlayField()
        {
            StartCoroutine(BeginOpenField());
        }

        /// <summary>
        /// Existing effect objects are destroyed first. DropEffect and TriggerEffect are read right
        /// after PlayDropEffect and PlayTriggerEffect, so those calls must leave them non-null.
        /// </summary>
        private IEnumerator BeginOpenField()
        {
            var droppable = gameObject.MustGetComponent<DroppableSpellEffect>();

            if (droppable.TriggerEffect != null)
            {
                Destroy(droppable.TriggerEffect.gameObject);
            }

            if (droppable.DropEffect != null)
            {
                Destroy(droppable.DropEffect.gameObject);
            }

            droppable.PlayDropEffect();
            // Started as separate coroutines so the ball closing and the field opening run at the
            // same time. Neither is waited on here.
            StartCoroutine(config.BeginCloseBall(
                               droppable.DropEffect.transform,
                               1f));

            droppable.PlayTriggerEffect();
            StartCoroutine(config.BeginOpen(
                               droppable.TriggerEffect.transform,
                               1f));

            // The field stays open five seconds. This coroutine then waits for the close animation
            // to finish before destroying both effects.
            yield return new WaitForSeconds(5f);

            yield return config.BeginClose(
                droppable.TriggerEffect.transform,
                1f);

            if (droppable.TriggerEffect != null)
            {
                Destroy(droppable.TriggerEffect.gameObject);
            }

            if (droppable.DropEffect != null)
            {
                Destroy(droppable.DropEffect.gameObject);
            }
        }
    }
}
