namespace Assets.Game.AI.Actors
{
    /// <summary>
    /// A tower's attack state; Initialize names the state it returns to when no target is left.
    /// </summary>
    public interface ITowerAttackState
    {
        void Initialize(string waitState);
    }
}
