/*
 * Handles a piece's two unlock effects, both taken from pools in the injected EffectPoolGroup and
 * looked up by prefab name. The looping unlock-ready effect is spawned once, parented under an
 * anchor and then played or stopped on request; the after-unlock effect is spawned anew on each
 * call. Construct needs both prefabs assigned because it reads their names, and
 * SetUnlockReadyEffectVisible does nothing until InitializeUnlockReadyEffect has cached the
 * spawned particle system.
 */
using UnityEngine;
using Vexe.Runtime.Types;
using Assets.Game.Effects;
using Zenject;
using Assets.QuaneRio.Utils;
using Assets.Game.Core;
namespace Assets.Game.UI.Menus.Manage
{
    public class ManagePieceEffect : BaseBehaviour
    {
        [SerializeField]
        GameObject unlockReadyEffectPrefab;
        [SerializeField]
        Transform unlockReadyEffectTr;

        EffectPool _unlockReadyEffectPool;
        CombinedParticleSystem unlockReadyEffect_cps;

        [SerializeField]
        GameObject afterUnlockEffectPrefab;
        [SerializeField]
        Transform afterUnlockEffectTr;

        EffectPool _afterUnlockEffectPool;

        /// <summary>
        /// Called through Zenject injection. Pools are looked up by prefab name, so each prefab
        /// needs a matching pool in the group.
        /// </summary>
        [Inject]
        public void Construct(EffectPoolGroup poolgroup)
        {
            _unlockReadyEffectPool = poolgroup.GetPool(unlockReadyEffectPrefab.name);
            _afterUnlockEffectPool = poolgroup.GetPool(afterUnlockEffectPrefab.name);
        }

        EffectPool UnlockReadyEffectPool
        {
            get
            {
                return _unlockReadyEffectPool;
            }
        }

        /// <summary>
        /// Spawns one instance at this object's position, wraps its particle systems for Play and
        /// Stop, and parents it under the anchor or, without one, this transform. Local scale one
        /// and local position zero then place it exactly on that parent.
        /// </summary>
        void InitializeUnlockReadyEffect()
        {
            if (unlockReadyEffectPrefab == null) return;
            if (UnlockReadyEffectPool == null) return;

            var effect = UnlockReadyEffectPool.Spawn(transform.position);

            if(effect)
            {
                unlockReadyEffect_cps = CombinedParticleSystem.FromGameObject(effect.gameObject);

                var parent = unlockReadyEffectTr != null ? unlockReadyEffectTr : transform;

                effect.transform.SetParent(parent);

                effect.transform.localScale = Vector3.one;
                effect.transform.localPosition = Vector3.zero;
            }
        }

        public void SetUnlockReadyEffectVisible(bool b)
        {
            // There is nothing to toggle until the effect has been spawned and cached.
            if (unlockReadyEffect_cps == null) return;

            if(b)
            {
                // The IsPlaying checks stop repeated calls from restarting a running effect or
                // stopping an idle one again.
                if(!unlockReadyEffect_cps.IsPlaying)
                {
                    unlockReadyEffect_cps.Play();
                }
            }
            else
            {
                if (unlockReadyEffect_cps.IsPlaying)
                {
                    unlockReadyEffect_cps.Stop();
                }
            }
        }

        /// <summary>
        /// Deactivates the anchor and then restores its previous active state. If it was already
        /// inactive, both calls leave it inactive.
        /// </summary>
        public void FlushUnlockReadyEffect()
        {
            var prevActive = unlockReadyEffectTr.gameObject.activeSelf;
            unlockReadyEffectTr.gameObject.SetActive(false);
            unlockReadyEffectTr.gameObject.SetActive(prevActive);
        }

        EffectPool AfterUnlockEffectPool
        {
            get
            {
                return _afterUnlockEffectPool;
            }
        }

        /// <summary>
        /// Without an anchor, the effect is spawned unparented, one unit along tr's forward from
        /// tr's position. With an anchor, tr is not used and the effect is parented at the anchor's
        /// origin.
        /// </summary>
        public void ShowAfterUnlockEffectOneTime(Transform tr)
        {
            if (afterUnlockEffectPrefab == null) return;

            if(afterUnlockEffectTr == null)
            { 
                var pos = tr.position;
                var offsetPos = pos + tr.transform.forward * 1.0f;
                AfterUnlockEffectPool.Spawn(offsetPos);
            }
            else
            {
                var effect = AfterUnlockEffectPool.Spawn();
                if (effect)
                {
                    effect.transform.SetParent(afterUnlockEffectTr);
                    effect.transform.localScale = Vector3.one;
                    effect.transform.localPosition = Vector3.zero;
                }
            }
        }

        /// <summary>
        /// Fills only references that are still null; both effect anchors default to the same
        /// EffectPos child.
        /// </summary>
        [Show]
        void AutoConnect()
        {
            if (unlockReadyEffectPrefab == null)
            {
                unlockReadyEffectPrefab = AssetFinder.FindPrefab("ManagePiece_UnlockReady");
            }

            if (unlockReadyEffectTr == null)
            {
                unlockReadyEffectTr = transform.Find("EffectPos");
            }

            if (afterUnlockEffectPrefab == null)
            {
                afterUnlockEffectPrefab = AssetFinder.FindPrefab("ManagePiece_AfterUnlock");
            }

            if (afterUnlockEffectTr == null)
            {
                afterUnlockEffectTr = transform.Find("EffectPos");
            }
        }
    }
}
