/*
 * Tower actors' global state: on a damage telegram to a living receiver, it notifies the
 * receiver's tower, then passes every message to the base handler.
 */
using Assets.Game.Entities;
using Assets.Game.Core;

namespace Assets.Game.AI.Actors
{
    class State_TowerGlobal : State_ActorGlobal
    {
        public State_TowerGlobal(string die, string win, string lose)
            : base(die, win, lose)
        { }

        public override bool OnMessage(Actor receiver, Telegram msg)
        {
            // オブジェクトが生きている場合のみ処理を継続する
            if (msg.msgtype == TelegramType.Damage && receiver.Alive)
            {
                receiver.Tower.OnDamaged();
            }

            // Damage messages also reach the base handler, so the tower notification adds to the
            // base handling rather than replacing it.
            return base.OnMessage(receiver, msg);
        }
    }
}
