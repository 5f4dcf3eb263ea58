/*
 * Routes sound effect requests to pools grouped by use: UI, realtime UI, general, looping and
 * high-priority, plus a combat copy of the last three. It registers with SFXServiceLocator in
 * Awake and clears that in OnDestroy, so locator callers reach these pools only while it exists.
 * Zenject supplies the back and OK button clips through Construct. Combat pause and resume cover
 * the combat pools together with the attack voice and spell audio registries.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.Game.Sounds.Channels;
using Zenject;
using GameAnalyticsSDK;

namespace Assets.Game.Sounds
{
    class SoundEffectManager : MonoBehaviour
        , ISoundEffectService
    {
        [SerializeField] SpawnableSoundEffectPool pool_ui;
        [SerializeField] SpawnableSoundEffectPool pool_ui_realtime;
        [SerializeField] SpawnableSoundEffectPool pool_mono;

        [SerializeField] SpawnableSoundEffectPool pool_sfx;
        [SerializeField] SpawnableSoundEffectPool pool_loopSfx;
        [SerializeField] SpawnableSoundEffectPool pool_sfx_highPriority;

        [SerializeField] SpawnableSoundEffectPool pool_combat_sfx;
        [SerializeField] SpawnableSoundEffectPool pool_combat_loopSfx;
        [SerializeField] SpawnableSoundEffectPool pool_combat_sfxHighPriority;
        [HeaderAttribute("SE (From Zenject)")]
        // hotfix: 사운드이펙트가 매니저에서 독립적. 따로 인젝트할 것!
        [SerializeField] AudioClip backButtonClip;
        [SerializeField] AudioClip okButtonClip;

        [SerializeField]
        GlobalUIClipAssets.AudioClipType clipType_back = GlobalUIClipAssets.AudioClipType.button_click_3;

        /// <summary>
        /// Called by Zenject; overwrites the serialized button clips with clips from the shared UI
        /// assets, choosing the back clip by clipType_back.
        /// </summary>
        [Inject]
        public void Construct(GlobalUIClipAssets uiClips, VolumeTable voltable)
        {
            this.backButtonClip      = uiClips.GetClip(this.clipType_back);
            this.okButtonClip = uiClips.button_2d;
        }

        /// <summary>
        /// The manager registers before the pool checks, so it is provided even if a pool is
        /// unassigned.
        /// </summary>
        void Awake()
        {
            SFXServiceLocator.Provide(this);

            Debug.Assert(pool_ui_realtime != null, ("UI realtime Pool not connected"));
            Debug.Assert(pool_ui != null, ("UI Pool not connected"));
            Debug.Assert(pool_mono != null, ("Mono Pool not connected"));

            Debug.Assert(pool_sfx != null, ("SFX Pool not connected"));
            Debug.Assert(pool_sfx_highPriority != null, ("SFX high priority pool not connected"));
            Debug.Assert(pool_loopSfx != null, ("Loop SFX Pool not connected"));

            Debug.Assert(pool_combat_sfx != null, ("combat SFX Pool not connected"));
            Debug.Assert(pool_combat_loopSfx != null, ("Combat Loop SFX Pool not connected"));
            Debug.Assert(pool_combat_sfxHighPriority != null, ("Combat SFX high priority pool not connected"));
        }

        void OnDestroy()
        {
            SFXServiceLocator.Provide(null);
        }

        // ISoundEffectService implementation
        public ISpawnableSoundEffect PlayMono(AudioClip clip)
        {
            // Goes through the UI pool without setting a position.
            return pool_ui.Play(clip);
        }

        public ISpawnableSoundEffect PlayUI(AudioClip clip, Vector3 pos)
        {
            var sfx= pool_ui.PlayAt(clip, pos);
            return sfx;
        }

        /// <summary>
        /// Both button sounds use the UI pool and the clips chosen in Construct.
        /// </summary>
        public ISpawnableSoundEffect Play_BackButton(Vector3 pos) { return pool_ui.PlayAt(backButtonClip, pos); }
        public ISpawnableSoundEffect Play_OkButton(Vector3 pos) { return pool_ui.PlayAt(okButtonClip, pos); }

        public ISpawnableSoundEffect Play_Sfx(AudioClip clip, Vector3 pos)
        {
            var se = pool_sfx.PlayAt(clip, pos);
            return se;
        }

        public ISpawnableSoundEffect Play_SfxHighPriority(AudioClip clip, Vector3 pos)
        {
            var se= pool_sfx_highPriority.PlayAt(clip, pos);
            return se;
        }

        public ISpawnableSoundEffect Play_LoopSfx(UnityEngine.AudioClip clip, UnityEngine.Vector3 pos)
        {
            var sfx = pool_loopSfx.PlayAt(clip, pos);
            return sfx;
        }

        public ISpawnableSoundEffect PlayUI_Realtime(AudioClip clip, Vector3 pos)
        {
            return pool_ui_realtime.PlayAt(clip, pos);
        }

        // Combat SFX
        public ISpawnableSoundEffect Play_CombatSfx(AudioClip clip, Vector3 pos)
        {
            var se= pool_combat_sfx.PlayAt(clip, pos);
            return se;
        }

        public ISpawnableSoundEffect Play_CombatLoopSfx(AudioClip clip, Vector3 pos)
        {
            var se= pool_combat_loopSfx.PlayAt(clip, pos);
            return se;
        }

        public ISpawnableSoundEffect Play_CombatSfxHighPriority(AudioClip clip, Vector3 pos)
        {
            var se= pool_combat_sfxHighPriority.PlayAt(clip, pos);
            return se;
        }

        /// <summary>
        /// Built fresh on each call, so it reflects the registry singletons as they are now. A
        /// missing singleton gives a null entry, which the loops below skip.
        /// </summary>
        IPausable[] CreatePausableList()
        {
            return new IPausable[] { 
                pool_combat_loopSfx
                , pool_combat_sfx
                , pool_combat_sfxHighPriority
                , AttackVoiceChannelGroup.Instance
                , SpellAudioSourceRegistry.Instance
            };
        }

        /// <summary>
        /// Only combat sound pauses; the UI and general pools keep playing.
        /// </summary>
        public void PauseCombat()
        {
            var gamestuff = CreatePausableList();
            foreach (var pausable in gamestuff) {
                if(pausable != null) {
                    pausable.Pause();
                }
            }
        }

        /// <summary>
        /// Resumes the same list that PauseCombat paused.
        /// </summary>
        public void UnPauseCombat()
        {
            var gamestuff = CreatePausableList();
            foreach (var pausable in gamestuff) {
                if(pausable != null) {
                    pausable.UnPause();
                }
            }
        }
    }
}
