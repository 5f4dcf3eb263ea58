namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// A tower's wait state; Initialize names the state it goes to once it finds a target.
    /// </summary>
    public interface ITowerWaitState
    {
        void Initialize(string nextState);
    }
}
