/*
 * Responds to animation walk events by spawning a footstep effect on the ground below a foot, or
 * below the object itself, and playing the actor's move sound there. Construct looks up the effect
 * pool by the prefab's name and finds the Actor on this object or a parent. OnWalk acts only when
 * useWalkEvent is set and maps "left", "right" and "pos" to the matching transform. AutoConnect
 * fills in the foot transforms by searching the hierarchy for named bones.
 */
using Assets.QuaneRio.Extensions;
using Assets.Game.Core;
using Assets.Game.Effects;
using UnityEngine;
using Vexe.Runtime.Types;
using Zenject;
namespace Assets.Game.Entities
{
    /// <summary>
    /// 걸을 떄 애니메이션 이벤트를 해당 스크립트가 받음.
    /// 이 이벤트에 맞춰서 발자국 이펙트를 출력함.
    /// </summary>
    class WalkEventReceiver : BaseBehaviour
    {
        public Transform leftFootTr;
        public Transform rightFootTr;
        public GameObject footEffectPrefab;
        public float footEffectScale = 1f;
        EffectPool pool;
        Actor actor;

        [SerializeField]
        bool useWalkEvent = false;
        [Inject]
        public void Construct(EffectPoolGroup poolgroup)
        {
            // The pool is looked up only when a prefab is assigned; without one, effects are
            // skipped but sounds still play.
            if (footEffectPrefab != null)
            {
                var identifier = footEffectPrefab.name;
                this.pool = poolgroup.GetPool(identifier);

                Debug.Assert(this.pool != null);
            }
            if(this.actor == null)
            {
                this.actor = this.GetComponent<Actor>();
            }
            if (this.actor == null)
            {
                // 모델의 하위 객체에서
                this.actor = this.GetComponentInParent<Actor>();
            }
        }
        void Start()
        {
        }
        /// <summary>
        /// val comes from the animation event. Any string other than the three handled ones fails
        /// an assertion and does nothing.
        /// </summary>
        public void OnWalk(string val)
        {
            if(!this.useWalkEvent)
            {
                // Note: Motion 마다 서로 다른 동작을 취하기 때문에 MecanimWalkPlayer를 가진 객체를 사용하지 마십시오.
                return;
            }
            if(val == "left")
            {
                PlayWalkEffect(leftFootTr);
            }
            else if(val == "right")
            {
                PlayWalkEffect(rightFootTr);
            }
            else if(val == "pos")
            {
                PlayWalkEffect(this.transform);
            }
            else
            {
                Debug.Assert(false, "unknown on walk type : {0}", val);
            }
        }

        void PlayWalkEffect(Transform tr)
        {
            // A missing foot transform skips both the effect and the sound.
            if(tr == null)
            {
                // NOTE: Remove warning.
                return;
            }
            var worldPos = tr.position;
            var pos = worldPos;
            // Height is forced to 0 so the effect and sound sit on the ground plane: a foot at
            // (1.2, 0.3, 4) gives (1.2, 0, 4).
            pos.y = 0f;
            if(this.pool != null)
            {
                var effect = this.pool.Spawn(pos);
                var scale = this.footEffectScale;
                var scaleVec = new Vector3(scale, scale, scale);
                effect.SetChildrenScale(scaleVec);
            }

            if (this.actor == null)
            {
                return;
            }

            // The clip is chosen by the actor's troop audio type; a null move clip means no sound.
            var type = actor.TroopEntryWrapper.audio;
            var clips = Assets.Game.Sounds.AudioClipRegistry.Instance.Troops.Clips(type);
            var clip = clips.move;
            if (clip != null)
            {
                Assets.Game.Sounds.SFXServiceLocator.GetService().Play_CombatSfxHighPriority(clip, pos);
            }
        }
        [Show]
        void AutoConnect()
        {
            var leftFootName = "Bip001 L Foot";
            var rightFootName = "Bip001 R Foot";

            var leftFootGo = this.gameObject.FindDeep(leftFootName, false);
            var rightFootGo = this.gameObject.FindDeep(rightFootName, false);

            // A bone that is not found leaves the current reference unchanged.
            if(leftFootGo != null)
            {
                leftFootTr = leftFootGo.transform;
            }
            if(rightFootGo != null)
            {
                rightFootTr = rightFootGo.transform;
            }
        }
    }
}
