/*
 * Serializable rebound settings for a tank body: the transform, the offset distance, the curve,
 * and the axis to move along.
 */
using Assets.QuaneRio.MathLib;
using System;
using UnityEngine;

namespace Assets.Game.Towers {
    [Serializable]
    public class TankBodySettings {
        public Transform tr;
        public float reboundOffset = 1f;
        public AnimationCurve reboundCurve;
        public Axis3D axis;
    }
}
