/*
 * Beam emitter aiming. Both LookTarget and FireBeam rotate fireTr so that its forward axis points
 * from its own position toward the given world point.
 */
using Assets.Game.Effects;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Towers {
    [System.Serializable]
    internal class BeamProjector : BaseBehaviour {
        public Transform fireTr;

        [Inject]
        public void Construct(EffectPoolGroup poolgroup) {
        }

        public void FireBeam(Vector3 targetWorldPos) {
            LookTarget(targetWorldPos);
        }

        /// <summary>
        /// The heading is the target minus fireTr's world position, so the rotation is in world
        /// space and uses LookRotation's default up vector.
        /// </summary>
        Quaternion CreateLookQuat(Vector3 targetWorldPos) {
            var origin = fireTr.position;
            var heading = (targetWorldPos - origin);

            var lookQuat = Quaternion.LookRotation(heading);
            return lookQuat;
        }

        public void LookTarget(Vector3 targetWorldPos) {
            var lookQuat = CreateLookQuat(targetWorldPos);
            fireTr.rotation = lookQuat;
        }
    }
}
