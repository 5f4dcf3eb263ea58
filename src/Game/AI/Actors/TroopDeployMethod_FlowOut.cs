/*
 * Brings a troop in by sliding it from its starting local position down to y = 0 over
 * fDeployDuration seconds, after waiting until it has a non-zero local position and playing the
 * spawn effect. OnDeployStart plays the enemy-appear notice sound at the troop's position, and
 * OnDeployComplete does nothing.
 */
using Assets.Game.Core;
using Assets.Game.Entities;
using Assets.Game.Sounds;
using System.Collections;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    internal class TroopDeployMethod_FlowOut : ITroopDeployMethod
    {
        private float spawnInterval;

        public TroopDeployMethod_FlowOut()
        {
        }

        //===========================

        public void Initialize(TroopDataEntry entry)
        {
            this.spawnInterval = entry.fDeployDuration;
        }

        private bool CheckPopupable(Entity ent)
        {
            // 등장할 때 로컬 포지션을 사용한다.
            Vector3 currpos = ent.transform.localPosition;
            if (currpos == Vector3.zero)
            {
                return false;
            }
            // Any non-zero local position counts as placed, so only exactly zero keeps the deploy
            // coroutine waiting.
            return true;
        }

        public IEnumerator BeginDeploy(StateMachine<Actor> fsm, Actor ent)
        {
            while (!CheckPopupable(ent))
            {
                yield return null;
            }

            Vector3 currpos = ent.transform.localPosition;
            Vector3 endpos = currpos;
            endpos.y = 0;

            ent.TroopFacade.PlaySpawnEffect();

            float start = Time.time;
            float end = start + spawnInterval;
            float prev = start;
            // With a spawnInterval of 0, end equals start and the loop never runs, so the troop
            // jumps straight to endpos.
            while (prev < end)
            {
                float curr = Time.time;
                float elapsed = curr - start;
                // t is the fraction of the interval that has passed; Vector3.Lerp clamps it to
                // 0..1, so a late last frame cannot overshoot. For example, 0.3 s into a 0.6 s
                // interval gives t = 0.5, the midpoint.
                float t = elapsed / spawnInterval;
                Vector3 pos = Vector3.Lerp(currpos, endpos, t);
                ent.transform.localPosition = pos;
                yield return null;
                prev = curr;
            }

            // 끝나기전 마지막 좌표로 이동
            ent.transform.localPosition = endpos;
        }

        public void OnDeployComplete(Actor actor)
        {

        }

        public void OnDeployStart(Actor actor)
        {
            ISoundEffectService soundService = SFXServiceLocator.GetService();
            AudioClip clip = AudioClipRegistry.Instance.Characters
                .notice_enemy_appear;
            if (clip != null)
            {
                soundService.Play_CombatSfx(clip, actor.transform.position);
            }
        }
    }
}
