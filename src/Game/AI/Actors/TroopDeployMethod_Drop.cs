/*
 * Drops a troop straight down onto the ground under it. BeginDeploy waits until the troop has a
 * non-zero local position, then starts the drop animation and sound, gives the shadow its landing
 * point, and moves the troop along a gravity trajectory until the mover reports arrival.
 * OnDeployStart detaches the shadow and plays the spawn voice. OnDeployComplete attaches the
 * shadow again and triggers the landing.
 */
using Assets.QuaneRio.MathLib;
using Assets.Game.AI.Utils;
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Sounds;
using Assets.Game.UI.Cursors;
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    internal class TroopDeployMethod_Drop : ITroopDeployMethod
    {
        /// <summary>
        /// Copied from the entry's fDeployDuration in Initialize; it must be non-zero, because the
        /// gravity formula divides by its square.
        /// </summary>
        private float deployDuration;
        private TroopAnimController anim = new TroopAnimController();
        private TrajectoryMover mover = new TrajectoryMover(new GravityTrajectoryCalculator());
        private TroopShadowDetacher shadowDetacher = new TroopShadowDetacher();

        public TroopDeployMethod_Drop()
        {
        }

        public void Initialize(TroopDataEntry entry)
        {
            //강하시간(초)
            deployDuration = entry.fDeployDuration;
        }

        private bool CheckDropable(Entity ent)
        {
            // 등장할 때 로컬 포지션을 사용한다.
            Vector3 currpos = ent.transform.localPosition;
            // A local position of exactly zero is treated as not yet placed, so BeginDeploy keeps
            // waiting one frame at a time.
            if (currpos == Vector3.zero)
            {
                return false;
            }
            return true;
        }

        public IEnumerator BeginDeploy(StateMachine<Actor> fsm, Actor actor)
        {
            while (!CheckDropable(actor))
            {
                yield return null;
            }

            anim.Initialize(actor);
            anim.SetDrop(true);

            // 부대 투하 시작 사운드
            AudioClip clip = AudioClipRegistry.Instance.Characters.deploy;
            if (clip != null)
            {
                CraneDevice dev = CraneDevice.Instance;
                Vector3 devpos = dev.transform.localPosition;
                SFXServiceLocator.GetService()
                    .Play_CombatSfxHighPriority(clip, devpos);
            }

            // 로컬좌표로 이동시킨다.
            // 그래야 부대의 그림자를 계산해줄 로컬 좌표를 구할 수 잇다.
            Vector3 currpos = actor.transform.localPosition;
            Vector3 endpos = currpos;
            // The landing point is the same local x and z at height 0, so the fall is straight
            // down.
            endpos.y = 0;

            // 부대에서 벗어나 붙잡고 있던 그림자에 떨어지는 좌표를 알려준다.
            shadowDetacher.SetShadowPosition(endpos);

            float height = currpos.y;
            // This is the constant acceleration under which a fall from rest covers height in
            // deployDuration seconds (h = ½·g·T²). For example, height 4 and duration 1 give
            // -2·4/1 = -8.
            float gravity = -2.0f * height / (deployDuration * deployDuration);

            mover.Initialize(gravity, currpos, endpos, 0.0f, actor.transform);

            float start = Time.time;

            float prev = start;
            while (mover.IsArrive == false)
            {
                float curr = Time.time;
                // On the first pass curr and prev are read in the same frame, so the first update
                // uses dt 0; after that each dt is the time between two frames.
                float dt = curr - prev;
                mover.Update(endpos, dt);
                yield return null;

                prev = curr;
            }
        }

        public void OnDeployComplete(Actor actor)
        {
            shadowDetacher.Attach();
            actor.TroopFacade.OnDropLanding();
        }

        public void OnDeployStart(Actor actor)
        {
            shadowDetacher.Detach(actor);
            actor.TroopFacade.PlaySpawnVoice();
        }
    }
}
