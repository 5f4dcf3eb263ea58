using Assets.Game.Core;

namespace Assets.Game.AI
{
    /// <summary>
    /// A change applied to an actor while a state lasts: Enter applies it, Exit undoes it.
    /// </summary>
    public interface IStateTransition
    {
        void Enter(Actor owner);
        void Exit(Actor owner);
    }
}
