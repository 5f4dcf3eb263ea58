/*
 * Global state for troop actors that first lets the inherited global handling take each telegram
 * and, only if that declines, handles HitMeteor and Knockback itself. For those two types it
 * switches the receiver's state machine to the state named "hitmeteor" or "knockback" and passes
 * the same telegram on to it; any other type returns false.
 */
using System;
using Assets.Game.Core;
using UnityEngine;

namespace Assets.Game.AI.Actors
{
    [Serializable]
    public class State_TroopGlobal : State_ActorGlobal
    {
        public State_TroopGlobal(string die, string win, string lose)
            : base(die, win, lose)
        {
        }

        public override bool OnMessage(Actor receiver, Entities.Telegram msg)
        {
            // A true result from the base handler wins, so the troop-specific cases below never
            // see that telegram.
            bool rmsg = base.OnMessage(receiver, msg);
            if (rmsg)
                return rmsg;
            switch (msg.msgtype)
            {
                case Entities.TelegramType.HitMeteor:
                    return Message_HitMeteor(receiver, msg);

                case Entities.TelegramType.Knockback:
                    return Message_Knockback(receiver, msg);

                default:
                    return false;
            }
        }

        private bool Message_HitMeteor(Actor receiver, Entities.Telegram msg)
        {
            var machine = receiver.StateMachine;
            var newstate = machine.FindState("hitmeteor");
            Debug.Assert(newstate != null);
            // The state changes before the telegram is forwarded, so the new state handles it as
            // the current state. Its OnMessage result is returned as this handler's result.
            machine.ChangeState(newstate);
            return newstate.OnMessage(receiver, msg);
        }

        private bool Message_Knockback(Actor receiver, Entities.Telegram msg)
        {
            var machine = receiver.StateMachine;
            var newstate = machine.FindState("knockback");
            Debug.Assert(newstate != null);
            machine.ChangeState(newstate);
            return newstate.OnMessage(receiver, msg);
        }
    }
}
