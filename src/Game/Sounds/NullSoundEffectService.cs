/*
 * A sound-effect service that plays nothing. Every play method returns the shared
 * DummySpawnableSoundEffect, and the combat pause and resume calls do nothing. The result of any
 * play call is therefore never null, and no clip or position argument is read.
 */
using UnityEngine;

namespace Assets.Game.Sounds
{
    public class NullSoundEffectService : ISoundEffectService
    {
        /// <summary>
        /// The clip is ignored, so a null clip is accepted here and in every other play method.
        /// </summary>
        public ISpawnableSoundEffect PlayMono(AudioClip clip)
        {
            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect PlayUI(AudioClip clip, Vector3 pos)
        {
            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect PlayUI_Realtime(AudioClip clip, Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        /// <summary>
        /// The fixed button sounds take no clip and likewise ignore their position.
        /// </summary>
        public ISpawnableSoundEffect Play_BackButton(Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_CombatLoopSfx(AudioClip clip, Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_CombatSfx(AudioClip clip, Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_CombatSfxHighPriority(AudioClip clip, Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_LoopSfx(AudioClip clip, Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_OkButton(Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_Sfx(AudioClip clip, Vector3 pos)
        {
            return DummySpawnableSoundEffect.Instance;
        }

        public ISpawnableSoundEffect Play_SfxHighPriority(AudioClip clip, Vector3 pos)
        {

            return DummySpawnableSoundEffect.Instance;
        }

        /// <summary>
        /// No sounds exist, so pausing and resuming combat audio have nothing to act on.
        /// </summary>
        public void PauseCombat()
        {
        }

        public void UnPauseCombat()
        {
        }
    }
}
