/*
 * Spawns pooled particle effects for a troop's waiting piece: a one-shot effect when the cooldown
 * is ready, and a prepare effect that can be started and stopped. Both pools are looked up at
 * injection from a shared pool group by prefab name, so the prefab references must already be set
 * when Construct runs. The prepare effect is wrapped in a CombinedParticleSystem so that a single
 * flag can start or stop all its particles. AutoConnect, exposed in the inspector, fills missing
 * prefab and anchor references by name.
 */
using Assets.Game.Effects;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
using Assets.QuaneRio.Utils;

namespace Assets.Game.UI.Combat.Pieces
{
    public class TroopWaitingPieceEffect : BaseBehaviour
    {
        [SerializeField] GameObject cooltimeReadyEffectPrefab;
        [SerializeField] Transform cooltimeReadyEffectTr;
        EffectPool _cooltimeReadyEffectPool;

        [SerializeField] GameObject prepareEffectPrefab;
        [SerializeField] Transform prepareEffectTr;
        EffectPool _prepareEffectPool;

        CombinedParticleSystem prepareEffect_cps;

        [Inject]
        public void Construct(Assets.Game.Effects.EffectPoolGroup poolgroup) {
            // Pools are keyed by prefab name, so the pool group must already hold pools under
            // these names.
            this._cooltimeReadyEffectPool = poolgroup.GetPool(this.cooltimeReadyEffectPrefab.name);
            this._prepareEffectPool = poolgroup.GetPool(this.prepareEffectPrefab.name);
        }


        EffectPool CooltimeReadyEffectPool { get { return this._cooltimeReadyEffectPool; } }

        /// <summary>
        /// Does nothing without a cooldown prefab. Without an anchor, the effect spawns in world
        /// space one unit in front of tr. With an anchor, it is parented there at unit scale with
        /// no local offset.
        /// </summary>
        public void ShowCooltimeReadyEffectOneTime(Transform tr) {
            if (this.cooltimeReadyEffectPrefab == null) {
                return;
            }

            if (this.cooltimeReadyEffectTr == null) {
                var pos = tr.position;
                // For example, tr at (2,0,0) facing +z gives a spawn point of (2,0,1).
                var forward = pos + tr.transform.forward * 1f;
                var inst = CooltimeReadyEffectPool.Spawn(forward);
            }
            else {
                var inst = CooltimeReadyEffectPool.Spawn();
                inst.transform.SetParent(this.cooltimeReadyEffectTr);
                inst.transform.localScale = Vector3.one;
                inst.transform.localPosition = Vector3.zero;
            }
        }

        EffectPool PrepareEffectPool { get { return this._prepareEffectPool; } }


        /// <summary>
        /// Spawns the prepare effect once and parents it under prepareEffectTr, or under this
        /// object when there is no anchor. The stored wrapper is what SetPrepareEffectVisible
        /// drives.
        /// </summary>
        void InitializePrepareEffect() {
            if(this.prepareEffectPrefab == null) {
                return;
            }
            var inst = this.PrepareEffectPool.Spawn(this.transform.position);
            this.prepareEffect_cps = CombinedParticleSystem.FromGameObject(inst.gameObject);

            var parentTransform = this.prepareEffectTr != null ? this.prepareEffectTr : this.transform;
            inst.transform.SetParent(parentTransform);
            inst.transform.localScale = Vector3.one;
            inst.transform.localPosition = Vector3.zero;
        }

        /// <summary>
        /// No-op until the prepare effect has been created. Play and Stop are called only when the
        /// state actually changes, so calling this every frame does not restart the particles.
        /// </summary>
        public void SetPrepareEffectVisible(bool b) {
            if(this.prepareEffect_cps == null) {
                return;
            }
            
            if (b) {
                if (!this.prepareEffect_cps.IsPlaying) {
                    this.prepareEffect_cps.Play();
                }
            }
            else {
                if (this.prepareEffect_cps.IsPlaying) {
                    this.prepareEffect_cps.Stop();
                }
            }
        }

        /// <summary>
        /// Deactivates the anchor and then restores its previous active state. An active anchor is
        /// cycled off and on, while an inactive one stays inactive.
        /// </summary>
        public void FlushPreprareEffect() {
            var checkactive = this.prepareEffectTr.gameObject.activeSelf;
            this.prepareEffectTr.gameObject.SetActive(false);
            this.prepareEffectTr.gameObject.SetActive(checkactive);
        }


        // Use this for initialization
        void Start() {
            
        }


        [Show]
        private void AutoConnect() {
            // Prefab names searched for when the references are empty.
            string cooltimeName = "WaitingPiece_TroopCooltimeReady";
            string prepareName = "WaitingPiece_TroopDeployReady";
            AutoConnect_Shared(cooltimeName, prepareName);
        }

        private void AutoConnect_Shared(string cooltimeName, string prepareName) {
            if (this.cooltimeReadyEffectPrefab == null) {
                var findPrefab = AssetFinder.FindPrefab(cooltimeName);
                this.cooltimeReadyEffectPrefab = findPrefab;
            }

            if(this.prepareEffectPrefab == null) {
                var findPrefab = AssetFinder.FindPrefab(prepareName);
                this.prepareEffectPrefab = findPrefab;
            }

            // Both anchors default to the same child named EffectPos.
            if (this.cooltimeReadyEffectTr == null) {
                this.cooltimeReadyEffectTr = this.transform.Find("EffectPos");
            }

            if(this.prepareEffectTr == null) {
                this.prepareEffectTr = this.transform.Find("EffectPos");
            }
        }
    }
}
