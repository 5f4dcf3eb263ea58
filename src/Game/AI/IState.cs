using Assets.Game.Entities;

namespace Assets.Game.AI
{
    /// <summary>
    /// One state of a StateMachine&lt;T&gt;: entered and left by the machine, executed every
    /// update, and offered every telegram its owner receives.
    /// </summary>
    public interface IState<T>
    {
        void Enter(StateMachine<T> fsm, T owner);
        void Execute(StateMachine<T> fsm, T owner, float dt);
        void Exit(StateMachine<T> fsm, T owner);
        /// <summary>
        /// True when the state handled the message.
        /// </summary>
        bool OnMessage(T receiver, Telegram msg);
        void OnDrawGizmos(StateMachine<T> fsm, T owner);
    }
}
