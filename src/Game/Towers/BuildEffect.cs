/*
 * Build effect at a set of fog points. Play picks a fog prefab from the combat effect pool using
 * the current stage background and the element type. It then spawns one BuildFogEffect per fogTrs
 * entry and, optionally, one sound object at the first fog position. The public wrappers start the
 * effect and stop fog and sound separately. The pool arrives through the injected Construct
 * method.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Effects;
using Assets.Game.Stages;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;

namespace Assets.Game.Towers {
    public class BuildEffect : BaseBehaviour {
        public enum ElemType {
            Tower,
            Shelf,
        }

        [SerializeField]
        ElemType elemType;

        public Transform[] fogTrs;

        public GameObject soundEffectPrefab;

        CombatEffectPool combatEffectPool;
        BuildFogEffect[] fogEffects;
        GameObject soundEffect;

        /// <summary>
        /// Any element type other than Tower or Shelf fails the debug assert and returns null.
        /// </summary>
        GameObject SelectPrefab() {
            var bg = LaunchableStageRegistry.Current.Config.background;
            switch(elemType) {
            case ElemType.Tower: return combatEffectPool.GetTowerBuildFogPrefab(bg);
            case ElemType.Shelf: return combatEffectPool.GetShelfBuildFogPrefab(bg);
            }

            Debug.Assert(false, "do not reach");

            return null;
        }

        [Inject]
        public void Construct(CombatEffectPool pool) {
            combatEffectPool = pool;
        }

        void Play () {
            var prefab = SelectPrefab();

            fogEffects = new BuildFogEffect[fogTrs.Length];

            for( int i = 0; i < fogTrs.Length; ++i ) {
                var tr = fogTrs[i];

                var obj = Instantiate(prefab);
                var fogEff = obj.MustGetComponent<BuildFogEffect>();

                var pos = tr.position;
                // Keeps the point's x and z but replaces y with the prefab's own offset, so the
                // fog height comes from the prefab rather than from the transform.
                pos.y = fogEff.offset;

                fogEff.transform.position = pos;
                // The snapshot is taken after positioning and before Play, so it records the
                // placed position.
                fogEff.SaveOriginSnapshot();
                fogEff.Play();

                fogEffects[i] = fogEff;
            }

            var soundPositions = new Vector3[fogEffects.Length];
            for( int i = 0; i < fogEffects.Length; ++i ) {
                soundPositions[i] = fogEffects[i].transform.position;
            }

            // Only one sound object is created, at the first fog point. None is created when there
            // is no sound prefab or no fog points.
            if( soundEffectPrefab != null && soundPositions.Length > 0 ) {
                soundEffect     = Instantiate(soundEffectPrefab);
                var pos         = soundPositions[0];
                soundEffect.transform.position = pos;
            }
        }

        void StopSound() {
            DestroyImmediate(soundEffect);
        }

        void StopFog() {
            // Returns early when Play has not run yet or there were no fog points.
            if( fogEffects == null || fogEffects.Length == 0 ) return;

            foreach( var item in fogEffects ) {
                item.Stop();
            }
        }

        public void PlayBuildEffect() {
            Play();
        }

        public void StopBuildEffectFog() {
            StopFog();
        }

        public void StopBuildEffectSound() {
            StopSound();
        }
    }
}
