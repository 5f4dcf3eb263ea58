/*
 * Turns incoming telegrams into actor reactions: damage or healing, win/lose at combat end, death,
 * dropping a target, fire-cooldown reset and troop pick-up. OnMessage dispatches on msg.msgtype to
 * one private handler and returns that handler's result, or false for any type it does not list.
 * Handlers switch the actor's own state machine by name through receiver.StateMachine, using the
 * die, win and lose names given to the constructor or the literal "pick". Enter, Exit and
 * OnDrawGizmos do nothing; Execute and OnMessage are virtual so a subclass can add per-frame work
 * or more message types.
 */
using Assets.Game.Core;
using Assets.Game.Effects;
using Assets.Game.Entities;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// Holds only the three target state names; every handler is private, so subclasses extend it
    /// only through Execute and OnMessage.
    /// </summary>
    public abstract class State_ActorGlobal : IState<Actor>
    {
        private readonly string winStateName;
        private readonly string loseStateName;
        private readonly string dieStateName;

        /// <summary>
        /// Parameter order is die, win, lose, which differs from the field order, so callers must
        /// pass the names in exactly this order.
        /// </summary>
        public State_ActorGlobal(string die, string win, string lose)
        {
            dieStateName = die;
            winStateName = win;
            loseStateName = lose;
        }

        public void Enter(StateMachine<Actor> fsm, Actor owner)
        {
            // Do nothing.
        }

        public virtual void Execute(StateMachine<Actor> fsm, Actor owner, float dt)
        {
            // Do nothing.
        }

        public void Exit(StateMachine<Actor> fsm, Actor owner)
        {
            // Do nothing.
        }

        public void OnDrawGizmos(StateMachine<Actor> fsm, Actor owner)
        {
            // Do nothing.
        }

        /// <summary>
        /// A true result means the telegram was consumed and false means unhandled; each case
        /// returns directly, so one telegram runs at most one handler.
        /// </summary>
        public virtual bool OnMessage(Actor receiver, Telegram msg)
        {
            switch (msg.msgtype) {
                case TelegramType.Damage:
                    return Message_Damage(receiver, msg);
                case TelegramType.CombatFinish:
                    return Message_GameFinish(receiver, msg);
                case TelegramType.ResetFireCooltime:
                    return Message_ResetFireCooltime(receiver, msg);
                case TelegramType.Die:
                    return Message_Die(receiver, msg);
                case TelegramType.Destroy:
                    return Message_Destroy(receiver, msg);
                case TelegramType.Detach:
                    return Message_Detach(receiver, msg);
                case TelegramType.TroopPick:
                    return Message_TroopPickUp(receiver, msg);
                default:
                    return false;
            }
        }

        /// <summary>
        /// When the actor itself sent the pick-up it switches to "pick"; otherwise a troop whose
        /// target is the sender drops that target, and any other receiver returns false.
        /// </summary>
        private bool Message_TroopPickUp(Actor receiver, Telegram msg)
        {
            if (receiver.UniqueID == msg.sender) {
                var sm = receiver.StateMachine;
                sm.ChangeState("pick");
                return true;
            } else if (receiver.Category == EntityCategory.Troop) {
                return DetachTargetEntity(receiver, msg.sender);
            }
            return false;
        }

        /// <summary>
        /// Clears targetEnt only when its UniqueID equals uid and reports whether it did; e.g. a
        /// target with UniqueID 7 and uid 7 gives null and true, while uid 8 leaves it and gives
        /// false.
        /// </summary>
        private bool DetachTargetEntity(Actor owner, int uid)
        {
            if (owner.targetEnt != null && owner.targetEnt.UniqueID == uid) {
                owner.targetEnt = null;
                return true;
            }
            return false;
        }

        private bool Message_Detach(Actor receiver, Telegram msg)
        {
            return DetachTargetEntity(receiver, msg.sender);
        }

        /// <summary>
        /// Always consumed; it only asserts that the destroyed sender is no longer this actor's
        /// target, and a target whose UniqueID is -1 is left out of that check.
        /// </summary>
        private bool Message_Destroy(Actor receiver, Telegram msg)
        {
            if (receiver.targetEnt != null && receiver.targetEnt.UniqueID != -1) {
                // The receiver's target entity should be destory before attacker.
                Debug.Assert(receiver.targetEnt.UniqueID != msg.sender);
            }
            return true;
        }
        
        /// <summary>
        /// Every receiver drops the sender if it was its target, but only the sender itself moves
        /// to the die state; the result is true even when nothing changed.
        /// </summary>
        private bool Message_Die(Actor receiver, Telegram msg)
        {
            DetachTargetEntity(receiver, msg.sender);
            if (msg.sender == receiver.UniqueID) {
                var sm = receiver.StateMachine;
                sm.ChangeState(this.dieStateName);
            }
            return true;
        }

        /// <summary>
        /// The inner switch repeats the outer dispatch, so when reached through OnMessage it always
        /// marks the fire timer ready and returns true.
        /// </summary>
        private bool Message_ResetFireCooltime(Actor receiver, Telegram msg)
        {
            switch (msg.msgtype) {
                case TelegramType.ResetFireCooltime:
                    receiver.fireTimer.SetReady();
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The target is cleared for every receiver, but only actors with health above zero change
        /// state; e.g. msg.ext.team equal to receiver.Team selects winStateName, any other team
        /// loseStateName.
        /// </summary>
        private bool Message_GameFinish(Actor receiver, Telegram msg)
        {
            receiver.targetEnt = null;
            var winTeam = msg.ext.team;
            string state = (winTeam == receiver.Team) ? winStateName : loseStateName;

            if (receiver.Health.Value > 0) {
                var sm = receiver.StateMachine;
                sm.ChangeState(state);
            }
            return true;
        }

        /// <summary>
        /// Rejects damage in this order: no Health, not alive, team not equal to targetTeam, zero
        /// amount, or not hittable; the sign of the remaining amount then picks attack (positive)
        /// or heal (negative).
        /// </summary>
        private bool Message_Damage(Actor receiver, Telegram msg)
        {
            if (receiver.Health == null) {
                return false;
            }
            if (receiver.Alive == false) {
                return false;
            }
            // check receiver team
            var ex = (MessageExtra_Damage)msg.extra;
            if (receiver.Team != ex.targetTeam) {
                return false;
            }
            int dmg = ex.damage;
            if (dmg == 0) {
                return false;
            }
            bool isApplyDamage = receiver.IsHittable;

            // A receiver that is not hittable still takes damage from a projectile whose table
            // entry is not melee; melee projectiles and non-projectile sources stay blocked.
            if (receiver.IsHittable == false
                && msg.ext.category == EntityCategory.Projectile) {
                var entry = EntityDataTable.Instance.GetProjectile(msg.ext.type);
                var pew = new ProjectileEntryWrapper(entry);
                if (pew.melee == false) {
                    isApplyDamage = true;
                }
            }

            if (isApplyDamage == false) {
                return false;
            }

            // check(Spell)
            if (dmg > 0) {
                return Message_DamageAttack(receiver, msg);
            } 

            // Reached only with negative damage, since zero returned earlier and positive went to
            // the attack path.
            return Message_DamageHeal(receiver, msg);
        }

        /// <summary>
        /// Towers use towerDamage instead of damage, so one telegram carries both values; defense
        /// is applied by DamageCalculator.Calc before the result reaches the health component.
        /// </summary>
        private bool Message_DamageAttack(Actor receiver, Telegram msg)
        {
            var ex = (MessageExtra_Damage)msg.extra;
            int dmg = ex.damage;

            if (receiver.Category == EntityCategory.Tower) {
                dmg = ex.towerDamage;
            }
            
            int def = receiver.Defense;
            int resultDmg = DamageCalculator.Calc(dmg, def);

            var ev = new YounGenTech.HealthScript.HealthEvent(receiver.gameObject, resultDmg);
            receiver.Health.Damage(ev);

            // play hit effect
            if (msg.ext.category != EntityCategory.Spell) {
                // Spell damage skips this; any other source spawns a pooled hit effect at a hit
                // position on the receiver.
                var pools = CombatEffectPool.Instance;
                var pool = pools.ActorHitPool;
                var pos = receiver.GetAnyHitPosition();
                pool.Spawn(pos);
            }

            return true;
        }

        /// <summary>
        /// Heals by the magnitude, e.g. damage -30 heals 30; only troops can be healed, so other
        /// receivers return false and the telegram counts as unhandled.
        /// </summary>
        private bool Message_DamageHeal(Actor receiver, Telegram msg)
        {
            var ex = (MessageExtra_Damage)msg.extra;
            int healAmount = Mathf.Abs(ex.damage);

            if (receiver.Category != EntityCategory.Troop) {
                return false;
            }

            var ev = new YounGenTech.HealthScript.HealthEvent(receiver.gameObject, healAmount);
            receiver.Health.Heal(ev);
            return true;
        }
    }
}
