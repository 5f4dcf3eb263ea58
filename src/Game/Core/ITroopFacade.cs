using Assets.Game.Effects;
using UnityEngine;

namespace Assets.Game.Core
{
    /// <summary>
    /// The presentation side of a troop (sounds, effects, colour effects) that its states drive.
    /// </summary>
    public interface ITroopFacade
    {
        Transform PinchTargetTr { get; }

        void Clear();
        void OnDeath();
        void OnDropLanding();
        void OnPick();
        void InvokeAttackMotionEnd();

        void PlayAttackSfx();
        void StopAttackSfx();
        void PlayDeadSfx();
        void PlayReadyCompleteSfx();
        void PlaySpawnEffect();
        void PlaySpawnVoice();

        void SetEnable_ColorEffect(ActorColorType type, bool b);
        void SetEnable_MoveEffect(bool b);
    }
}
