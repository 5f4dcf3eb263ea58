namespace Assets.Game.AI.Steering
{
    /// <summary>
    /// Whether a behaviour steers without a target or toward one target position.
    /// </summary>
    public enum BehaviourCatetory
    {
        NoTarget,
        SingleTarget,
    }
}
