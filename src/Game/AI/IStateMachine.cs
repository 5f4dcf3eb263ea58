namespace Assets.Game.AI
{
    /// <summary>
    /// A state machine seen without its owner type.
    /// </summary>
    public interface IStateMachine
    {
        string CurrentStateName { get; }
        string GlobalStateName { get; }
        void Update(float dt);
    }
}
