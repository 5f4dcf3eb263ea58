/*
 * Applies a projectile's impact in a single frame. Enter stops the projectile and plays the
 * arrival sound; Execute plays the hit effect, deals damage, sends knockback telegrams when the
 * projectile is knockable, hides model and shadow, and changes to the die state. An AttackRange of
 * exactly zero means single-target damage to targetEnt; any other range means splash damage to the
 * other-team entities the finder returns around the impact point.
 */
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using Assets.Game.Util;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    public class State_ProjectileArrive : IState<Actor>
    {
        private string dieStateName;

        /// <summary>
        /// Reused across arrivals: cleared on Enter and refilled by the splash finder in Execute.
        /// </summary>
        private IList<Entity> splashFindCache = new List<Entity>(20);
        private SplashDamageEntityFinder splashFinder = new SplashDamageEntityFinder();
        private DamageSender damageSender = new DamageSender();

        public State_ProjectileArrive(string die)
        {
            dieStateName = die;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            owner.PhysicsComponent.velocity = Vector3.zero;
            owner.ProjectileFacade.PlayArriveSfx();
            splashFindCache.Clear();
        }

        /// <summary>
        /// Missing or dead targets get nothing. The direction runs from the launcher's initial
        /// position to the current position, normalized; e.g. launched at (0,0,0) and arriving at
        /// (3,0,4) gives (0.6,0,0.8), sent with delay 0 from this projectile to the target along
        /// with the impact point.
        /// </summary>
        private void SendKnockbackMessage(Actor owner, Entity target)
        {
            if (target == null) {
                return;
            }
            if (target.Alive == false) {
                return;
            }

            var world = owner.World;
            int sID = owner.UniqueID;
            int tID = target.UniqueID;
            var iniPos = owner.ProjectileFacade.LauncherInitialPosition;
            var currPos = owner.transform.position;
            Vector3 kbDir = (currPos - iniPos);
            
            kbDir.Normalize();
            // If the launch and arrival positions coincide, Normalize yields the zero vector and
            // this assert fires.
            Debug.Assert(kbDir != Vector3.zero);

            MessageExtension ext = new MessageExtension();
            
            var msgEx = new MessageExtra_Knockback {
                dir = kbDir,
                pos = currPos,
            };
            world.MessageQueue.DispatchMessage(
                0, sID, tID, TelegramType.Knockback, ext, msgEx
            );
        }

        public void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            var arActor = owner.targetEnt as Actor; 

            // Play an effect.
            owner.ProjectileFacade.PlayHitEffect(arActor);

            bool projectileKnockable = owner.ProjectileEntryWrapper.knockable;

            // Doing a damage and/or spell. 
            if (owner.AttackRange == 0.0F) {

                // Single-target damage
                damageSender.ProjectileAttack(owner, owner.targetEnt);

                // Knockback needs a knockable projectile and a target that is not an endurable
                // troop; a target that is not an Actor counts as not endurable.
                bool arActorEndurable = arActor != null && arActor.TroopEntryWrapper.endurable;
                if (projectileKnockable && arActorEndurable == false) {

                    // Send knockback messsage to target.
                    SendKnockbackMessage(owner, owner.targetEnt);
                }
            } else {

                // Splash-target damage
                var effectNearPos = owner.transform.position;
                // Height is dropped so the splash search is centred on a ground-level point.
                effectNearPos.y = 0.0F;

                var range = owner.AttackRange;
                splashFinder.Find(owner.World, owner.OtherTeam, effectNearPos, range, ref splashFindCache);

                damageSender.ProjectileAttack(owner, splashFindCache);

                // Send knockback message to all target.
                for (int i = 0; i < splashFindCache.Count && projectileKnockable; i ++) {
                    var nearby = splashFindCache[i];
                    SendKnockbackMessage(owner, nearby);
                }

                // The splash circle is drawn for debugging only when a drawer instance exists, for
                // the projectile entry's debug duration.
                if (SplashRangeDrawer.Instance != null) {

                    float duration = owner.ProjectileEntry.fDebugDuration;
                    SplashRangeDrawer.Instance.RequestDraw(effectNearPos, range, duration);
                }
            }

            // Hide model
            if (owner.ProjectileFacade.ModelTransform != null) {
                // Only the visuals are switched off; the actor stays in the world until the die
                // state removes it.
                owner.ProjectileFacade.ModelTransform.gameObject.SetActive(false);
            }
            if (owner.ProjectileFacade.ShadowTransform != null) {
                owner.ProjectileFacade.ShadowTransform.gameObject.SetActive(false);
            }

            fsm.ChangeState(dieStateName);
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
        }

        public bool OnMessage(Actor receiver, Telegram msg)
        {
            return false;
        }
    }
}
