/*
 * Receives animation events on the crane's animated object and forwards each one to the
 * CraneEffect found on it or a parent; the method names must match the event function names set in
 * the animation clips.
 */
using UnityEngine;
using Vexe.Runtime.Types;

namespace Assets.Game.UI.Cursors
{
    class CraneAnimEventReceiver : BaseBehaviour
    {
        private CraneEffect effect;
        
        private void Awake()
        {
            effect = GetComponentInParent<CraneEffect>();
        }

        private void OnPlaySound()
        {
            effect.OnPlaySound();
        }

        private void OnPlayParticle()
        {
            effect.OnPlayParticle();
        }

        //애니매이션 종료
        private void OnFinish()
        {
            // Called when the animation ends.
            effect.SetAsUnuseful();
        }
    }
}
